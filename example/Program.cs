// The host's part: builds the game's two scenes from its own classes and runs them on the Unity stand-in.
using System;

Scenes.Register();
StandIn.Engine.Play(Scenes.Title, Console.In);
