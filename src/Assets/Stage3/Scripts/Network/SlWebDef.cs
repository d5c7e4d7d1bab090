/*
 * Shared wire definitions for the web requests. It holds the eServerResult codes carried in each
 * shown reply's result field, the data classes nested inside replies, and the request and reply
 * structs for the item calls. Every type is [Serializable] with public fields so JsonUtility can
 * map JSON keys straight onto field names; those names are therefore part of the protocol. Class
 * fields start at string.Empty or default, so a freshly built object holds no null strings. Each
 * class's ToString renders its fields as name=value lines through SlPacket.ToString.
 */
using System;
using Firebase.Database.Internal;
using LitJson;

/// <summary>
/// Values are explicit and grouped in ranges: 0–3 general, 10–13 account setup, 101–102 Facebook
/// linking, 201–202 coupons. JsonUtility writes and reads enums as their integer values, so these
/// numbers must stay aligned with the other side; add new codes with new numbers instead of
/// renumbering existing ones.
/// </summary>
public enum eServerResult
{
    /// <summary>
    /// Success is 0, the default of any result field, so a reply whose JSON lacks a result key
    /// reads as Success after JsonUtility fills the struct.
    /// </summary>
    Success = 0,
    SvrError = 1,
    Maintenance = 2,
    ForceUpdate = 3,

    AccountAlreadyExist = 10,
    InvalidVersin = 11,
    InvalidStore = 12,
    NotExistServerData = 13,

    AlreadyExistFacebookId = 101,
    NotExistFacebookId = 102,

    NotExistCouponCode = 201,
    AlreadyReceiveCoupon = 202,
}

/// <summary>
/// ToString separates fields with "\n" but adds none after the last one, so a containing struct's
/// own trailing "\n" ends the dump without a blank line.
/// </summary>
[Serializable]
public class stNotice
{
    public int id = default; 
    public string url = string.Empty; 
    public string webUrl = string.Empty;

    public override string ToString()
    {
        string ret = string.Empty;
        ret += "id=" + SlPacket.ToString(id) + "\n";
        ret += "url=" + SlPacket.ToString(url) + "\n";
        ret += "webUrl=" + SlPacket.ToString(webUrl);
        return ret;
    }
}


/// <summary>
/// nation and gender are held as free strings, the same types as the like-named fields in
/// reqBuildAccount.
/// </summary>
[Serializable]
public class stUserInfo
{
    public string nation = string.Empty; 
    public string gender = string.Empty;

    public override string ToString()
    {
        string ret = string.Empty;
        ret += "nation=" + SlPacket.ToString(nation) + "\n";
        ret += "gender=" + SlPacket.ToString(gender);
        return ret;
    }
}

/// <summary>
/// Mixes strings and ints; the three int fields start at 0, so any left out of a reply read as 0.
/// </summary>
[Serializable]
public class stAccountInfo
{
    public string nick = string.Empty; 
    public string facebookId = string.Empty;
    public int attendDay = default;
    public int dailyRewardDay = default;
    public int option = default;

    public override string ToString()
    {
        string ret = string.Empty;
        ret += "nick=" + SlPacket.ToString(nick) + "\n";
        ret += "facebookId=" + SlPacket.ToString(facebookId) + "\n";
        ret += "attendDay=" + SlPacket.ToString(attendDay) + "\n";
        ret += "dailyRewardDay=" + SlPacket.ToString(dailyRewardDay) + "\n";
        ret += "option=" + SlPacket.ToString(option);
        return ret;
    }
}

/// <summary>
/// Each mail carries exactly one itemId and itemCount pair; expiredTime is a long.
/// </summary>
[Serializable]
public class stMail
{
    public string id = string.Empty; 
    public string sender = string.Empty; 
    public long expiredTime = default;
    public string message = string.Empty;
    public int itemId = default;
    public int itemCount = default;

    public override string ToString()
    {
        string ret = string.Empty;
        ret += "id=" + SlPacket.ToString(id) + "\n";
        ret += "sender=" + SlPacket.ToString(sender) + "\n";
        ret += "expiredTime=" + SlPacket.ToString(expiredTime) + "\n";
        ret += "message=" + SlPacket.ToString(message) + "\n";
        ret += "itemId=" + SlPacket.ToString(itemId) + "\n";
        ret += "itemCount=" + SlPacket.ToString(itemCount);
        return ret;
    }
}


/// <summary>
/// A type string paired with a long count; respRandomBox carries one of these alongside an stItem.
/// </summary>
[Serializable]
public class stData
{
    public string type = string.Empty;
    public long count = default;

    public override string ToString()
    {
        string ret = string.Empty;
        ret += "type=" + SlPacket.ToString(type) + "\n";
        ret += "count=" + SlPacket.ToString(count);
        return ret;
    }
}

/// <summary>
/// Nested dumps read naturally: in respRewardDaily an item with id 3 and count 5 prints "item =
/// id=3\ncount=5\n".
/// </summary>
[Serializable]
public class stItem
{
    public int id = default;
    public long count = default;

    public override string ToString()
    {
        string ret = string.Empty;
        ret += "id=" + SlPacket.ToString(id) + "\n";
        ret += "count=" + SlPacket.ToString(count);
        return ret;
    }
}

/// <summary>
/// ToString lists all thirteen fields in declaration order; startDt and endDt are longs while
/// promotionReward and promotionUserState are plain strings.
/// </summary>
[Serializable]
public class stPromotion
{
    public int promotionId = default; 
    public string promotionName = string.Empty; 
    public string desc = string.Empty; 
    public string iconUrl = string.Empty; 
    public string imageUrl = string.Empty;
    public long startDt = default;
    public long endDt = default;
    public string promotionType = string.Empty; 
    public string promotionReward = string.Empty;
    public int targetNumber = default;
    public int userData = default; 
    public string promotionUserState = string.Empty;
    public int entryCount = default;

    public override string ToString()
    {
        string ret = string.Empty;
        ret += "promotionId=" + SlPacket.ToString(promotionId) + "\n";
        ret += "promotionName=" + SlPacket.ToString(promotionName) + "\n";
        ret += "desc=" + SlPacket.ToString(desc) + "\n";
        ret += "iconUrl=" + SlPacket.ToString(iconUrl) + "\n";
        ret += "imageUrl=" + SlPacket.ToString(imageUrl) + "\n";
        ret += "startDt=" + SlPacket.ToString(startDt) + "\n";
        ret += "endDt=" + SlPacket.ToString(endDt) + "\n";
        ret += "promotionType=" + SlPacket.ToString(promotionType) + "\n";
        ret += "promotionReward=" + SlPacket.ToString(promotionReward) + "\n";
        ret += "targetNumber=" + SlPacket.ToString(targetNumber) + "\n";
        ret += "userData=" + SlPacket.ToString(userData) + "\n";
        ret += "promotionUserState=" + SlPacket.ToString(promotionUserState) + "\n";
        ret += "entryCount=" + SlPacket.ToString(entryCount);
        return ret;
    }
}

/// <summary>
/// Used as the element type of reqSendListLog.listLog; logDt is a long.
/// </summary>
[Serializable]
public class stLog
{
    public long logDt = default;
    public string action = string.Empty; 
    public string comment = string.Empty;

    public override string ToString()
    {
        string ret = string.Empty;
        ret += "logDt=" + SlPacket.ToString(logDt) + "\n";
        ret += "action=" + SlPacket.ToString(action) + "\n";
        ret += "comment=" + SlPacket.ToString(comment);
        return ret;
    }
}
/// <summary>
/// JsonUtility matches keys case-sensitively, so Store, TransactionID and Payload must keep this
/// exact capitalization to be filled. Payload is a string field, so any structure inside it needs a
/// separate parse.
/// </summary>
[Serializable]
public class jsonPurchase
{
    public string Store = string.Empty; 
    public string TransactionID = string.Empty; 
    public string Payload = string.Empty;

    public override string ToString()
    {
        string ret = string.Empty;
        ret += "Store=" + SlPacket.ToString(Store) + "\n";
        ret += "TransactionID=" + SlPacket.ToString(TransactionID) + "\n";
        ret += "Payload=" + SlPacket.ToString(Payload);
        return ret;
    }
}

/// <summary>
/// json is a string field, so whatever it holds needs a second parse into its own class.
/// </summary>
[Serializable]
public class jsonPayload
{
    public string json = string.Empty; 
    public string signature = string.Empty;

    public override string ToString()
    {
        string ret = string.Empty;
        ret += "json=" + SlPacket.ToString(json) + "\n";
        ret += "signature=" + SlPacket.ToString(signature);
        return ret;
    }
}
/// <summary>
/// All seven fields are strings, purchaseTime and purchaseState included, so callers compare or
/// convert them as text.
/// </summary>
[Serializable]
public class jsonPayResult
{
    public string orderId = string.Empty;
    public string packageName = string.Empty;
    public string productId = string.Empty;
    public string purchaseTime = string.Empty;
    public string purchaseState = string.Empty;
    public string developerPayload = string.Empty;
    public string purchaseToken = string.Empty;

    public override string ToString()
    {
        string ret = string.Empty;
        ret += "orderId=" + SlPacket.ToString(orderId) + "\n";
        ret += "packageName=" + SlPacket.ToString(packageName) + "\n";
        ret += "productId=" + SlPacket.ToString(productId) + "\n";
        ret += "purchaseTime=" + SlPacket.ToString(purchaseTime) + "\n";
        ret += "purchaseState=" + SlPacket.ToString(purchaseState) + "\n";
        ret += "developerPayload=" + SlPacket.ToString(developerPayload) + "\n";
        ret += "purchaseToken=" + SlPacket.ToString(purchaseToken);
        return ret;
    }
}

/// <summary>
/// From here on, ToString puts an empty line between fields and ends with a newline, unlike the
/// classes above.
/// </summary>
[Serializable]
public class stUserBaseData
{
    public string userId = string.Empty;
    public string nickName = string.Empty;
    public string facebookId = string.Empty;
    public string clearStages = string.Empty;

    public override string ToString()
    {
        string ret = string.Empty;
        ret += "userId=" + SlPacket.ToString(userId) + "\n";
        ret += "\n";
        ret += "nickName=" + SlPacket.ToString(nickName) + "\n";
        ret += "\n";
        ret += "facebookId=" + SlPacket.ToString(facebookId) + "\n";
        ret += "\n";
        ret += "clearStages=" + SlPacket.ToString(clearStages) + "\n";
        return ret;
    }
}

/// <summary>
/// Plural-named values such as items, adventurers, mails and achievements are single string fields,
/// not typed arrays; the scalar times are longs and the counters ints.
/// </summary>
[Serializable]
public class stPrivateUserData
{
    public string userId = string.Empty;
    public long updateTime = default;
    public long nextPickaxeTime = default;
    public long nextShovelTime = default;
    public long freePickaxeTime = default;
    public int slotMechine = default;
    public long nextSlotMechineTime = default;
    public string items = string.Empty;
    public int daily = default;
    public string dayConnect = string.Empty;
    public string adventurers = string.Empty;
    public string adventurerCollections = string.Empty;
    public string oreUpgrade = string.Empty;
    public string markedCombine = string.Empty;
    public string mails = string.Empty;
    public string achievements = string.Empty;
    public string sendPickaxeFriends = string.Empty;
    public int maxStageSlot = default;
    public int enableLikePoint = default;
    public int friendShipPoint = default;
    public long prePlayedUserStagePoint = default;
    public int episode = default;
    public long lastStage = default;
    public int scientistCount = default;
    public int equipAdventurer = default;
    public int oreInventoryCount = default;
    public string episodeHelps = string.Empty;
    public int tutorial = default;
    public int userStageGainCoin = default;
    public int mainTutorial = default;

    /// <summary>
    /// Printing order differs from declaration: the scalars through lastStage come first, then
    /// items and the other string fields, then the remaining counters. A newly added field needs
    /// its own line here to appear in the dump.
    /// </summary>
    public override string ToString()
    {
        string ret = string.Empty;
        ret += "userId=" + SlPacket.ToString(userId) + "\n";
        ret += "\n";
        ret += "updateTime=" + SlPacket.ToString(updateTime) + "\n";
        ret += "\n";
        ret += "nextPickaxeTime=" + SlPacket.ToString(nextPickaxeTime) + "\n";
        ret += "\n";
        ret += "nextShovelTime=" + SlPacket.ToString(nextShovelTime) + "\n";
        ret += "\n";
        ret += "freePickaxeTime=" + SlPacket.ToString(freePickaxeTime) + "\n";
        ret += "\n";
        ret += "slotMechine=" + SlPacket.ToString(slotMechine) + "\n";
        ret += "\n";
        ret += "nextSlotMechineTime=" + SlPacket.ToString(nextSlotMechineTime) + "\n";
        ret += "\n";
        ret += "daily=" + SlPacket.ToString(daily) + "\n";
        ret += "\n";
        ret += "dayConnect=" + SlPacket.ToString(dayConnect) + "\n";
        ret += "\n";
        ret += "maxStageSlot=" + SlPacket.ToString(maxStageSlot) + "\n";
        ret += "\n";
        ret += "enableLikePoint=" + SlPacket.ToString(enableLikePoint) + "\n";
        ret += "\n";
        ret += "friendShipPoint=" + SlPacket.ToString(friendShipPoint) + "\n";
        ret += "\n";
        ret += "prePlayedUserStagePoint=" + SlPacket.ToString(prePlayedUserStagePoint) + "\n";
        ret += "\n";
        ret += "episode=" + SlPacket.ToString(episode) + "\n";
        ret += "\n";
        ret += "lastStage=" + SlPacket.ToString(lastStage) + "\n";
        ret += "\n";
        ret += "items=" + SlPacket.ToString(items) + "\n";
        ret += "\n";
        ret += "adventurers=" + SlPacket.ToString(adventurers) + "\n";
        ret += "\n";
        ret += "adventurerCollections=" + SlPacket.ToString(adventurerCollections) + "\n";
        ret += "\n";
        ret += "oreUpgrade=" + SlPacket.ToString(oreUpgrade) + "\n";
        ret += "\n";
        ret += "markedCombine=" + SlPacket.ToString(markedCombine) + "\n";
        ret += "\n";
        ret += "mails=" + SlPacket.ToString(mails) + "\n";
        ret += "\n";
        ret += "achievements=" + SlPacket.ToString(achievements) + "\n";
        ret += "\n";
        ret += "sendPickaxeFriends=" + SlPacket.ToString(sendPickaxeFriends) + "\n";
        ret += "\n";
        ret += "scientistCount=" + SlPacket.ToString(scientistCount) + "\n";
        ret += "\n";
        ret += "equipAdventurer=" + SlPacket.ToString(equipAdventurer) + "\n";
        ret += "\n";
        ret += "oreInventoryCount=" + SlPacket.ToString(oreInventoryCount) + "\n";
        ret += "\n";
        ret += "episodeHelps=" + SlPacket.ToString(episodeHelps) + "\n";
        ret += "\n";
        ret += "tutorial=" + SlPacket.ToString(tutorial) + "\n";
        ret += "\n";
        ret += "userStageGainCoin=" + SlPacket.ToString(userStageGainCoin) + "\n";
        ret += "\n";
        ret += "mainTutorial=" + SlPacket.ToString(mainTutorial) + "\n";
        return ret;
    }
}

/// <summary>
/// isRewardComplete is the only bool, printed through the SlPacket.ToString overload for bool.
/// </summary>
[Serializable]
public class stAchievement
{
    public int id = default;
    public int achieveCount = default;
    public bool isRewardComplete = default;
    public int currProgressCount = default;

    public override string ToString()
    {
        string ret = string.Empty;
        ret += "id=" + SlPacket.ToString(id) + "\n";
        ret += "\n";
        ret += "achieveCount=" + SlPacket.ToString(achieveCount) + "\n";
        ret += "\n";
        ret += "isRewardComplete=" + SlPacket.ToString(isRewardComplete) + "\n";
        ret += "\n";
        ret += "currProgressCount=" + SlPacket.ToString(currProgressCount) + "\n";
        return ret;
    }
}

/// <summary>
/// state is an int code and exploreTime a long; timerName is the only string field.
/// </summary>
[Serializable]
public class stAdventurer
{
    public int id = default;
    public int level = default;
    public int exp = default;
    public int state = default;
    public long exploreTime = default;
    public string timerName = string.Empty;
    public int pos = default;
    public int box = default;

    public override string ToString()
    {
        string ret = string.Empty;
        ret += "id=" + SlPacket.ToString(id) + "\n";
        ret += "\n";
        ret += "level=" + SlPacket.ToString(level) + "\n";
        ret += "\n";
        ret += "exp=" + SlPacket.ToString(exp) + "\n";
        ret += "\n";
        ret += "state=" + SlPacket.ToString(state) + "\n";
        ret += "\n";
        ret += "exploreTime=" + SlPacket.ToString(exploreTime) + "\n";
        ret += "\n";
        ret += "timerName=" + SlPacket.ToString(timerName) + "\n";
        ret += "\n";
        ret += "pos=" + SlPacket.ToString(pos) + "\n";
        ret += "\n";
        ret += "box=" + SlPacket.ToString(box) + "\n";
        return ret;
    }
}

/// <summary>
/// Same id, state and level trio as stAdventurer, with a long researchTime.
/// </summary>
[Serializable]
public class stOreUpgrade
{
    public int id = default;
    public int state = default;
    public int level = default;
    public long researchTime = default;

    public override string ToString()
    {
        string ret = string.Empty;
        ret += "id=" + SlPacket.ToString(id) + "\n";
        ret += "\n";
        ret += "state=" + SlPacket.ToString(state) + "\n";
        ret += "\n";
        ret += "level=" + SlPacket.ToString(level) + "\n";
        ret += "\n";
        ret += "researchTime=" + SlPacket.ToString(researchTime) + "\n";
        return ret;
    }
}

/// <summary>
/// id is a long, the same type as stageId in the play and like records below; stageData is carried
/// as one string.
/// </summary>
[Serializable]
public class stUserStage
{
    public long id = default; 
    public bool publicFlag = default;
    public string userId = string.Empty; 
    public string nick = string.Empty;
    public int slot = default;
    public long likeCnt = default;
    public long playCnt = default;
    public string stageData = string.Empty;

    public override string ToString()
    {
        string ret = string.Empty;
        ret += "id=" + SlPacket.ToString(id) + "\n";
        ret += "\n";
        ret += "publicFlag=" + SlPacket.ToString(publicFlag) + "\n";
        ret += "\n";
        ret += "userId=" + SlPacket.ToString(userId) + "\n";
        ret += "\n";
        ret += "nick=" + SlPacket.ToString(nick) + "\n";
        ret += "\n";
        ret += "slot=" + SlPacket.ToString(slot) + "\n";
        ret += "\n";
        ret += "likeCnt=" + SlPacket.ToString(likeCnt) + "\n";
        ret += "\n";
        ret += "playCnt=" + SlPacket.ToString(playCnt) + "\n";
        ret += "\n";
        ret += "stageData=" + SlPacket.ToString(stageData) + "\n";
        return ret;
    }
}

/// <summary>
/// ToString begins with an empty line before userId, unlike the other classes.
/// </summary>
[Serializable]
public class stUserStagePlay
{
    public string userId = string.Empty; 
    public long stageId = default;

    public override string ToString()
    {
        string ret = string.Empty;
        ret += "\n";
        ret += "userId=" + SlPacket.ToString(userId) + "\n";
        ret += "\n";
        ret += "stageId=" + SlPacket.ToString(stageId) + "\n";
        return ret;
    }
}

/// <summary>
/// Same shape and dump format as stUserStagePlay: a userId string and a long stageId.
/// </summary>
[Serializable]
public class stUserStageLike
{
    public string userId = string.Empty; 
    public long stageId = default;

    public override string ToString()
    {
        string ret = string.Empty;
        ret += "\n";
        ret += "userId=" + SlPacket.ToString(userId) + "\n";
        ret += "\n";
        ret += "stageId=" + SlPacket.ToString(stageId) + "\n";
        return ret;
    }
}

/// <summary>
/// Filled by SlWebItem.RequestRandomBox and sent under Item/RandomBox.
/// </summary>
[Serializable]
public struct reqRandomBox                      { public string userId; public string randomBoxType;
    public override string ToString()
    {
        string ret = string.Empty;
        if (userId != null) ret += "userId = " + userId.ToString() + "\n";
        if (randomBoxType != null) ret += "randomBoxType = " + randomBoxType.ToString() + "\n";
        return ret;
    }
    
}
/// <summary>
/// data and item are class references, so each is printed only when the reply filled it.
/// </summary>
[Serializable]
public struct respRandomBox                     { public eServerResult result; public string errorMsg; public stData data; public stItem item;
    public override string ToString()
    {
        string ret = string.Empty;
        ret += "result = " + result.ToString() + "\n";
        if (errorMsg != null) ret += "errorMsg = " + errorMsg.ToString() + "\n";
        if (data != null) ret += "data = " + data.ToString() + "\n";
        if (item != null) ret += "item = " + item.ToString() + "\n";
        return ret;
    }
    
}
/// <summary>
/// Filled by SlWebItem.RequestUseCoupon; couponCode is passed through as given.
/// </summary>
[Serializable]
public struct reqUseCoupon                      { public string userId; public string couponCode;
    public override string ToString()
    {
        string ret = string.Empty;
        if (userId != null) ret += "userId = " + userId.ToString() + "\n";
        if (couponCode != null) ret += "couponCode = " + couponCode.ToString() + "\n";
        return ret;
    }
    
}
/// <summary>
/// itemId and itemCount are ints, so they are always printed; when a reply omits them they stay 0.
/// </summary>
[Serializable]
public struct respUseCoupon                     { public eServerResult result; public string errorMsg; public int itemId; public int itemCount;
    public override string ToString()
    {
        string ret = string.Empty;
        ret += "result = " + result.ToString() + "\n";
        if (errorMsg != null) ret += "errorMsg = " + errorMsg.ToString() + "\n";
        ret += "itemId = " + itemId.ToString() + "\n";
        ret += "itemCount = " + itemCount.ToString() + "\n";
        return ret;
    }
    
}
