using System.IO;
using Minebreaker.Host;
using UnityEngine;

// What the tests that play through the host's Game share: a new start of the program on a data folder, the presets
// of a player who gave consent, made an account and saw the tutorial, the way in to the lobby, and the commands.
public static class TestGame
{
    // The tests' high-score service keeps its file in a fresh folder, not in the home folder.
    static TestGame()
    {
        // The static constructor runs before any member of TestGame is used, so the variable is
        // set before the first game starts.
        System.Environment.SetEnvironmentVariable("MINEBREAKER_RANK_DATA", NewData("scores"));
    }

    // Destroying the WindowManager marks the application as quitting (its OnDestroy), which later starts undo.
    public static void Reset()
    {
        EngineLoop.Reset();
        // This must come after EngineLoop.Reset. A quitting flag set while the engine is torn down
        // would otherwise carry into the next start.
        MonoInstanceObject.ApplicationIsQuitting = false;
    }

    // The engine as at a new run of the program, on this data folder.
    public static void Reset(string data)
    {
        Reset();
        // A null path is allowed. The tests' cleanup passes it after they finish.
        Application.persistentDataPath = data;
    }

    // A fresh data folder, named for the test class.
    public static string NewData(string name)
    {
        // Every call makes a new, uniquely named folder, so no two starts share saved data.
        return Directory.CreateTempSubdirectory("minebreaker-" + name + "-").FullName;
    }

    // Consent given, an account made with this nick and (unless told otherwise) the tutorial seen.
    public static void Presets(string nick = "Miner1", bool tutorial = true)
    {
        PlayerPrefs.SetString("policy", "1");
        if (tutorial)
            PlayerPrefs.SetString("tutorial", "true");
        // GameSave holds only the nick, enough for the sign-in to find an account.
        PlayerPrefs.SetString("GameSave", "{\"_nick\":\"" + nick + "\"}");
    }

    // The program started on its Intro scene, printing to output.
    public static Game Open(StringWriter output)
    {
        var game = new Game(output);
        game.Start(Scenes.Intro);
        return game;
    }

    // Past the version check and the Google sign-in: the lobby, when consent and account are given.
    public static string SignIn(Game game, StringWriter output)
    {
        // One second passes the version check, and two more let the sign-in reach the lobby.
        return Run(game, output, "wait 1", "click GoogleLogin", "wait 2");
    }

    // From a fresh data folder with the presets to the lobby; a nick of its own keeps a test class's scores apart.
    public static Game Lobby(string name, out StringWriter output, string nick = "Miner1")
    {
        Reset(NewData(name));
        // The presets are written before Open, so the Intro scene finds consent and account
        // already given.
        Presets(nick);
        output = new StringWriter();
        Game game = Open(output);
        SignIn(game, output);
        return game;
    }

    // The commands run in turn; what they printed.
    public static string Run(Game game, StringWriter output, params string[] commands)
    {
        // Earlier output is dropped, so the returned text holds only what these commands printed.
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
            game.Command(command);
        return output.ToString();
    }

    // A field object put at this column and row with this HP (and no coins or cash to drop).
    public static FieldObject Place(string name, int col, int row, float hp)
    {
        StageObjectManager som = BaseInstance<StageObjectManager>.Instance;
        FieldObject fo = som.CreateObject(name, som.GetPosPoint(col, row), col, row);
        // Size comes from ObjectInfo. maxhp and hp are both set before UpdateLabel so the label
        // shows the new HP.
        fo.Size = Singleton<XmlManager>.Instance.GetXml("ObjectInfo").GetInt(name, "size");
        fo.SetAttributeValue(eObjectAttribute.maxhp, hp);
        fo.SetAttributeValue(eObjectAttribute.hp, hp);
        fo.SetAttributeValue(eObjectAttribute.coin, 0);
        fo.SetAttributeValue(eObjectAttribute.cash, 0);
        fo.UpdateLabel();
        return fo;
    }

    public static string Step()
    {
        return BaseInstance<StepManager>.Instance.GetCurrStep().name;
    }

    public static GameInfo Info
    {
        get { return MonoSingleton<GameInfo>.Instance; }
    }

    public static string Msg(int id)
    {
        return "[msgbox] " + SlXmlMgr.Instance.GetUIText(id);
    }
}
