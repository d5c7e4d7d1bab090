// The stand-in servers the game's settings point at (Resources/Xml/xml_IntroSetup, StringData's RankWebUrl):
// the game server, the patch server and the high-score replacement, on 127.0.0.1.
using System.IO;
using Servers;
using UnityEngine;

namespace Minebreaker.Host
{
    public static class Services
    {
        public const int GameServerPort = 18610;
        public const int PatchServerPort = 18611;
        public const int HighScorePort = 18612;

        public static GameServer GameServer;
        public static PatchServer PatchServer;
        public static HighScoreServer HighScore;

        public static void Start()
        {
            if (GameServer != null)
                return;
            GameServer = new GameServer();
            if (System.Environment.GetEnvironmentVariable("MINEBREAKER_SERVER") != "off")
                GameServerUp();
            PatchServer = new PatchServer(Path.Combine(Application.dataPath, "..", "Patch"));
            PatchServer.Start(PatchServerPort);
            HighScore = new HighScoreServer();
            if (System.Environment.GetEnvironmentVariable("MINEBREAKER_RANK") != "off")
                HighScore.Start(HighScorePort);
        }

        // Host command "server up": the game server starts listening (if it does not yet).
        public static void GameServerUp()
        {
            if (GameServer.Port == 0)
                GameServer.Start(GameServerPort);
        }
    }
}
