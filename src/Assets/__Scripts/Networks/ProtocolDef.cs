/*
 * Converts protocol values to text and reads them back from XML. The single-value ToString
 * overloads turn one value into a plain string. The composite overloads join a structure's fields
 * as name=value pairs separated by bars, sending each value through the ToString overload that
 * matches the field's declared type. The Read overloads work the other way from an XmlNode: a
 * composite reader makes a fresh value, looks up one child element per field by name, and hands
 * each element it finds to the Read overload for that field's type, so nested structures are read
 * recursively. Numeric readers throw on bad text, while the date reader falls back to a minimum
 * value. After the converter class come serializable request and response structs whose ToString
 * overrides list their fields one per line.
 */
using UnityEngine;
using System.Xml;

//************************************************
//기본데이터 형에 대한 string변환
//
//************************************************
public class SlPacket
{
    /// <summary>
    /// These overloads let every composite ToString below write ToString(data.field) the same way
    /// whatever the field's type. The string overload returns its argument unchanged, so a null
    /// string stays null and adds nothing when concatenated. For example, "url=" + ToString(null)
    /// gives "url=".
    /// </summary>
    public static string		ToString(string			data)		{ return data; }
    /// <summary>
    /// Integer overloads use the type's own ToString with no format. For example, -5 as a short
    /// gives "-5" and 300 as a ushort gives "300". These texts have the same shape the numeric Read
    /// overloads below expect.
    /// </summary>
    public static string		ToString(short			data)		{ return data.ToString(); }
    public static string		ToString(int			data)		{ return data.ToString(); }
    public static string		ToString(long			data)		{ return data.ToString(); }
    public static string		ToString(System.Guid	data)		{ return data.ToString(); }
    public static string		ToString(byte			data)		{ return data.ToString(); }
    public static string		ToString(uint			data)		{ return data.ToString(); }
    public static string		ToString(ushort			data)		{ return data.ToString(); }
    /// <summary>
    /// A bool prints as "True" or "False". Read(XmlNode, out bool) accepts both again, because
    /// boolean parsing ignores letter case.
    /// </summary>
    public static string		ToString(bool			data)		{ return data.ToString(); }
    /// <summary>
    /// Float and DateTime text follow the current culture, so 1.5f can print as "1,5" where the
    /// decimal separator is a comma. The matching readers below also parse with the current
    /// culture, so a round trip only holds when both sides share one culture.
    /// </summary>
    public static string		ToString(float			data)		{ return data.ToString(); }
    public static string		ToString(System.DateTime	data)	{ return data.ToString(); }
    public static string		ToString(ulong			data)		{ return data.ToString(); }


    //************************************************
    //기본데이터 형에 대한 string변환
    //
    //************************************************
    public static void Read(XmlNode node, out bool data)
    {
        if (node.InnerText.Trim() == string.Empty)
            data = false;
        else
            data = System.Convert.ToBoolean(node.InnerText.Trim());
    }

    /// <summary>
    /// Every numeric reader follows this pattern: empty text gives 0, and otherwise the trimmed
    /// text is converted. For example, " 42 " becomes 42. Non-numeric text throws FormatException,
    /// and a value outside the type's range, such as "-1" for ulong, throws OverflowException.
    /// </summary>
    public static void Read(XmlNode node, out ulong data)
    {
        if (node.InnerText.Trim() == string.Empty)
            data = 0;
        else
            data = System.Convert.ToUInt64(node.InnerText.Trim());
    }

    /// <summary>
    /// This reader has no empty check, so an element that exists always yields a non-null string,
    /// "" when it has no text. Trim removes the indentation and line breaks that pretty-printed XML
    /// puts around the value and keeps inner spaces. InnerText joins the text of all descendants,
    /// so an element with child elements gives their texts run together.
    /// </summary>
    public static void Read(XmlNode node, out string data)
    {
        data = node.InnerText.Trim();
    }

    /// <summary>
    /// The range is 0 to 65535, so "70000" or "-3" throws OverflowException rather than wrapping
    /// around.
    /// </summary>
    public static void Read(XmlNode node, out ushort data)
    {
        if (node.InnerText.Trim() == string.Empty)
            data = 0;
        else
            data = System.Convert.ToUInt16(node.InnerText.Trim());
    }

    /// <summary>
    /// The range is -32768 to 32767. For example, "40000" throws OverflowException.
    /// </summary>
    public static void Read(XmlNode node, out short data)
    {
        if (node.InnerText.Trim() == string.Empty)
            data = 0;
        else
            data = System.Convert.ToInt16(node.InnerText.Trim());
    }

    /// <summary>
    /// The range is that of Int32, so "2147483648" throws OverflowException. Text with a decimal
    /// point such as "3.0" throws FormatException instead of being rounded.
    /// </summary>
    public static void Read(XmlNode node, out int data)
    {
        if (node.InnerText.Trim() == string.Empty)
            data = 0;
        else
            data = System.Convert.ToInt32(node.InnerText.Trim());
    }

    /// <summary>
    /// Int64 range. Empty text gives 0, the same as an explicit "0", so the result alone does not
    /// show whether the element was blank.
    /// </summary>
    public static void Read(XmlNode node, out long data)
    {
        if (node.InnerText.Trim() == string.Empty)
            data = 0;
        else
            data = System.Convert.ToInt64(node.InnerText.Trim());
    }

    /// <summary>
    /// Unsigned, so any minus sign with a nonzero value, such as "-1", throws OverflowException.
    /// </summary>
    public static void Read(XmlNode node, out uint data)
    {
        if (node.InnerText.Trim() == string.Empty)
            data = 0;
        else
            data = System.Convert.ToUInt32(node.InnerText.Trim());
    }

    /// <summary>
    /// The range is 0 to 255. For example, "255" reads as 255 and "256" throws OverflowException.
    /// </summary>
    public static void Read(XmlNode node, out byte data)
    {
        if (node.InnerText.Trim() == string.Empty)
            data = 0;
        else
            data = System.Convert.ToByte(node.InnerText.Trim());
    }

    public static void Read(XmlNode node, out Vector3 data)
    {
        if (node.InnerText.Trim() == string.Empty)
            data = Vector3.zero;
        else
        {
            data = new Vector3();
        }
    }

    /// <summary>
    /// Empty text gives 0.0f. Other text goes to Convert.ToSingle using the current culture's
    /// separators, so "1.5" only means one and a half where the decimal separator is a dot.
    /// Unparseable text throws FormatException.
    /// </summary>
    public static void Read(XmlNode node, out float data)
    {
        if (node.InnerText.Trim() == string.Empty)
            data = 0.0f;
        else
            data = System.Convert.ToSingle(node.InnerText.Trim());
    }

    /// <summary>
    /// Unlike the numeric readers, this one never throws on bad text. Both empty text and text that
    /// TryParse rejects give DateTime.MinValue, so a caller cannot tell a blank element from a
    /// malformed one by the result. Parsing uses the current culture, the same as
    /// ToString(DateTime) above.
    /// </summary>
    public static void Read(XmlNode node, out System.DateTime data)
    {
        if (node.InnerText.Trim() == string.Empty)
        {
            data = System.DateTime.MinValue;
        }
        else
        {
            // TryParse already leaves MinValue in data when it fails. Assigning it again here
            // makes that fallback explicit.
            if (System.DateTime.TryParse(node.InnerText.Trim(), out data) == false)
                data = System.DateTime.MinValue;
        }
    }

    // Notice
    public static string ToString(stNotice	 data)
    {
        // Each composite ToString lists the fields in declaration order as name=value, with a
        // single bar between pairs and none at either end. For example, fields that print as 3,
        // "a" and null give "id=3|url=a|webUrl=". Values are inserted as they are, with no
        // escaping.
        string strResult = string.Empty;
        strResult += "id=" + ToString(data.id);
        strResult += "|";
        strResult += "url=" + ToString(data.url);
        strResult += "|";
        strResult += "webUrl=" + ToString(data.webUrl);
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out stNotice data)
    {
        // data is assigned before any field is passed as out. For a class type that gives the
        // field writes an object to land in. For a struct it gives every field a default value,
        // which then survives whenever its element is absent.
        data = new stNotice();
        System.Xml.XmlNode inodeTemp = null;
        // SelectSingleNode with a bare name finds the first direct child element with exactly that
        // name, case included. Duplicates after the first are ignored, and a missing child returns
        // null, which is why the null check comes before reading.
        inodeTemp = node.SelectSingleNode("id");
        if (inodeTemp != null)
            Read(inodeTemp, out data.id);
        inodeTemp = node.SelectSingleNode("url");
        if (inodeTemp != null)
            Read(inodeTemp, out data.url);
        inodeTemp = node.SelectSingleNode("webUrl");
        if (inodeTemp != null)
            Read(inodeTemp, out data.webUrl);
    }

    // UserInfo
    public static string ToString(stUserInfo	 data)
    {
        // Two pairs joined by one bar. For example, values printing as 82 and 1 give
        // "nation=82|gender=1".
        string strResult = string.Empty;
        strResult += "nation=" + ToString(data.nation);
        strResult += "|";
        strResult += "gender=" + ToString(data.gender);
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out stUserInfo data)
    {
        // The Read overload used for each field is picked at compile time from that field's
        // declared type. Changing a field's type therefore changes which parser runs, and a type
        // with no matching overload fails to compile.
        data = new stUserInfo();
        System.Xml.XmlNode inodeTemp = null;
        inodeTemp = node.SelectSingleNode("nation");
        if (inodeTemp != null)
            Read(inodeTemp, out data.nation);
        inodeTemp = node.SelectSingleNode("gender");
        if (inodeTemp != null)
            Read(inodeTemp, out data.gender);
    }

    // AccountInfo
    public static string ToString(stAccountInfo	 data)
    {
        // Five pairs joined by four bars. For example, a null nick gives "nick=|facebookId=...",
        // with the bar still present.
        string strResult = string.Empty;
        strResult += "nick=" + ToString(data.nick);
        strResult += "|";
        strResult += "facebookId=" + ToString(data.facebookId);
        strResult += "|";
        strResult += "attendDay=" + ToString(data.attendDay);
        strResult += "|";
        strResult += "dailyRewardDay=" + ToString(data.dailyRewardDay);
        strResult += "|";
        strResult += "option=" + ToString(data.option);
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out stAccountInfo data)
    {
        // Each lookup searches by name, so the order of child elements in the XML does not matter.
        // Elements with other names are ignored, and any field whose element is absent keeps its
        // value from the new stAccountInfo().
        data = new stAccountInfo();
        System.Xml.XmlNode inodeTemp = null;
        inodeTemp = node.SelectSingleNode("nick");
        if (inodeTemp != null)
            Read(inodeTemp, out data.nick);
        inodeTemp = node.SelectSingleNode("facebookId");
        if (inodeTemp != null)
            Read(inodeTemp, out data.facebookId);
        inodeTemp = node.SelectSingleNode("attendDay");
        if (inodeTemp != null)
            Read(inodeTemp, out data.attendDay);
        inodeTemp = node.SelectSingleNode("dailyRewardDay");
        if (inodeTemp != null)
            Read(inodeTemp, out data.dailyRewardDay);
        inodeTemp = node.SelectSingleNode("option");
        if (inodeTemp != null)
            Read(inodeTemp, out data.option);
    }

    // Mail
    public static string ToString(stMail	 data)
    {
        // Six pairs in the order id, sender, expiredTime, message, itemId, itemCount. A message
        // containing a bar is copied as is.
        string strResult = string.Empty;
        strResult += "id=" + ToString(data.id);
        strResult += "|";
        strResult += "sender=" + ToString(data.sender);
        strResult += "|";
        strResult += "expiredTime=" + ToString(data.expiredTime);
        strResult += "|";
        strResult += "message=" + ToString(data.message);
        strResult += "|";
        strResult += "itemId=" + ToString(data.itemId);
        strResult += "|";
        strResult += "itemCount=" + ToString(data.itemCount);
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out stMail data)
    {
        // out writes straight into the caller's variable. If one field's reader throws, for
        // example on itemCount text that is not a number, the caller's variable is left holding
        // the fresh stMail with only the fields before that one filled.
        data = new stMail();
        System.Xml.XmlNode inodeTemp = null;
        inodeTemp = node.SelectSingleNode("id");
        if (inodeTemp != null)
            Read(inodeTemp, out data.id);
        inodeTemp = node.SelectSingleNode("sender");
        if (inodeTemp != null)
            Read(inodeTemp, out data.sender);
        inodeTemp = node.SelectSingleNode("expiredTime");
        if (inodeTemp != null)
            Read(inodeTemp, out data.expiredTime);
        inodeTemp = node.SelectSingleNode("message");
        if (inodeTemp != null)
            Read(inodeTemp, out data.message);
        inodeTemp = node.SelectSingleNode("itemId");
        if (inodeTemp != null)
            Read(inodeTemp, out data.itemId);
        inodeTemp = node.SelectSingleNode("itemCount");
        if (inodeTemp != null)
            Read(inodeTemp, out data.itemCount);
    }

    // Data
    public static string ToString(stData	 data)
    {
        // Two pairs. For example, values printing as 2 and 10 give "type=2|count=10".
        string strResult = string.Empty;
        strResult += "type=" + ToString(data.type);
        strResult += "|";
        strResult += "count=" + ToString(data.count);
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out stData data)
    {
        // A missing type or count element leaves that field at its value from new stData(). Blank
        // text gives whatever the field type's reader returns for empty input.
        data = new stData();
        System.Xml.XmlNode inodeTemp = null;
        inodeTemp = node.SelectSingleNode("type");
        if (inodeTemp != null)
            Read(inodeTemp, out data.type);
        inodeTemp = node.SelectSingleNode("count");
        if (inodeTemp != null)
            Read(inodeTemp, out data.count);
    }

    // Item
    public static string ToString(stItem	 data)
    {
        // Same two-pair layout as the data record: "id=...|count=...".
        string strResult = string.Empty;
        strResult += "id=" + ToString(data.id);
        strResult += "|";
        strResult += "count=" + ToString(data.count);
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out stItem data)
    {
        // Reads the id and count children only; any other children of node are not looked at.
        data = new stItem();
        System.Xml.XmlNode inodeTemp = null;
        inodeTemp = node.SelectSingleNode("id");
        if (inodeTemp != null)
            Read(inodeTemp, out data.id);
        inodeTemp = node.SelectSingleNode("count");
        if (inodeTemp != null)
            Read(inodeTemp, out data.count);
    }

    // Promotion
    public static string ToString(stPromotion	 data)
    {
        // Thirteen pairs joined by twelve bars, from promotionId through entryCount. Each value,
        // such as startDt or endDt, prints through the overload for its declared type.
        string strResult = string.Empty;
        strResult += "promotionId=" + ToString(data.promotionId);
        strResult += "|";
        strResult += "promotionName=" + ToString(data.promotionName);
        strResult += "|";
        strResult += "desc=" + ToString(data.desc);
        strResult += "|";
        strResult += "iconUrl=" + ToString(data.iconUrl);
        strResult += "|";
        strResult += "imageUrl=" + ToString(data.imageUrl);
        strResult += "|";
        strResult += "startDt=" + ToString(data.startDt);
        strResult += "|";
        strResult += "endDt=" + ToString(data.endDt);
        strResult += "|";
        strResult += "promotionType=" + ToString(data.promotionType);
        strResult += "|";
        strResult += "promotionReward=" + ToString(data.promotionReward);
        strResult += "|";
        strResult += "targetNumber=" + ToString(data.targetNumber);
        strResult += "|";
        strResult += "userData=" + ToString(data.userData);
        strResult += "|";
        strResult += "promotionUserState=" + ToString(data.promotionUserState);
        strResult += "|";
        strResult += "entryCount=" + ToString(data.entryCount);
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out stPromotion data)
    {
        // Thirteen independent child lookups. Each absent child leaves its field at the default
        // from new stPromotion(), and each present child is parsed by its field type's reader.
        data = new stPromotion();
        System.Xml.XmlNode inodeTemp = null;
        inodeTemp = node.SelectSingleNode("promotionId");
        if (inodeTemp != null)
            Read(inodeTemp, out data.promotionId);
        inodeTemp = node.SelectSingleNode("promotionName");
        if (inodeTemp != null)
            Read(inodeTemp, out data.promotionName);
        inodeTemp = node.SelectSingleNode("desc");
        if (inodeTemp != null)
            Read(inodeTemp, out data.desc);
        inodeTemp = node.SelectSingleNode("iconUrl");
        if (inodeTemp != null)
            Read(inodeTemp, out data.iconUrl);
        inodeTemp = node.SelectSingleNode("imageUrl");
        if (inodeTemp != null)
            Read(inodeTemp, out data.imageUrl);
        inodeTemp = node.SelectSingleNode("startDt");
        if (inodeTemp != null)
            Read(inodeTemp, out data.startDt);
        inodeTemp = node.SelectSingleNode("endDt");
        if (inodeTemp != null)
            Read(inodeTemp, out data.endDt);
        inodeTemp = node.SelectSingleNode("promotionType");
        if (inodeTemp != null)
            Read(inodeTemp, out data.promotionType);
        inodeTemp = node.SelectSingleNode("promotionReward");
        if (inodeTemp != null)
            Read(inodeTemp, out data.promotionReward);
        inodeTemp = node.SelectSingleNode("targetNumber");
        if (inodeTemp != null)
            Read(inodeTemp, out data.targetNumber);
        inodeTemp = node.SelectSingleNode("userData");
        if (inodeTemp != null)
            Read(inodeTemp, out data.userData);
        inodeTemp = node.SelectSingleNode("promotionUserState");
        if (inodeTemp != null)
            Read(inodeTemp, out data.promotionUserState);
        inodeTemp = node.SelectSingleNode("entryCount");
        if (inodeTemp != null)
            Read(inodeTemp, out data.entryCount);
    }

    // Log
    public static string ToString(stLog	 data)
    {
        // Three pairs: "logDt=...|action=...|comment=...". logDt is formatted by the ToString
        // overload for its declared type.
        string strResult = string.Empty;
        strResult += "logDt=" + ToString(data.logDt);
        strResult += "|";
        strResult += "action=" + ToString(data.action);
        strResult += "|";
        strResult += "comment=" + ToString(data.comment);
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out stLog data)
    {
        // Reads the logDt, action and comment children in that order. A throwing reader stops
        // before the later fields are filled.
        data = new stLog();
        System.Xml.XmlNode inodeTemp = null;
        inodeTemp = node.SelectSingleNode("logDt");
        if (inodeTemp != null)
            Read(inodeTemp, out data.logDt);
        inodeTemp = node.SelectSingleNode("action");
        if (inodeTemp != null)
            Read(inodeTemp, out data.action);
        inodeTemp = node.SelectSingleNode("comment");
        if (inodeTemp != null)
            Read(inodeTemp, out data.comment);
    }

    // jsonPurchase
    public static string ToString(jsonPurchase	 data)
    {
        // The keys keep the fields' capitalised names, so the output reads
        // "Store=...|TransactionID=...|Payload=...".
        string strResult = string.Empty;
        strResult += "Store=" + ToString(data.Store);
        strResult += "|";
        strResult += "TransactionID=" + ToString(data.TransactionID);
        strResult += "|";
        strResult += "Payload=" + ToString(data.Payload);
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out jsonPurchase data)
    {
        // Child names are case-sensitive. An element named "store" instead of "Store" is not
        // found, and that field keeps its default.
        data = new jsonPurchase();
        System.Xml.XmlNode inodeTemp = null;
        inodeTemp = node.SelectSingleNode("Store");
        if (inodeTemp != null)
            Read(inodeTemp, out data.Store);
        inodeTemp = node.SelectSingleNode("TransactionID");
        if (inodeTemp != null)
            Read(inodeTemp, out data.TransactionID);
        inodeTemp = node.SelectSingleNode("Payload");
        if (inodeTemp != null)
            Read(inodeTemp, out data.Payload);
    }

    // jsonPayload
    public static string ToString(jsonPayload	 data)
    {
        // Two pairs: "json=...|signature=...". Both values are copied unescaped.
        string strResult = string.Empty;
        strResult += "json=" + ToString(data.json);
        strResult += "|";
        strResult += "signature=" + ToString(data.signature);
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out jsonPayload data)
    {
        // The json and signature children are read with the reader for their declared types. If
        // they are strings, text is trimmed at both ends and an empty element yields "".
        data = new jsonPayload();
        System.Xml.XmlNode inodeTemp = null;
        inodeTemp = node.SelectSingleNode("json");
        if (inodeTemp != null)
            Read(inodeTemp, out data.json);
        inodeTemp = node.SelectSingleNode("signature");
        if (inodeTemp != null)
            Read(inodeTemp, out data.signature);
    }

    // jsonPayResult
    public static string ToString(jsonPayResult	 data)
    {
        // Seven pairs in order, from orderId to purchaseToken, joined by six bars.
        string strResult = string.Empty;
        strResult += "orderId=" + ToString(data.orderId);
        strResult += "|";
        strResult += "packageName=" + ToString(data.packageName);
        strResult += "|";
        strResult += "productId=" + ToString(data.productId);
        strResult += "|";
        strResult += "purchaseTime=" + ToString(data.purchaseTime);
        strResult += "|";
        strResult += "purchaseState=" + ToString(data.purchaseState);
        strResult += "|";
        strResult += "developerPayload=" + ToString(data.developerPayload);
        strResult += "|";
        strResult += "purchaseToken=" + ToString(data.purchaseToken);
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out jsonPayResult data)
    {
        // Seven child lookups by exact name. Missing children keep the defaults from new
        // jsonPayResult().
        data = new jsonPayResult();
        System.Xml.XmlNode inodeTemp = null;
        inodeTemp = node.SelectSingleNode("orderId");
        if (inodeTemp != null)
            Read(inodeTemp, out data.orderId);
        inodeTemp = node.SelectSingleNode("packageName");
        if (inodeTemp != null)
            Read(inodeTemp, out data.packageName);
        inodeTemp = node.SelectSingleNode("productId");
        if (inodeTemp != null)
            Read(inodeTemp, out data.productId);
        inodeTemp = node.SelectSingleNode("purchaseTime");
        if (inodeTemp != null)
            Read(inodeTemp, out data.purchaseTime);
        inodeTemp = node.SelectSingleNode("purchaseState");
        if (inodeTemp != null)
            Read(inodeTemp, out data.purchaseState);
        inodeTemp = node.SelectSingleNode("developerPayload");
        if (inodeTemp != null)
            Read(inodeTemp, out data.developerPayload);
        inodeTemp = node.SelectSingleNode("purchaseToken");
        if (inodeTemp != null)
            Read(inodeTemp, out data.purchaseToken);
    }

    // UserBaseData
    public static string ToString(stUserBaseData	 data)
    {
        // This layout differs from the single-bar records above: every pair is followed by a bar,
        // and another bar comes before the next pair. For example, values printing as 7, a, b and
        // 5 give "userId=7||nickName=a||facebookId=b||clearStages=5|". Splitting on "|" therefore
        // yields empty pieces between pairs and at the end.
        string strResult = string.Empty;
        strResult += "userId=" + ToString(data.userId);
        strResult += "|";
        strResult += "|";
        strResult += "nickName=" + ToString(data.nickName);
        strResult += "|";
        strResult += "|";
        strResult += "facebookId=" + ToString(data.facebookId);
        strResult += "|";
        strResult += "|";
        strResult += "clearStages=" + ToString(data.clearStages);
        strResult += "|";
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out stUserBaseData data)
    {
        // Four lookups, for userId, nickName, facebookId and clearStages. clearStages goes to
        // whichever Read overload matches its declared type.
        data = new stUserBaseData();
        System.Xml.XmlNode inodeTemp = null;
        inodeTemp = node.SelectSingleNode("userId");
        if (inodeTemp != null)
            Read(inodeTemp, out data.userId);
        inodeTemp = node.SelectSingleNode("nickName");
        if (inodeTemp != null)
            Read(inodeTemp, out data.nickName);
        inodeTemp = node.SelectSingleNode("facebookId");
        if (inodeTemp != null)
            Read(inodeTemp, out data.facebookId);
        inodeTemp = node.SelectSingleNode("clearStages");
        if (inodeTemp != null)
            Read(inodeTemp, out data.clearStages);
    }

    // PrivateUserData
    public static string ToString(stPrivateUserData	 data)
    {
        // Thirty pairs in declaration order, from userId to mainTutorial, using the doubled-bar
        // layout: each pair is followed by "|", and another "|" precedes the next pair, so the
        // text ends with a single bar. Every value, including items, mails and achievements, goes
        // through the ToString overload for its declared type.
        string strResult = string.Empty;
        strResult += "userId=" + ToString(data.userId);
        strResult += "|";
        strResult += "|";
        strResult += "updateTime=" + ToString(data.updateTime);
        strResult += "|";
        strResult += "|";
        strResult += "nextPickaxeTime=" + ToString(data.nextPickaxeTime);
        strResult += "|";
        strResult += "|";
        strResult += "nextShovelTime=" + ToString(data.nextShovelTime);
        strResult += "|";
        strResult += "|";
        strResult += "freePickaxeTime=" + ToString(data.freePickaxeTime);
        strResult += "|";
        strResult += "|";
        strResult += "slotMechine=" + ToString(data.slotMechine);
        strResult += "|";
        strResult += "|";
        strResult += "nextSlotMechineTime=" + ToString(data.nextSlotMechineTime);
        strResult += "|";
        strResult += "|";
        strResult += "daily=" + ToString(data.daily);
        strResult += "|";
        strResult += "|";
        strResult += "dayConnect=" + ToString(data.dayConnect);
        strResult += "|";
        strResult += "|";
        strResult += "maxStageSlot=" + ToString(data.maxStageSlot);
        strResult += "|";
        strResult += "|";
        strResult += "enableLikePoint=" + ToString(data.enableLikePoint);
        strResult += "|";
        strResult += "|";
        strResult += "friendShipPoint=" + ToString(data.friendShipPoint);
        strResult += "|";
        strResult += "|";
        strResult += "prePlayedUserStagePoint=" + ToString(data.prePlayedUserStagePoint);
        strResult += "|";
        strResult += "|";
        strResult += "episode=" + ToString(data.episode);
        strResult += "|";
        strResult += "|";
        strResult += "lastStage=" + ToString(data.lastStage);
        strResult += "|";
        strResult += "|";
        strResult += "items=" + ToString(data.items);
        strResult += "|";
        strResult += "|";
        strResult += "adventurers=" + ToString(data.adventurers);
        strResult += "|";
        strResult += "|";
        strResult += "adventurerCollections=" + ToString(data.adventurerCollections);
        strResult += "|";
        strResult += "|";
        strResult += "oreUpgrade=" + ToString(data.oreUpgrade);
        strResult += "|";
        strResult += "|";
        strResult += "markedCombine=" + ToString(data.markedCombine);
        strResult += "|";
        strResult += "|";
        strResult += "mails=" + ToString(data.mails);
        strResult += "|";
        strResult += "|";
        strResult += "achievements=" + ToString(data.achievements);
        strResult += "|";
        strResult += "|";
        strResult += "sendPickaxeFriends=" + ToString(data.sendPickaxeFriends);
        strResult += "|";
        strResult += "|";
        strResult += "scientistCount=" + ToString(data.scientistCount);
        strResult += "|";
        strResult += "|";
        strResult += "equipAdventurer=" + ToString(data.equipAdventurer);
        strResult += "|";
        strResult += "|";
        strResult += "oreInventoryCount=" + ToString(data.oreInventoryCount);
        strResult += "|";
        strResult += "|";
        strResult += "episodeHelps=" + ToString(data.episodeHelps);
        strResult += "|";
        strResult += "|";
        strResult += "tutorial=" + ToString(data.tutorial);
        strResult += "|";
        strResult += "|";
        strResult += "userStageGainCoin=" + ToString(data.userStageGainCoin);
        strResult += "|";
        strResult += "|";
        strResult += "mainTutorial=" + ToString(data.mainTutorial);
        strResult += "|";
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out stPrivateUserData data)
    {
        // Thirty child lookups, one per field and in the same order as the ToString above. Element
        // names must match exactly as written here, including "slotMechine" and
        // "nextSlotMechineTime". Each lookup scans the children of node again, so cost grows with
        // fields times children.
        data = new stPrivateUserData();
        System.Xml.XmlNode inodeTemp = null;
        inodeTemp = node.SelectSingleNode("userId");
        if (inodeTemp != null)
            Read(inodeTemp, out data.userId);
        inodeTemp = node.SelectSingleNode("updateTime");
        if (inodeTemp != null)
            Read(inodeTemp, out data.updateTime);
        inodeTemp = node.SelectSingleNode("nextPickaxeTime");
        if (inodeTemp != null)
            Read(inodeTemp, out data.nextPickaxeTime);
        inodeTemp = node.SelectSingleNode("nextShovelTime");
        if (inodeTemp != null)
            Read(inodeTemp, out data.nextShovelTime);
        inodeTemp = node.SelectSingleNode("freePickaxeTime");
        if (inodeTemp != null)
            Read(inodeTemp, out data.freePickaxeTime);
        inodeTemp = node.SelectSingleNode("slotMechine");
        if (inodeTemp != null)
            Read(inodeTemp, out data.slotMechine);
        inodeTemp = node.SelectSingleNode("nextSlotMechineTime");
        if (inodeTemp != null)
            Read(inodeTemp, out data.nextSlotMechineTime);
        inodeTemp = node.SelectSingleNode("daily");
        if (inodeTemp != null)
            Read(inodeTemp, out data.daily);
        inodeTemp = node.SelectSingleNode("dayConnect");
        if (inodeTemp != null)
            Read(inodeTemp, out data.dayConnect);
        inodeTemp = node.SelectSingleNode("maxStageSlot");
        if (inodeTemp != null)
            Read(inodeTemp, out data.maxStageSlot);
        inodeTemp = node.SelectSingleNode("enableLikePoint");
        if (inodeTemp != null)
            Read(inodeTemp, out data.enableLikePoint);
        inodeTemp = node.SelectSingleNode("friendShipPoint");
        if (inodeTemp != null)
            Read(inodeTemp, out data.friendShipPoint);
        inodeTemp = node.SelectSingleNode("prePlayedUserStagePoint");
        if (inodeTemp != null)
            Read(inodeTemp, out data.prePlayedUserStagePoint);
        inodeTemp = node.SelectSingleNode("episode");
        if (inodeTemp != null)
            Read(inodeTemp, out data.episode);
        inodeTemp = node.SelectSingleNode("lastStage");
        if (inodeTemp != null)
            Read(inodeTemp, out data.lastStage);
        inodeTemp = node.SelectSingleNode("items");
        if (inodeTemp != null)
            Read(inodeTemp, out data.items);
        inodeTemp = node.SelectSingleNode("adventurers");
        if (inodeTemp != null)
            Read(inodeTemp, out data.adventurers);
        inodeTemp = node.SelectSingleNode("adventurerCollections");
        if (inodeTemp != null)
            Read(inodeTemp, out data.adventurerCollections);
        inodeTemp = node.SelectSingleNode("oreUpgrade");
        if (inodeTemp != null)
            Read(inodeTemp, out data.oreUpgrade);
        inodeTemp = node.SelectSingleNode("markedCombine");
        if (inodeTemp != null)
            Read(inodeTemp, out data.markedCombine);
        inodeTemp = node.SelectSingleNode("mails");
        if (inodeTemp != null)
            Read(inodeTemp, out data.mails);
        inodeTemp = node.SelectSingleNode("achievements");
        if (inodeTemp != null)
            Read(inodeTemp, out data.achievements);
        inodeTemp = node.SelectSingleNode("sendPickaxeFriends");
        if (inodeTemp != null)
            Read(inodeTemp, out data.sendPickaxeFriends);
        inodeTemp = node.SelectSingleNode("scientistCount");
        if (inodeTemp != null)
            Read(inodeTemp, out data.scientistCount);
        inodeTemp = node.SelectSingleNode("equipAdventurer");
        if (inodeTemp != null)
            Read(inodeTemp, out data.equipAdventurer);
        inodeTemp = node.SelectSingleNode("oreInventoryCount");
        if (inodeTemp != null)
            Read(inodeTemp, out data.oreInventoryCount);
        inodeTemp = node.SelectSingleNode("episodeHelps");
        if (inodeTemp != null)
            Read(inodeTemp, out data.episodeHelps);
        inodeTemp = node.SelectSingleNode("tutorial");
        if (inodeTemp != null)
            Read(inodeTemp, out data.tutorial);
        inodeTemp = node.SelectSingleNode("userStageGainCoin");
        if (inodeTemp != null)
            Read(inodeTemp, out data.userStageGainCoin);
        inodeTemp = node.SelectSingleNode("mainTutorial");
        if (inodeTemp != null)
            Read(inodeTemp, out data.mainTutorial);
    }

    // Achievement
    public static string ToString(stAchievement	 data)
    {
        // Four pairs in the doubled-bar layout:
        // "id=...||achieveCount=...||isRewardComplete=...||currProgressCount=...|".
        string strResult = string.Empty;
        strResult += "id=" + ToString(data.id);
        strResult += "|";
        strResult += "|";
        strResult += "achieveCount=" + ToString(data.achieveCount);
        strResult += "|";
        strResult += "|";
        strResult += "isRewardComplete=" + ToString(data.isRewardComplete);
        strResult += "|";
        strResult += "|";
        strResult += "currProgressCount=" + ToString(data.currProgressCount);
        strResult += "|";
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out stAchievement data)
    {
        // Reads id, achieveCount, isRewardComplete and currProgressCount. An absent element leaves
        // its field at the value from new stAchievement().
        data = new stAchievement();
        System.Xml.XmlNode inodeTemp = null;
        inodeTemp = node.SelectSingleNode("id");
        if (inodeTemp != null)
            Read(inodeTemp, out data.id);
        inodeTemp = node.SelectSingleNode("achieveCount");
        if (inodeTemp != null)
            Read(inodeTemp, out data.achieveCount);
        inodeTemp = node.SelectSingleNode("isRewardComplete");
        if (inodeTemp != null)
            Read(inodeTemp, out data.isRewardComplete);
        inodeTemp = node.SelectSingleNode("currProgressCount");
        if (inodeTemp != null)
            Read(inodeTemp, out data.currProgressCount);
    }

    // Adventurer
    public static string ToString(stAdventurer	 data)
    {
        // Eight pairs in the doubled-bar layout, from id to box. pos and box print through the
        // overloads for their declared types.
        string strResult = string.Empty;
        strResult += "id=" + ToString(data.id);
        strResult += "|";
        strResult += "|";
        strResult += "level=" + ToString(data.level);
        strResult += "|";
        strResult += "|";
        strResult += "exp=" + ToString(data.exp);
        strResult += "|";
        strResult += "|";
        strResult += "state=" + ToString(data.state);
        strResult += "|";
        strResult += "|";
        strResult += "exploreTime=" + ToString(data.exploreTime);
        strResult += "|";
        strResult += "|";
        strResult += "timerName=" + ToString(data.timerName);
        strResult += "|";
        strResult += "|";
        strResult += "pos=" + ToString(data.pos);
        strResult += "|";
        strResult += "|";
        strResult += "box=" + ToString(data.box);
        strResult += "|";
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out stAdventurer data)
    {
        // Eight lookups in field order. pos and box are each passed to the Read overload chosen by
        // their declared types.
        data = new stAdventurer();
        System.Xml.XmlNode inodeTemp = null;
        inodeTemp = node.SelectSingleNode("id");
        if (inodeTemp != null)
            Read(inodeTemp, out data.id);
        inodeTemp = node.SelectSingleNode("level");
        if (inodeTemp != null)
            Read(inodeTemp, out data.level);
        inodeTemp = node.SelectSingleNode("exp");
        if (inodeTemp != null)
            Read(inodeTemp, out data.exp);
        inodeTemp = node.SelectSingleNode("state");
        if (inodeTemp != null)
            Read(inodeTemp, out data.state);
        inodeTemp = node.SelectSingleNode("exploreTime");
        if (inodeTemp != null)
            Read(inodeTemp, out data.exploreTime);
        inodeTemp = node.SelectSingleNode("timerName");
        if (inodeTemp != null)
            Read(inodeTemp, out data.timerName);
        inodeTemp = node.SelectSingleNode("pos");
        if (inodeTemp != null)
            Read(inodeTemp, out data.pos);
        inodeTemp = node.SelectSingleNode("box");
        if (inodeTemp != null)
            Read(inodeTemp, out data.box);
    }

    // OreUpgrade
    public static string ToString(stOreUpgrade	 data)
    {
        // Four pairs in the doubled-bar layout: id, state, level, researchTime.
        string strResult = string.Empty;
        strResult += "id=" + ToString(data.id);
        strResult += "|";
        strResult += "|";
        strResult += "state=" + ToString(data.state);
        strResult += "|";
        strResult += "|";
        strResult += "level=" + ToString(data.level);
        strResult += "|";
        strResult += "|";
        strResult += "researchTime=" + ToString(data.researchTime);
        strResult += "|";
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out stOreUpgrade data)
    {
        // Reads id, state, level and researchTime. researchTime goes through the reader for its
        // declared type.
        data = new stOreUpgrade();
        System.Xml.XmlNode inodeTemp = null;
        inodeTemp = node.SelectSingleNode("id");
        if (inodeTemp != null)
            Read(inodeTemp, out data.id);
        inodeTemp = node.SelectSingleNode("state");
        if (inodeTemp != null)
            Read(inodeTemp, out data.state);
        inodeTemp = node.SelectSingleNode("level");
        if (inodeTemp != null)
            Read(inodeTemp, out data.level);
        inodeTemp = node.SelectSingleNode("researchTime");
        if (inodeTemp != null)
            Read(inodeTemp, out data.researchTime);
    }

    // UserStage
    public static string ToString(stUserStage	 data)
    {
        // Eight pairs in the doubled-bar layout, from id to stageData. stageData is appended
        // unescaped, like every other value.
        string strResult = string.Empty;
        strResult += "id=" + ToString(data.id);
        strResult += "|";
        strResult += "|";
        strResult += "publicFlag=" + ToString(data.publicFlag);
        strResult += "|";
        strResult += "|";
        strResult += "userId=" + ToString(data.userId);
        strResult += "|";
        strResult += "|";
        strResult += "nick=" + ToString(data.nick);
        strResult += "|";
        strResult += "|";
        strResult += "slot=" + ToString(data.slot);
        strResult += "|";
        strResult += "|";
        strResult += "likeCnt=" + ToString(data.likeCnt);
        strResult += "|";
        strResult += "|";
        strResult += "playCnt=" + ToString(data.playCnt);
        strResult += "|";
        strResult += "|";
        strResult += "stageData=" + ToString(data.stageData);
        strResult += "|";
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out stUserStage data)
    {
        // Eight lookups. A missing stageData element leaves the field at its default from new
        // stUserStage().
        data = new stUserStage();
        System.Xml.XmlNode inodeTemp = null;
        inodeTemp = node.SelectSingleNode("id");
        if (inodeTemp != null)
            Read(inodeTemp, out data.id);
        inodeTemp = node.SelectSingleNode("publicFlag");
        if (inodeTemp != null)
            Read(inodeTemp, out data.publicFlag);
        inodeTemp = node.SelectSingleNode("userId");
        if (inodeTemp != null)
            Read(inodeTemp, out data.userId);
        inodeTemp = node.SelectSingleNode("nick");
        if (inodeTemp != null)
            Read(inodeTemp, out data.nick);
        inodeTemp = node.SelectSingleNode("slot");
        if (inodeTemp != null)
            Read(inodeTemp, out data.slot);
        inodeTemp = node.SelectSingleNode("likeCnt");
        if (inodeTemp != null)
            Read(inodeTemp, out data.likeCnt);
        inodeTemp = node.SelectSingleNode("playCnt");
        if (inodeTemp != null)
            Read(inodeTemp, out data.playCnt);
        inodeTemp = node.SelectSingleNode("stageData");
        if (inodeTemp != null)
            Read(inodeTemp, out data.stageData);
    }

    // UserStagePlay
    public static string ToString(stUserStagePlay	 data)
    {
        // This layout opens with a bar before the first pair. For example, values printing as 5
        // and 9 give "|userId=5||stageId=9|".
        string strResult = string.Empty;
        strResult += "|";
        strResult += "userId=" + ToString(data.userId);
        strResult += "|";
        strResult += "|";
        strResult += "stageId=" + ToString(data.stageId);
        strResult += "|";
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out stUserStagePlay data)
    {
        // Only the userId and stageId children are read.
        data = new stUserStagePlay();
        System.Xml.XmlNode inodeTemp = null;
        inodeTemp = node.SelectSingleNode("userId");
        if (inodeTemp != null)
            Read(inodeTemp, out data.userId);
        inodeTemp = node.SelectSingleNode("stageId");
        if (inodeTemp != null)
            Read(inodeTemp, out data.stageId);
    }

    // UserStageLike
    public static string ToString(stUserStageLike	 data)
    {
        // Same layout as the stage-play record, leading bar included: "|userId=...||stageId=...|".
        string strResult = string.Empty;
        strResult += "|";
        strResult += "userId=" + ToString(data.userId);
        strResult += "|";
        strResult += "|";
        strResult += "stageId=" + ToString(data.stageId);
        strResult += "|";
        return strResult;
    }
    public static void Read(System.Xml.XmlNode node, out stUserStageLike data)
    {
        // Reads the userId and stageId children. Missing ones keep the defaults from new
        // stUserStageLike().
        data = new stUserStageLike();
        System.Xml.XmlNode inodeTemp = null;
        inodeTemp = node.SelectSingleNode("userId");
        if (inodeTemp != null)
            Read(inodeTemp, out data.userId);
        inodeTemp = node.SelectSingleNode("stageId");
        if (inodeTemp != null)
            Read(inodeTemp, out data.stageId);
    }



}

/// <summary>
/// Serializable marks the struct for runtime serialization of its public field. Being a struct, it
/// is copied whole on assignment and when passed by value.
/// </summary>
[System.Serializable]
public struct reqCheckStoreId
{
    public string storeId ;


    /// <summary>
    /// A null storeId gives "". A non-null one gives "storeId = abc\n" for "abc". Only null is
    /// checked, so an empty storeId still prints "storeId = \n".
    /// </summary>
    public override string ToString()
    {
        string strResult = string.Empty;
        if (storeId != null)
            strResult += "storeId = " + storeId + "\n";

        return strResult;
    }

}

/// <summary>
/// Response carrying a result code, an optional error text and a user id. Its default value has
/// result at the enum's zero value and both strings null.
/// </summary>
[System.Serializable]
public struct respCheckStoreId
{
    public eServerResult result;
    public string errorMsg ;
    public string userId ;


    /// <summary>
    /// result is always printed. An enum prints its member name, or the number when the value is
    /// not a defined member. The strings are printed only when non-null. For example, a null
    /// errorMsg with userId "u1" gives "result = &lt;name&gt;\nuserId = u1\n".
    /// </summary>
    public override string ToString()
    {
        string strResult = string.Empty;
        strResult += "result = " + result.ToString() + "\n";
        if (errorMsg != null)
            strResult += "errorMsg = " + errorMsg + "\n";
        if (userId != null)
            strResult += "userId = " + userId + "\n";

        return strResult;
    }

}

/// <summary>
/// Request with two string fields; a field left null is skipped by ToString.
/// </summary>
[System.Serializable]
public struct reqLinkFacebook
{
    public string userId ;
    public string facebookId ;


    /// <summary>
    /// Prints each non-null field on its own line, userId first. For example, only facebookId "f"
    /// set gives "facebookId = f\n".
    /// </summary>
    public override string ToString()
    {
        string strResult = string.Empty;
        if (userId != null)
            strResult += "userId = " + userId + "\n";
        if (facebookId != null)
            strResult += "facebookId = " + facebookId + "\n";

        return strResult;
    }

}

/// <summary>
/// Response carrying only a result code and an optional error text.
/// </summary>
[System.Serializable]
public struct respLinkFacebook
{
    public eServerResult result;
    public string errorMsg ;


    /// <summary>
    /// result always comes first. errorMsg is added only when not null, so a default struct prints
    /// just the result line.
    /// </summary>
    public override string ToString()
    {
        string strResult = string.Empty;
        strResult += "result = " + result.ToString() + "\n";
        if (errorMsg != null)
            strResult += "errorMsg = " + errorMsg + "\n";

        return strResult;
    }

}
