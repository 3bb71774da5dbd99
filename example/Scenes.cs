// The game's two scenes, built in code from its own classes (see ../shared/SCENES.md).
using UnityEngine;
using static Kit;

public static class Scenes
{
    /// <summary>
    /// Game is both the registered name and TitleScreen's newGameScene, so renaming it changes
    /// both.
    /// </summary>
    public const string Title = "TitleScreen", Game = "GameScene";

    /// <summary>Registers both scenes with the stand-in by name.</summary>
    public static void Register()
    {
        StandIn.Engine.RegisterScene(Title, BuildTitle);
        // Each build makes a new GameScene, so no player or UI fields carry over from an earlier
        // build.
        StandIn.Engine.RegisterScene(Game, () => new GameScene().Build());
    }

    public static void BuildTitle()
    {
        var go = new GameObject("TitleScreen");
        var title = go.AddComponent<TitleScreen>();
        title.Web = go.AddComponent<Web>();
        title.newGameScene = Game;

        var canvas = Cnv("Canvas", null).transform;
        var menu = Ui("MainMenu", canvas).transform;
        Btn("OpenLogin", menu, "Log in", title.OpenLogin);
        Btn("PlayOffline", menu, "Play offline", title.PlayOffline);
        Btn("QuitGame", menu, "Quit", title.QuitGame);

        // Both account panels start inactive, so only the main menu shows at first.
        title.LoginPanel = Account("LoginPanel", canvas);
        Btn("Login", title.LoginPanel.transform, "Log in", title.Login);
        Btn("LogToReg", title.LoginPanel.transform, "Create an account", title.LogToReg);
        title.RegisterPanel = Account("RegisterPanel", canvas);
        Btn("Register", title.RegisterPanel.transform, "Register", title.Register);
        Btn("RegToLog", title.RegisterPanel.transform, "Back to log in", title.RegToLog);

        title.LoadPanel = Ui("LoadPanel", canvas, active: false);
        title.progressImage = Img("Progress", title.LoadPanel.transform, Blank("Loading bar"));
        // The loading bar starts empty.
        title.progressImage.fillAmount = 0;
    }

    /// <summary>A log-in or register panel (inactive): name and password fields and the error line.</summary>
    static GameObject Account(string name, Transform canvas)
    {
        var panel = Ui(name, canvas, active: false);
        Ui("UsernameInput", panel.transform).AddComponent<TMPro.TMP_InputField>();
        Ui("PasswordInput", panel.transform).AddComponent<TMPro.TMP_InputField>();
        Tmp("ErrorMessage", panel.transform);
        return panel;
    }
}
