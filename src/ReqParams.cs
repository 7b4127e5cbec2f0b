/*
 * Defines the request parameter models: JsonMapper.ToJson turns each subclass's public fields into
 * the JSON that Request turns into query or form fields. urlInterface names the endpoint path
 * added to the host, and Request does not send it as a parameter. deviceId, gameid and channelid
 * are read from RequestConfig each time one of these objects is built.
 */
using LitJson;

/** 参数模型 */
public class ReqParams2Json : IReqParams
{

    public ReqParams2Json()
    {
    }

    public string GetParamsJson()
    {
        // Serializes the runtime object, so the subclass fields are what get written.
        return JsonMapper.ToJson(this);
    }

}

public class LoginParams : ReqParams2Json
{
    public string uid;
    public string urlInterface = "login";
    /// <summary>
    /// Reading DEVICE_ID here can generate an id and save the game the first time a params object
    /// is built.
    /// </summary>
    public string deviceId = RequestConfig.DEVICE_ID;
    public string gameid = RequestConfig.GAME_ID;
    public string channelid = RequestConfig.CHANNEL_ID;

    /// <summary>
    /// uid defaults to null for a login that has no user id yet.
    /// </summary>
    public LoginParams(string uid = null)
    {
        this.uid = uid;
    }

}


/**
 * 场景4 获取初始化数据接口
 */
public class DailyParams : ReqParams2Json
{
    public string uid;
    public string urlInterface = "activity/query";
    public string deviceId = RequestConfig.DEVICE_ID;
    public string gameid = RequestConfig.GAME_ID;
    public string channelid = RequestConfig.CHANNEL_ID;

    public DailyParams(string uid)
    {
        this.uid = uid;
    }
}

/**
 *  场景4 获取每日箱子宝箱接口
 */
public class DailyGiftBoxParams : ReqParams2Json
{
    public string uid;
    /// <summary>
    /// Box index and piece count are kept as strings, so they are sent exactly as the caller
    /// formats them.
    /// </summary>
    public string boxIndex;
    public string pieceNum;
    public string urlInterface = "activity/sendGift";
    public string deviceId = RequestConfig.DEVICE_ID;
    public string gameid = RequestConfig.GAME_ID;
    public string channelid = RequestConfig.CHANNEL_ID;

    public DailyGiftBoxParams(string uid, string boxIndex, string pieceNum)
    {
        this.uid = uid;
        this.boxIndex = boxIndex;
        this.pieceNum = pieceNum;
    }
}


/**
 *  场景4 通知通关接口
 */
public class DailyFinishLevelParams : ReqParams2Json
{
    public string uid;
    public string levelId;
    public string urlInterface = "activity/saveLevel";
    public string deviceId = RequestConfig.DEVICE_ID;
    public string gameid = RequestConfig.GAME_ID;
    public string channelid = RequestConfig.CHANNEL_ID;

    public DailyFinishLevelParams(string uid, string levelId)
    {
        this.uid = uid;
        this.levelId = levelId;
    }

}
