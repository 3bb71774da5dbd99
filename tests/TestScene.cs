/*
 * Provides scene plumbing for hand-built cases. The "engine" collection runs them one at a time
 * because they share StandIn.Engine's static state. Load resets Play's run state and registers the
 * build callback as scene "test" before loading it. Frames steps fixed time, and Add creates a
 * named object with a component, reusing the Transform every object already has.
 */
using System;
using StandIn;
using UnityEngine;
using Xunit;

[CollectionDefinition("engine", DisableParallelization = true)]
public class EngineCollection { }

/// <summary>Builds a scene for one test, loads it, and steps its frames.</summary>
public static class TestScene
{
    public static void Load(Action build)
    {
        Play.Reset();
        Engine.RegisterScene("test", build);
        Engine.LoadScene("test");
    }

    public static void Frames(int count, float dt = 1f / 30f)
    {
        for (int i = 0; i < count; i++) Engine.Step(dt);
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        return go.transform is T t ? t : go.AddComponent<T>();
    }
}
