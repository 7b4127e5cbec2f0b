/*
 * Holds the static server settings and the device id sent with each request. DEVICE_ID is worked
 * out on every read. It first uses the id stored in the save, then Unity's deviceUniqueIdentifier.
 * Only when both are empty does it build a new id from language, platform, hex timestamps and a
 * random number, then store and save it so later reads take the first branch.
 */
using System;
using UnityEngine;

public class RequestConfig
{

    public static string HOST = "http://game-api.example:8060/";
    public static string GAME_ID = "1002";
    public static string CHANNEL_ID = "1001";

    public static string DEVICE_ID
    {
        get
        {
            // @id优先使用本地保存的
            string deviceId = GameManager.Instance.gameSaved.deviceId;
            // Together these checks mean "not null and not empty".
            if(deviceId != null && deviceId != string.Empty && deviceId.Length > 0)
            {
                Debug.Log("优先本地保存的:"+ deviceId);
                return deviceId;
            }
            // @id通过unity获取设备的唯一标识符
            deviceId = SystemInfo.deviceUniqueIdentifier;
            if (deviceId != null && deviceId != string.Empty && deviceId.Length > 0)
            {
                Debug.Log("获取设备唯一标识:"+ deviceId);
                // An id found this way is returned but not written to the save.
                return deviceId;
            }
            // @id自己生成一个，保存起来
            System.Random r = new System.Random();
            // The epoch is 08:00 UTC, so the count is 28800 seconds less than Unix time.
            System.DateTime startTime = new System.DateTime(1970, 1, 1, 8, 0, 0, System.DateTimeKind.Utc);//当地时区
            double timeStamp = (System.DateTime.UtcNow - startTime).TotalSeconds;//转换为10位秒级
            // For example, 1700000000 seconds becomes "6553F100". Both counts are taken as 64-bit
            // values, since Time.time * 1e6 passes int.MaxValue after about 2147 seconds of play.
            deviceId = Application.systemLanguage+ "-"+ Application.platform + "-"
            + string.Format("{0:X}", Convert.ToInt64(timeStamp)) + "-"
            + string.Format("{0:X}", Convert.ToInt64(Time.time * 1000000))+ "-"
            + string.Format("{0:X}", r.Next(1000000000));
            // Saving here means the next read returns this id from the first branch.
            GameManager.Instance.gameSaved.deviceId = deviceId;
            GameManager.Instance.Save();
            Debug.Log("本地没有保存，获取不到设备唯一表示，自己生成一个:"+ deviceId);
            return deviceId;
        }

    }
}
