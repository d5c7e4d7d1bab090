// Stand-in for the game's web server (the SlWeb* packets): SlWebNet.SendWeb posts the request struct's JSON to
// <ServerUrl><category lower-case>/<Packet>.json; each answer has the response struct's fields, enums as ints.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Servers
{
    public class GameServer : LocalHttpServer
    {
        public const int DefaultVersion = 1; // bundleVersionCode the game ships in Resources/Xml/xml_IntroSetup

        // The game's eServerResult, by name and number.
        enum ServerResult
        {
            Success = 0, SvrError = 1, Maintenance = 2, ForceUpdate = 3,
            AccountAlreadyExist = 10, InvalidVersin = 11, InvalidStore = 12, NotExistServerData = 13,
            AlreadyExistFacebookId = 101, NotExistFacebookId = 102,
            NotExistCouponCode = 201, AlreadyReceiveCoupon = 202,
        }

        // Settings: MINEBREAKER_SERVER_VERSION (version CurClientVer answers), MINEBREAKER_SERVER_RESULT (result name or number).
        public int Version = ReadVersion();
        public int Result = ReadResult();
        // The body last received at each path asked for (e.g. "account/ChangeNick.json"), for tests.
        public readonly Dictionary<string, string> Received = new Dictionary<string, string>();

        readonly object _lock = new object();
        readonly Dictionary<string, string> _nicks = new Dictionary<string, string>();
        readonly Dictionary<string, List<Dictionary<string, object>>> _mails = new Dictionary<string, List<Dictionary<string, object>>>();
        readonly Dictionary<string, string> _payloads = new Dictionary<string, string>(); // payloadId -> inappId
        int _nextId;
        readonly Dictionary<string, Func<JsonElement, Dictionary<string, object>>> _packets;

        public GameServer()
        {
            _packets = new Dictionary<string, Func<JsonElement, Dictionary<string, object>>>(StringComparer.OrdinalIgnoreCase)
            {
                ["version/CurClientVer"] = r => Obj("linkUrl", "", "checkDt", 0L, "openDt", 0L, "curVer", Version),

                ["account/CheckStoreId"] = r => Obj("userId", Str(r, "storeId")),
                ["account/LinkFacebook"] = r => Obj(),
                ["account/UnlinkFacebook"] = r => Obj(),
                ["account/BuildAccount"] = r => Obj("userId", Str(r, "storeId")),
                ["account/LoginAccount"] = r => Obj("userInfo", Obj("nation", "", "gender", ""),
                    "accountInfo", Obj("nick", Nick(Str(r, "userId")), "facebookId", "", "attendDay", 0, "dailyRewardDay", 0, "option", 0),
                    "listData", new long[0]),
                ["account/WithdrawAccount"] = r => Obj(),
                ["account/ChangeNick"] = r => { _nicks[Str(r, "userId")] = Str(r, "newNick"); return Obj(); },
                ["account/ChangeOption"] = r => Obj(),
                ["account/RewardDaily"] = r => Obj("item", Obj("id", 0, "count", 0L)),

                ["custom/userdata/MyUserInfo"] = r => Obj("userBaseData", BaseData(Str(r, "userId")),
                    "userPrivateData", Obj("userId", Str(r, "userId")), "userStageData", new object[0]),
                ["custom/userdata/SaveGameData"] = r => Obj(),
                ["custom/userdata/FindUser"] = r => Obj("datas", Strs(r, "targetUsers").ConvertAll(BaseData)),
                ["custom/userdata/FindUserStage"] = r => Obj("userStageData", new object[0]),

                ["mail/MailList"] = r => Obj("listMail", Mails(Str(r, "userId"))),
                ["mail/RemainMailCount"] = r => Obj("remainCount", Mails(Str(r, "userId")).Count),
                ["mail/GetMail"] = r => Obj("successId", TakeMail(Str(r, "userId"), Str(r, "mailId"))),
                ["mail/GetMailAll"] = r => Obj("listSuccess", Strs(r, "listGetMail").ConvertAll(id => TakeMail(Str(r, "userId"), id)).FindAll(id => id != "")),
                ["mail/SendMail"] = r => { Mails(Str(r, "targetUserId")).Add(Obj("id", (++_nextId).ToString(), "sender", Str(r, "userId"),
                    "expiredTime", 0L, "message", Str(r, "message"), "itemId", 0, "itemCount", 0)); return Obj(); },

                ["notice/NoticeList"] = r => Obj("listNotice", new object[0]),

                ["payment/Payload"] = r => { string id = "payload" + (++_nextId); _payloads[id] = Str(r, "inappId"); return Obj("payloadId", id); },
                ["payment/PurchaseItem"] = r => { string inapp; _payloads.TryGetValue(Str(r, "payloadId"), out inapp); return Obj("inappId", inapp ?? ""); },

                ["promotion/PromotionList"] = r => Obj("listPromotion", new object[0]),
                ["promotion/ProgressPromotion"] = r => Obj("promotion", Obj("promotionId", Int(r, "promotionId"), "userData", Int(r, "userData"))),
                ["promotion/EntryPromotion"] = r => Obj("promotion", Obj("promotionId", Int(r, "promotionId"))),

                ["log/SendLog"] = r => Obj(),
                ["log/SendListLog"] = r => Obj(),

                ["item/RandomBox"] = r => Obj("data", Obj("type", "", "count", 0L), "item", Obj("id", 0, "count", 0L)),
                ["item/UseCoupon"] = r => Obj("itemId", 0, "itemCount", 0),
            };
        }

        protected override string ContentType { get { return "application/json; charset=utf-8"; } }

        protected override string Handle(string path, string body, ref int status)
        {
            string key = Uri.UnescapeDataString(path).Trim('/');
            lock (_lock)
                Received[key] = body;
            if (key.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
                key = key.Substring(0, key.Length - 5);
            // A ServerUrl with a path of its own: drop leading segments until a packet matches.
            while (!_packets.ContainsKey(key) && key.IndexOf('/') >= 0 && key.IndexOf('/') != key.LastIndexOf('/'))
                key = key.Substring(key.IndexOf('/') + 1);
            Func<JsonElement, Dictionary<string, object>> packet;
            if (!_packets.TryGetValue(key, out packet))
            {
                status = 404;
                return "";
            }

            using (JsonDocument request = JsonDocument.Parse(string.IsNullOrWhiteSpace(body) ? "{}" : body))
            {
                lock (_lock)
                {
                    Dictionary<string, object> answer = Obj("result", Result);
                    if (!key.StartsWith("version/", StringComparison.OrdinalIgnoreCase)) // respCurClientVer has no errorMsg
                        answer["errorMsg"] = Result == 0 ? "" : ((ServerResult)Result).ToString();
                    foreach (KeyValuePair<string, object> field in packet(request.RootElement))
                        answer[field.Key] = field.Value;
                    return JsonSerializer.Serialize(answer);
                }
            }
        }

        string Nick(string userId)
        {
            string nick;
            return _nicks.TryGetValue(userId, out nick) ? nick : "";
        }

        Dictionary<string, object> BaseData(string userId)
        {
            return Obj("userId", userId, "nickName", Nick(userId), "facebookId", "", "clearStages", "");
        }

        List<Dictionary<string, object>> Mails(string userId)
        {
            List<Dictionary<string, object>> list;
            if (!_mails.TryGetValue(userId, out list))
                _mails[userId] = list = new List<Dictionary<string, object>>();
            return list;
        }

        // Receiving a mail takes it out of the box; "" when there is no such mail.
        string TakeMail(string userId, string mailId)
        {
            int removed = Mails(userId).RemoveAll(m => (string)m["id"] == mailId);
            return removed > 0 ? mailId : "";
        }

        static Dictionary<string, object> Obj(params object[] keyValues)
        {
            Dictionary<string, object> obj = new Dictionary<string, object>();
            for (int i = 0; i < keyValues.Length; i += 2)
                obj[(string)keyValues[i]] = keyValues[i + 1];
            return obj;
        }

        static string Str(JsonElement r, string name)
        {
            JsonElement v;
            return r.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.String ? v.GetString() : "";
        }

        static int Int(JsonElement r, string name)
        {
            JsonElement v;
            return r.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.Number ? v.GetInt32() : 0;
        }

        static List<string> Strs(JsonElement r, string name)
        {
            List<string> list = new List<string>();
            JsonElement v;
            if (r.TryGetProperty(name, out v) && v.ValueKind == JsonValueKind.Array)
                foreach (JsonElement e in v.EnumerateArray())
                    list.Add(e.ValueKind == JsonValueKind.String ? e.GetString() : "");
            return list;
        }

        static int ReadVersion()
        {
            int version;
            return int.TryParse(Environment.GetEnvironmentVariable("MINEBREAKER_SERVER_VERSION"), out version) ? version : DefaultVersion;
        }

        static int ReadResult()
        {
            ServerResult result;
            string text = Environment.GetEnvironmentVariable("MINEBREAKER_SERVER_RESULT");
            return Enum.TryParse(text, true, out result) ? (int)result : 0;
        }
    }
}
