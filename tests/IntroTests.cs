/*
 * These tests run the intro through the host's Game by sending text commands with TestGame.Run and
 * checking the printed screen text. Boot resets TestGame to a given data folder and opens a Game
 * that writes to a fresh StringWriter. The first test reuses one folder across two boots, so what
 * the first run saved changes the second run. The other tests cover the intro pickaxe animation's
 * bounds, ResourceLoader's reserved loads and bundle failure, and the forced update on a newer
 * server version. Every test calls Reset(null) in a finally block.
 */
using System.IO;
using Minebreaker.Host;
using Servers;
using Xunit;
using static TestGame;

// The intro run as a player would, through the host's Game: version check, consent, sign-in, patch, account, lobby.
public class IntroTests
{
    /// <summary>
    /// TestGame.Reset must run before Open so the game starts from that data folder. The writer is
    /// returned because Game goes out through the out parameter and the tests read the screen from
    /// the writer.
    /// </summary>
    static StringWriter Boot(string data, out Game game)
    {
        TestGame.Reset(data);
        var output = new StringWriter();
        game = TestGame.Open(output);
        return output;
    }

    [Fact]
    public void Boot_WalksToTheLobby_AndASecondStartSkipsConsentAndAccount()
    {
        // A unique temp folder means the first boot finds no saved consent or account.
        string data = Directory.CreateTempSubdirectory("minebreaker-intro-").FullName;
        try
        {
            Game game;
            StringWriter output = Boot(data, out game);
            string screen = "";
            // The loop runs up to 30 frames of 0.034 s, about one second, and stops once the
            // policy step appears. Screens are concatenated, so the patch step and its Downloading
            // label must show up somewhere on the way.
            for (int frame = 0; frame < 30 && !screen.Contains("StepIntroPolicy"); ++frame)
                screen += Run(game, output, "wait 0.034", "show");
            Assert.Contains("step: StepIntroPatch", screen);
            Assert.Contains("label ProcessStatus: Downloading", screen);

            // Toggling only Terms leaves OK disabled. Privacy must be toggled too before OK can be
            // pressed.
            screen = Run(game, output, "wait 1", "toggle Terms", "show");
            Assert.Contains("window Popup_policy", screen);
            Assert.Contains("button OK (disabled)", screen);
            screen = Run(game, output, "toggle Privacy", "show", "click OK", "wait 0.5", "show");
            Assert.Contains("button OK \"I agree\"", screen);
            Assert.Contains("step: StepIntroGoogle", screen);
            // By the time the Google step is reached, a prefab file exists under Data in the data
            // folder.
            Assert.True(File.Exists(Path.Combine(data, "Data", "prefab")));

            // Create is pressed twice, first with the nickname field as it stands and then with
            // a!b, each followed by OK. The two expected msgbox lines are looked up by UI text id
            // rather than written out.
            screen = Run(game, output, "click GoogleLogin", "wait 1", "show", "click Create", "wait 0.5", "click OK",
                "type Nick a!b", "click Create", "wait 0.5", "click OK");
            Assert.Contains("window Popup_account", screen);
            Assert.Contains("[msgbox] " + SlXmlMgr.Instance.GetUIText(1001030), screen);
            Assert.Contains("[msgbox] " + SlXmlMgr.Instance.GetUIText(1001036), screen);

            // A valid nickname plus the JP choice finishes the account. The scene changes to
            // PlayScenes, and GameInfo keeps both values.
            screen = Run(game, output, "type Nick Miner1", "click JP", "click Create", "wait 2", "show");
            Assert.Contains("[scene] PlayScenes", screen);
            Assert.Contains("step: StepTitle", screen);
            Assert.Contains("window Popup_Lobby", screen);
            Assert.Contains("button Start \"START\"", screen);
            Assert.Equal("Miner1", MonoSingleton<GameInfo>.Instance.gameData._nick);
            Assert.Equal((int)eNation.JP, MonoSingleton<GameInfo>.Instance.gameData._nation);

            // Boot runs again on the same folder. After sign-in the lobby comes up without the
            // policy or account popups, because the first run's saved data is reused.
            output = Boot(data, out game);
            screen = Run(game, output, "wait 1", "click GoogleLogin", "wait 2", "show");
            Assert.DoesNotContain("Popup_policy", screen);
            Assert.DoesNotContain("Popup_account", screen);
            Assert.Contains("window Popup_Lobby", screen);
        }
        finally
        {
            Reset(null);
        }
    }

    [Fact]
    public void IntroPickaxes_StayInsideTheScreenEdgesFor60Seconds()
    {
        Game game;
        StringWriter output = Boot(NewData("intro"), out game);
        try
        {
            // Each second for 60 seconds, every ball must be strictly inside |x| < 360 and |y| <
            // 640, an area 720 by 1280 centred on the origin. The failure message names the second
            // and the position.
            Ball[] balls = UnityEngine.Object.FindObjectOfType<IntroBallAnimation>()._balls;
            for (int second = 0; second < 60; ++second)
            {
                Run(game, output, "wait 1");
                Assert.All(balls, b => Assert.True(System.Math.Abs(b.transform.position.x) < 360f && System.Math.Abs(b.transform.position.y) < 640f, second + "s: " + b.transform.position));
            }
        }
        finally
        {
            Reset(null);
        }
    }

    [Fact]
    public void AReservedAssetCallsBackOnceLoaded_BundlesLoadWithNoOneToTell_AFailedBundleShowsTheLoadingErrorAndStops()
    {
        Game game;
        StringWriter output = Boot(NewData("intro"), out game);
        try
        {
            Run(game, output, "wait 1");
            // The loaded assets are cleared after the intro settles, so the reserved Popup_Shop
            // has to be loaded again. Its callback must run exactly once within 0.1 s.
            ResourceLoader.Instance.ClearLoadedAssets();
            int loaded = 0;
            ResourceLoader.Instance.ReserveLoad("Datas/Prefabs/UI/Popup_Shop", () => loaded++);
            Run(game, output, "wait 0.1");
            Assert.Equal(1, loaded);

            // Loaded again with no one to tell, as LoadInfo does: every bundle still loads.
            foreach (AssetBundleInfo info in ResourceLoader.Instance.AssetBundleLIST.Values)
                info._assetBundle = null;
            // The coroutine runs on a new CoroutineObject and advances with the ticks from each
            // Run. Passing null means no progress receiver is given.
            CoroutineObject loader = new UnityEngine.GameObject("Loader").AddComponent<CoroutineObject>();
            loader.StartCoroutine(ResourceLoader.Instance.LoadAssetBundle(null));
            Run(game, output, "wait 0.5");
            Assert.All(ResourceLoader.Instance.AssetBundleLIST.Values, info => Assert.NotNull(info._assetBundle));

            // The bundle list is replaced by a single bundle named gone. Loading it with the patch
            // scene's ProgressInfo must print message 1210036 and leave IsPatchComplete false,
            // even though it was set to false beforehand.
            var list = new System.Xml.XmlDocument();
            list.LoadXml("<AssetBundleInfo><AssetBundleInfos><AssetBundle><Name>gone</Name><Path>gone</Path><Ver>1</Ver><BuildType>0</BuildType></AssetBundle></AssetBundleInfos><AssetInfos /></AssetBundleInfo>");
            ResourceLoader.Instance.AssetBundleInfo(list);
            PatchLoadScene patch = InstanceAvatar.Get<PatchLoadScene>();
            patch.IsPatchComplete = false;
            loader.StartCoroutine(ResourceLoader.Instance.LoadAssetBundle(patch.ProgressInfo));
            Assert.Contains(Msg(1210036), Run(game, output, "wait 0.5"));
            Assert.False(patch.IsPatchComplete);
        }
        finally
        {
            Reset(null);
        }
    }

    [Fact]
    public void NewerServerVersion_AsksToUpdate_OkOpensTheUpdateUrlAndQuits()
    {
        string data = Directory.CreateTempSubdirectory("minebreaker-intro-").FullName;
        try
        {
            Game game;
            StringWriter output = Boot(data, out game);
            // Raising the server version one above the default triggers the update prompt. Its OK
            // opens ApkUpdateUrl and sets game.Quit.
            Services.GameServer.Version = GameServer.DefaultVersion + 1;
            string screen = Run(game, output, "wait 0.5", "click OK", "wait 0.1");
            Assert.Contains("[msgbox] " + SlXmlMgr.Instance.GetUIText(1001016), screen);
            Assert.Contains("[url] " + Singleton<NetConfig>.Instance.ApkUpdateUrl, screen);
            Assert.True(game.Quit);
        }
        finally
        {
            // The version lives on the shared Services object, so it is put back here whether or
            // not the asserts pass.
            Services.GameServer.Version = GameServer.DefaultVersion;
            Reset(null);
        }
    }
}
