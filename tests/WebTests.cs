/*
 * Runs each SlWeb request family against a GameServer started per test, with NetConfig.ServerUrl
 * pointed at it and restored on Dispose. Ask makes the request through a family's singleton and
 * ticks the engine loop until the callback receives the text. It then checks the success prefix
 * and the JSON body the server recorded under the request path, and parses the answer with
 * JsonUtility as the game does. The theory uses reflection to check SlPacket's Read and ToString
 * overloads on every listed packet shape.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;
using Servers;
using UnityEngine;
using Xunit;

// Game-server requests: each SlWeb* family through its Request... methods against the stand-in (a test a family),
// and SlPacket's XML reading and printing.
public class WebTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own server and the data it
    /// keeps.
    /// </summary>
    readonly GameServer _server = new GameServer();
    /// <summary>
    /// The URL is read before the constructor replaces it, so Dispose can put the original back.
    /// </summary>
    readonly string _serverUrl = NetConfig.ServerUrl;

    public WebTests()
    {
        EngineLoop.Reset();
        // The server is started first so its BaseUrl is ready to be read into ServerUrl.
        _server.Start(0);
        NetConfig.ServerUrl = _server.BaseUrl;
    }

    public void Dispose()
    {
        _server.Stop();
        NetConfig.ServerUrl = _serverUrl;
    }

    // Sends a request, runs frames until the callback has the answer; checks the body the stand-in received at
    // <category>/<Packet>.json, and that the answer is a success; returns the answer read as the game reads it.
    T Ask<T>(string path, string body, Action<RecvData> request)
    {
        string answer = null;
        // The callback stores the text; null means no answer has arrived yet.
        request(text => answer = text);
        for (int frame = 0; answer == null && frame < 100; ++frame)
        {
            SpinWait.SpinUntil(() => WWW.pending == 0, 5000);
            EngineLoop.Tick(1f / 30f);
        }
        // The raw text must begin with result 0, which the Version test shows reads back as
        // eServerResult.Success.
        Assert.StartsWith("{\"result\":0,", answer);
        // A null body skips this check. SaveGameData checks its body by parsing it instead, and
        // the second SendMail sends a different body to the same path as the first.
        if (body != null)
            Assert.Equal(body, _server.Received[path]);
        return JsonUtility.FromJson<T>(answer);
    }

    [Fact]
    public void Version()
    {
        _server.Version = 7;
        respCurClientVer resp = Ask<respCurClientVer>("version/CurClientVer.json", "{\"store\":\"Google\",\"gameId\":\"minebreaker_google\"}",
            r => SlWebVersion.Inst.RequestCurClientVer("Google", "minebreaker_google", r));
        Assert.Equal(eServerResult.Success, resp.result);
        Assert.Equal(7, resp.curVer);
    }

    [Fact]
    public void Account()
    {
        SlWebAccount web = SlWebAccount.Inst;
        // The server answers CheckStoreId with the store id as the userId.
        Assert.Equal("s1", Ask<respCheckStoreId>("account/CheckStoreId.json", "{\"storeId\":\"s1\"}", r => web.RequestCheckStoreId("s1", r)).userId);
        Ask<respLinkFacebook>("account/LinkFacebook.json", "{\"userId\":\"u1\",\"facebookId\":\"f1\"}", r => web.RequestLinkFacebook("u1", "f1", r));
        Ask<respUnlinkFacebook>("account/UnlinkFacebook.json", "{\"userId\":\"u1\",\"facebookId\":\"f1\"}", r => web.RequestUnlinkFacebook("u1", "f1", r));
        Assert.Equal("s1", Ask<respBuildAccount>("account/BuildAccount.json", "{\"store\":\"Google\",\"storeId\":\"s1\",\"nick\":\"Ann\",\"nation\":\"3\",\"gender\":\"f\"}",
            r => web.RequestBuildAccount("Google", "s1", "Ann", "3", "f", r)).userId);
        Ask<respChangeNick>("account/ChangeNick.json", "{\"userId\":\"u1\",\"newNick\":\"Miner\"}", r => web.RequestChangeNick("u1", "Miner", r));
        respLoginAccount login = Ask<respLoginAccount>("account/LoginAccount.json", "{\"userId\":\"u1\",\"pushId\":\"p1\"}", r => web.RequestLoginAccount("u1", "p1", r));
        // The nick changed above shows up in the login answer, so the server keeps state between
        // requests in one test.
        Assert.Equal("Miner", login.accountInfo.nick);
        Assert.NotNull(login.userInfo);
        Ask<respWithdrawAccount>("account/WithdrawAccount.json", "{\"userId\":\"u1\",\"withdraw\":\"yes\"}", r => web.RequestWithdrawAccount("u1", "yes", r));
        Ask<respChangeOption>("account/ChangeOption.json", "{\"userId\":\"u1\",\"option\":3}", r => web.RequestChangeOption("u1", 3, r));
        Assert.NotNull(Ask<respRewardDaily>("account/RewardDaily.json", "{\"userId\":\"u1\"}", r => web.RequestRewardDaily("u1", r)).item);
    }

    [Fact]
    public void UserData()
    {
        SlWebUserData web = SlWebUserData.Inst;
        respMyUserInfo info = Ask<respMyUserInfo>("custom/userdata/MyUserInfo.json", "{\"userId\":\"u1\"}", r => web.RequestMyUserInfo("u1", r));
        Assert.Equal("u1", info.userBaseData.userId);
        Assert.Equal("u1", info.userPrivateData.userId);
        Assert.Empty(info.userStageData);

        Ask<respSaveGameData>("custom/userdata/SaveGameData.json", null, r => web.RequestSaveGameData("u1",
            new stUserBaseData { userId = "u1", nickName = "Ann" }, new stPrivateUserData { userId = "u1", episode = 5 },
            new[] { new stUserStage { id = 9, publicFlag = true } }, new[] { new stUserStagePlay { userId = "u2", stageId = 9 } },
            new[] { new stUserStageLike { userId = "u3", stageId = 9 } }, new[] { "m1" }, r));
        // The saved body is long, so it is parsed back and checked field by field.
        reqSaveGameData saved = JsonUtility.FromJson<reqSaveGameData>(_server.Received["custom/userdata/SaveGameData.json"]);
        Assert.Equal(("u1", "Ann", 5), (saved.userId, saved.userBaseData.nickName, saved.userPrivateData.episode));
        // 9L because the stage id field is a long.
        Assert.Equal((9L, true, "u2", "u3"), (saved.userStageData[0].id, saved.userStageData[0].publicFlag, saved.userStagePlay[0].userId, saved.userStageLike[0].userId));
        Assert.Equal(new[] { "m1" }, saved.readMails);

        respFindUser found = Ask<respFindUser>("custom/userdata/FindUser.json", "{\"targetUsers\":[\"u1\",\"u2\"]}", r => web.RequestFindUser(new[] { "u1", "u2" }, r));
        Assert.Equal(new[] { "u1", "u2" }, found.datas.Select(d => d.userId));
        Assert.Empty(Ask<respFindUserStage>("custom/userdata/FindUserStage.json", "{\"targetUsers\":[\"u1\"],\"targetCount\":2}",
            r => web.RequestFindUserStage(new[] { "u1" }, 2, r)).userStageData);
    }

    [Fact]
    public void Mail()
    {
        SlWebMail web = SlWebMail.Inst;
        Ask<respSendMail>("mail/SendMail.json", "{\"userId\":\"u2\",\"targetUserId\":\"u1\",\"message\":\"hello\"}", r => web.RequestSendMail("u2", "u1", "hello", r));
        // MailList then returns both mails in the order they were sent.
        Ask<respSendMail>("mail/SendMail.json", null, r => web.RequestSendMail("u2", "u1", "again", r));
        stMail[] mails = Ask<respMailList>("mail/MailList.json", "{\"userId\":\"u1\"}", r => web.RequestMailList("u1", r)).listMail;
        Assert.Equal(new[] { ("u2", "hello"), ("u2", "again") }, mails.Select(m => (m.sender, m.message)));
        Assert.Equal(2, Ask<respRemainMailCount>("mail/RemainMailCount.json", "{\"userId\":\"u1\"}", r => web.RequestRemainMailCount("u1", r)).remainCount);
        // GetMail on the first mail returns its id. GetMailAll over both then succeeds only for
        // the second, because the first has already been taken.
        Assert.Equal(mails[0].id, Ask<respGetMail>("mail/GetMail.json", "{\"userId\":\"u1\",\"mailId\":\"" + mails[0].id + "\"}",
            r => web.RequestGetMail("u1", mails[0].id, r)).successId);
        Assert.Equal(new[] { mails[1].id }, Ask<respGetMailAll>("mail/GetMailAll.json", "{\"userId\":\"u1\",\"listGetMail\":[\"" + mails[0].id + "\",\"" + mails[1].id + "\"]}",
            r => web.RequestGetMailAll("u1", new[] { mails[0].id, mails[1].id }, r)).listSuccess);
    }

    [Fact]
    public void Notice()
    {
        // A request with no arguments sends an empty JSON object.
        Assert.Empty(Ask<respNoticeList>("notice/NoticeList.json", "{}", r => SlWebNotice.Inst.RequestNoticeList(r)).listNotice);
    }

    [Fact]
    public void Payment()
    {
        SlWebPayment web = SlWebPayment.Inst;
        string payloadId = Ask<respPayload>("payment/Payload.json", "{\"userId\":\"u1\",\"shopId\":12,\"inappId\":\"gem_100\"}",
            r => web.RequestPayload("u1", 12, "gem_100", r)).payloadId;
        Assert.NotEmpty(payloadId);
        Assert.Equal("gem_100", Ask<respPurchaseItem>("payment/PurchaseItem.json",
            "{\"payloadId\":\"" + payloadId + "\",\"isoCurrencyCode\":\"KRW\",\"localizedPrice\":1200.5,\"orderId\":\"o1\",\"purchaseToken\":\"t1\"}",
            r => web.RequestPurchaseItem(payloadId, "KRW", 1200.5, "o1", "t1", r)).inappId);
    }

    [Fact]
    public void Promotion()
    {
        SlWebPromotion web = SlWebPromotion.Inst;
        Assert.Empty(Ask<respPromotionList>("promotion/PromotionList.json", "{\"userId\":\"u1\"}", r => web.RequestPromotionList("u1", r)).listPromotion);
        // The answer echoes the promotion id 4 and user data 9 that were sent.
        stPromotion progress = Ask<respProgressPromotion>("promotion/ProgressPromotion.json", "{\"userId\":\"u1\",\"promotionId\":4,\"userData\":9}",
            r => web.RequestProgressPromotion("u1", 4, 9, r)).promotion;
        Assert.Equal((4, 9), (progress.promotionId, progress.userData));
        Assert.Equal(4, Ask<respEntryPromotion>("promotion/EntryPromotion.json", "{\"userId\":\"u1\",\"promotionId\":4}",
            r => web.RequestEntryPromotion("u1", 4, r)).promotion.promotionId);
    }

    [Fact]
    public void Log()
    {
        SlWebLog web = SlWebLog.Inst;
        Ask<respSendLog>("log/SendLog.json", "{\"userId\":\"u1\",\"action\":\"start\",\"comment\":\"c\"}", r => web.RequestSendLog("u1", "start", "c", r));
        Ask<respSendListLog>("log/SendListLog.json", "{\"userId\":\"u1\",\"listLog\":[{\"logDt\":5,\"action\":\"a\",\"comment\":\"b\"}]}",
            r => web.RequestSendListLog("u1", new[] { new stLog { logDt = 5, action = "a", comment = "b" } }, r));
    }

    [Fact]
    public void Item()
    {
        SlWebItem web = SlWebItem.Inst;
        respRandomBox box = Ask<respRandomBox>("item/RandomBox.json", "{\"userId\":\"u1\",\"randomBoxType\":\"gold\"}", r => web.RequestRandomBox("u1", "gold", r));
        Assert.NotNull(box.data);
        Assert.NotNull(box.item);
        Ask<respUseCoupon>("item/UseCoupon.json", "{\"userId\":\"u1\",\"couponCode\":\"C1\"}", r => web.RequestUseCoupon("u1", "C1", r));
    }

    public static TheoryData<Type> Shapes = new TheoryData<Type>
    {
        typeof(stNotice), typeof(stUserInfo), typeof(stAccountInfo), typeof(stMail), typeof(stData), typeof(stItem),
        typeof(stPromotion), typeof(stLog), typeof(jsonPurchase), typeof(jsonPayload), typeof(jsonPayResult),
        typeof(stUserBaseData), typeof(stPrivateUserData), typeof(stAchievement), typeof(stAdventurer),
        typeof(stOreUpgrade), typeof(stUserStage), typeof(stUserStagePlay), typeof(stUserStageLike),
    };

    // SlPacket.Read(node, out shape) takes a child node per field; SlPacket.ToString(shape) prints each field's
    // "name=value" between '|'s.
    [Theory, MemberData(nameof(Shapes))]
    public void SlPacket_ReadsAShapeFromXmlAndPrintsIt(Type shape)
    {
        FieldInfo[] fields = shape.GetFields();
        // Values are made by field type: "text i" for strings, "True" for bools, 5000000000 plus i
        // for longs (beyond int range), and i plus 1 otherwise. For example, a long at index 2
        // gets 5000000002 and an int there gets 3.
        string[] values = fields.Select((f, i) => f.FieldType == typeof(string) ? "text " + i : f.FieldType == typeof(bool) ? "True"
            : f.FieldType == typeof(long) ? (5000000000L + i).ToString() : (i + 1).ToString()).ToArray();
        XmlDocument doc = new XmlDocument();
        // Each value is written with a space on either side, so Read must trim the node text.
        doc.LoadXml("<" + shape.Name + ">" + string.Concat(fields.Select((f, i) => "<" + f.Name + "> " + values[i] + " </" + f.Name + ">")) + "</" + shape.Name + ">");

        // args[1] is the out slot; Invoke writes the read value back into the array.
        object[] args = { doc.DocumentElement, null };
        // The overload is picked by the node type and the shape type passed by reference.
        typeof(SlPacket).GetMethod("Read", new[] { typeof(XmlNode), shape.MakeByRefType() }).Invoke(null, args);
        string printed = (string)typeof(SlPacket).GetMethod("ToString", new[] { shape }).Invoke(null, new[] { args[1] });

        // Converting with the invariant culture prints a bool as "True", which matches the value
        // written.
        Assert.Equal(values, fields.Select(f => Convert.ToString(f.GetValue(args[1]), CultureInfo.InvariantCulture)));
        // Both sides are sorted so field order in the printout does not matter. RemoveEmptyEntries
        // drops the empty pieces before the first and after the last '|'.
        Assert.Equal(fields.Select((f, i) => f.Name + "=" + values[i]).OrderBy(s => s), printed.Split('|', StringSplitOptions.RemoveEmptyEntries).OrderBy(s => s));
    }
}
