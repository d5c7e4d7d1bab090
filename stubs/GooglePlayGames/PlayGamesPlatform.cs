// Stand-in for the Google Play Games service and its Unity plug-in (neither is available here).
// Sign-in succeeds with the player id from the environment variable MINEBREAKER_GOOGLE_ID (unset:
// "g0123456789"; set empty: sign-in fails). Leaderboards keep the best score per board, achievements
// what was reported; the Show*UI calls print what is kept. A quick game makes a room with one other
// participant, who speaks through Peer(json) (the host command `peer <json>`).
using System;
using System.Collections.Generic;
using System.Text;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        private static PlayGamesPlatform _instance;

        public static PlayGamesPlatform Instance
        {
            get { return _instance ?? (_instance = new PlayGamesPlatform()); }
        }

        public static string UserId = Environment.GetEnvironmentVariable("MINEBREAKER_GOOGLE_ID") ?? "g0123456789";

        private bool _authenticated;
        private readonly Dictionary<string, long> _leaderboards = new Dictionary<string, long>();
        private readonly Dictionary<string, double> _achievements = new Dictionary<string, double>();

        public RealTimeMultiplayerClient RealTime { get; private set; } = new RealTimeMultiplayerClient();

        public void Authenticate(Action<bool, string> callback)
        {
            _authenticated = !string.IsNullOrEmpty(UserId);
            callback(_authenticated, _authenticated ? string.Empty : "no Google account on this device");
        }

        public bool IsAuthenticated()
        {
            return _authenticated;
        }

        public string GetUserId()
        {
            return _authenticated ? UserId : "0";
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            if (_authenticated)
            {
                long best;
                // Higher always counts as better here, even for a board that the real service
                // ranks with lower scores first.
                if (!_leaderboards.TryGetValue(board, out best) || best < score)
                {
                    _leaderboards[board] = score;
                }
            }
            callback(_authenticated);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (_authenticated)
            {
                double kept;
                if (!_achievements.TryGetValue(achievementID, out kept) || kept < progress)
                {
                    _achievements[achievementID] = progress;
                }
            }
            callback(_authenticated);
        }

        public void ShowLeaderboardUI()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, long> pair in _leaderboards)
            {
                lines.Add(pair.Key + ": " + pair.Value);
            }
            EngineLoop.Report("google", "leaderboards: " + (lines.Count == 0 ? "none" : string.Join(", ", lines)));
        }

        public void ShowAchievementsUI()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, double> pair in _achievements)
            {
                lines.Add(pair.Key + ": " + pair.Value + "%");
            }
            EngineLoop.Report("google", "achievements: " + (lines.Count == 0 ? "none" : string.Join(", ", lines)));
        }

        // The host command `peer <json>`: the other participant sends the text to this player.
        public static bool Peer(string json)
        {
            return Instance.RealTime.ReceiveFromPeer(Encoding.UTF8.GetBytes(json));
        }
    }

    public class RealTimeMultiplayerClient
    {
        public const string SelfId = "p1";
        public const string PeerId = "p2";

        private RealTimeMultiplayerListener _listener;
        private readonly List<string> _sent = new List<string>();

        // What this player sent to the room, as text.
        public List<string> Sent
        {
            get { return _sent; }
        }

        /// <summary>
        /// minOpponents, maxOpponents and variant are ignored: the room always forms at once with
        /// the one peer, whereas the real service matches other players and can take time or report
        /// OnRoomConnected(false).
        /// </summary>
        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            _listener = listener;
            _sent.Clear();
            EngineLoop.Report("google", "room: you (" + SelfId + ") and " + PeerId + ", who speaks with `peer <json>`");
            listener.OnRoomSetupProgress(50f);
            listener.OnPeersConnected(new string[] { PeerId });
            listener.OnRoomConnected(true);
        }

        public List<Participant> GetConnectedParticipants()
        {
            List<Participant> list = new List<Participant>();
            if (_listener != null)
            {
                list.Add(new Participant(SelfId));
                list.Add(new Participant(PeerId));
            }
            return list;
        }

        public void ShowWaitingRoomUI()
        {
            EngineLoop.Report("google", _listener == null ? "waiting room: no room" : "waiting room: " + GetConnectedParticipants().Count + " of 2 players");
        }

        /// <summary>
        /// reliable is ignored and nothing leaves the device; the bytes are kept as UTF-8 text in
        /// Sent, so a payload that is not text may not read back as it was sent.
        /// </summary>
        public void SendMessageToAll(bool reliable, byte[] data)
        {
            if (_listener == null)
            {
                return;
            }
            string text = Encoding.UTF8.GetString(data);
            _sent.Add(text);
            EngineLoop.Report("google", "sent: " + text);
        }

        public void LeaveRoom()
        {
            RealTimeMultiplayerListener listener = _listener;
            _listener = null;
            if (listener != null)
            {
                listener.OnLeftRoom();
            }
        }

        internal bool ReceiveFromPeer(byte[] data)
        {
            if (_listener == null)
            {
                EngineLoop.Report("google", "peer: no room");
                return false;
            }
            // Every peer message arrives marked reliable, whichever way it would have been sent.
            _listener.OnRealTimeMessageReceived(true, PeerId, data);
            return true;
        }
    }
}
