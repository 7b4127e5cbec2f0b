/*
 * Sends HTTP GET or POST requests built from IReqParams and returns RSG promises that resolve with
 * the parsed JSON. The static Get and Post create one hidden GameObject on first use, kept across
 * scene loads, whose Request component runs the coroutines. Both build the URL as host, or
 * tempHost, plus urlInterface plus "?". GET appends key=value pairs, while POST puts them in a
 * WWWForm. SendRequest waits for the WWW to finish, then rejects on a transport error, a state
 * other than "ok" or any exception while reading the reply; otherwise it resolves.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using RSG;
using UnityEngine;

public class Request : MonoBehaviour
{

    private static Request instance
    {
        get
        {
            if (single == null)
            {
                GameObject instanceObj = new GameObject("_HTTP_Request_");
                DontDestroyOnLoad(instanceObj);
                single = instanceObj.AddComponent<Request>();
            }
            return single;
        }
    }
    private static Request single = null;

    /**
     * 【get】请求
     */
    public static IPromise<JsonData> Get(IReqParams reqParams, string tempHost = null)
    {
        return instance.InitGet(reqParams, tempHost);
    }

    public IPromise<JsonData> InitGet(IReqParams reqParams, string tempHost)
    {
        JsonData reqParamsData = JsonMapper.ToObject(reqParams.GetParamsJson());

        // A non-null tempHost replaces the configured host for this call only.
        string url = tempHost == null ? RequestConfig.HOST : tempHost;
        string urlParams = string.Empty;
        foreach (string key in reqParamsData.Keys)
        {
            if (key == "urlInterface")
            {
                url = url + reqParamsData[key] + "?";
            }
            else if (reqParamsData[key] != null)
            {
                // Keys whose JSON value is null are left out of the query.
                urlParams = urlParams + key + "=" + reqParamsData[key].ToString() + "&";
            }
        }
        // Drops the trailing "&"; for example "uid=u1&gameid=1002&" becomes "uid=u1&gameid=1002".
        url = url + urlParams.Substring(0, urlParams.Length - 1);

        return new Promise<JsonData>((resolve, reject) =>
        {
            // The coroutine starts when the promise is built, so the request is already under way
            // when Get returns.
            StartCoroutine(SendRequest(url, null, resolve, reject));
        });
    }

    /**
     * 【post】请求
     */
    public static IPromise<JsonData> Post(IReqParams reqParams, string tempHost = null)
    {
        return instance.InitPost(reqParams, tempHost);
    }

    public IPromise<JsonData> InitPost(IReqParams reqParams, string tempHost)
    {
        JsonData reqParamsData = JsonMapper.ToObject(reqParams.GetParamsJson());

        string url = tempHost == null ? RequestConfig.HOST : tempHost;

        WWWForm postParams = new WWWForm();
        foreach (string key in reqParamsData.Keys)
        {
            if (key == "urlInterface")
            {
                // The POST URL keeps its trailing "?" with an empty query, since the fields go in
                // the form body.
                url = url + reqParamsData[key] + "?";
            }
            else if (reqParamsData[key] != null)
            {
                postParams.AddField(key, reqParamsData[key].ToString());
            }
        }

        return new Promise<JsonData>((resolve, reject) =>
        {
            StartCoroutine(SendRequest(url, postParams, resolve, reject));
        });
    }
    private IEnumerator SendRequest(string url, WWWForm postParams, Action<JsonData> resolve, Action<Exception> reject)
    {

        WWW response;
        if (postParams == null)
        {
            response = new WWW(url);
        }
        else
        {
            response = new WWW(url, postParams);
        }

        // Suspends the coroutine until the download finishes or fails.
        yield return response;
        DebugManager.DebugLog(ClassName.Request, "请求URL：" + url, DebugType.Log);
        try
        {
            if (!string.IsNullOrEmpty(response.error))
            {
                reject(new ApplicationException(string.Format("网络数据异常 {0}", url)));
            }
            else
            {
                JsonData data = JsonMapper.ToObject(response.text);
                // The body must be a JSON object whose "state" is a string; if that field is
                // missing or not a string, the cast throws and the catch below rejects.
                if (((string)data["state"]) == "ok")
                {
                    DebugManager.DebugLog(ClassName.Request, "response success => " + data.ToJson(), DebugType.Log);
                    resolve(data);
                }
                else
                {
                    DebugManager.DebugLog(ClassName.Request, "response error => " + response.text, DebugType.Error);
                    reject(new ApplicationException(response.text));
                }
            }
        }
        catch
        {
            // Any exception while parsing or checking the reply becomes a rejection with the
            // generic network message and the URL.
            reject(new ApplicationException(string.Format("网络异常 {0}", url)));
            yield break;
        }

    }

}
