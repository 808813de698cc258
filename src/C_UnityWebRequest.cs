/*
 * Wraps UnityWebRequest in a lazily created singleton component whose public methods each start a
 * coroutine and report the outcome through a callback. Each coroutine builds one request, waits on
 * SendWebRequest, then hands the caller either the request itself (Get, DownloadFile, both Post
 * overloads) or a result taken from it (texture, asset bundle, audio clip, success flag). Because
 * the coroutine yields on the send before calling back, the callback runs in a later frame and not
 * inside the call that started it. Texture and asset bundle callbacks receive null when the
 * request hit a network or HTTP error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// 网络访问(文件上传下载,Get,Post,图片,音频等方法) 2023年8月24日
/// </summary>
public class C_UnityWebRequest : MonoBehaviour
{
    /// <summary>
    /// The first access creates a GameObject named C_UnityWebRequest and attaches this component;
    /// later accesses reuse the stored reference, so every request shares one coroutine host.
    /// </summary>
    public static C_UnityWebRequest Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject g = new GameObject("C_UnityWebRequest");
                instance = g.AddComponent<C_UnityWebRequest>();
            }
            return instance;
        }
    }
    private static C_UnityWebRequest instance;
    /// <summary>
    /// 获取GET方式 字符串数据
    /// </summary>
    public void Get(string url, Action<UnityWebRequest> actionResult)
    {
        StartCoroutine(_Get(url, actionResult));
    }
    /// <summary>
    /// 下载文件
    /// </summary>
    public void DownloadFile(string url, string downloadFilePathAndName, Action<UnityWebRequest> actionResult)
    {
        StartCoroutine(_DownloadFile(url, downloadFilePathAndName, actionResult));
    }
    /// <summary>
    /// 获取图片
    /// </summary>
    public void GetTexture(string url, Action<Texture2D> actionResult)
    {
        StartCoroutine(_GetTexture(url, actionResult));
    }

    ///<summary>
    ///加载AssetBundle
    ///</summary>
    public void GetAssetBundle(string url, Action<AssetBundle> actionResult)
    {
        StartCoroutine(_GetAssetBundle(url, actionResult));
    }

    /// <summary>
    /// 获取音频
    /// </summary>
    public void GetAudioClip(string url, Action<AudioClip> actionResult, AudioType audioType = AudioType.WAV)
    {
        StartCoroutine(_GetAudioClip(url, actionResult, audioType));
    }

    /// <summary>
    /// 通过WWW POST 请求
    /// </summary>
    /// serverURL 请求的网址
    /// lstformData 需要传递的数据
    public void Post(string serverURL, List<IMultipartFormSection> lstformData, Action<UnityWebRequest> actionResult)
    {

        StartCoroutine(_Post(serverURL, lstformData, actionResult));
    }

    /// <summary>
    /// 通过WWW POST 请求
    /// </summary>
    public void Post(string serverURL, string jsonData, Action<UnityWebRequest> actionResult)
    {

        StartCoroutine(_Post(serverURL, jsonData, actionResult));
    }

    /// <summary>
    /// 通过WWW POST 请求（继续遍历）
    /// </summary>
    public IEnumerator IPost(string serverURL, string jsonData, Action<UnityWebRequest> actionResult)
    {
        // Yielding the nested coroutine lets a calling coroutine wait until the response has
        // arrived and actionResult has already run, whereas Post returns at once.
        yield return StartCoroutine(_Post(serverURL, jsonData, actionResult));
    }
    /// <summary>
    /// 用Put方式上传数据
    /// </summary> <param name="url"></param> <param name="contentBytes">内容</param>
    /// <param name="actionResult"></param>
    public void UploadByPut(string url, byte[] contentBytes, Action<bool> actionResult)
    {
        // This wrapper passes no content type, so the upload always falls back to
        // application/octet-stream.
        StartCoroutine(_UploadByPut(url, contentBytes, actionResult));
    }

    #region Get GetTexture
    /// <summary>
    /// 获取GET方式 字符串数据
    /// </summary>
    private IEnumerator _Get(string url, Action<UnityWebRequest> actionResult)
    {
        // The using block disposes the request as soon as the callback returns, so the callback
        // must read status, text or headers before returning.
        using (UnityWebRequest uwr = UnityWebRequest.Get(url))
        {
            yield return uwr.SendWebRequest();
            if (actionResult != null)
                actionResult(uwr);
        }
    }

    /// <summary>
    /// 获取GET方式 字符串数据 可以下载文件
    /// </summary>
    private IEnumerator _DownloadFile(string url, string downloadFilePathAndName, Action<UnityWebRequest> actionResult)
    {
        UnityWebRequest uwr = new UnityWebRequest(url, "GET");
        // The file handler writes the body to downloadFilePathAndName instead of keeping it in
        // memory; the callback gets the request to check whether the download succeeded.
        uwr.downloadHandler = new DownloadHandlerFile(downloadFilePathAndName);
        yield return uwr.SendWebRequest();
        if (actionResult != null)
            actionResult.Invoke(uwr);
    }

    private IEnumerator _GetTexture(string url, Action<Texture2D> actionResult)
    {
        UnityWebRequest uwr = new UnityWebRequest(url);
        // Passing true makes the downloaded texture readable, so its pixels stay accessible from
        // scripts.
        DownloadHandlerTexture downloadTexture = new DownloadHandlerTexture(true);
        uwr.downloadHandler = downloadTexture;
        yield return uwr.SendWebRequest();
        Texture2D t = null;
        // On a network or HTTP error t stays null, so callers must handle a null texture; the
        // request is disposed only after the callback has run.
        if (!(uwr.isNetworkError || uwr.isHttpError))
        {
            t = downloadTexture.texture;
        }
        if (actionResult != null)
            actionResult(t);
        uwr.Dispose();
    }

    ///<summary>
    ///获取AssetBundle资源包
    ///</summary>
    ///<param name="url">资源包URL路径</param>
    ///<param name="actionResult">回调</param>
    private IEnumerator _GetAssetBundle(string url, Action<AssetBundle> actionResult)
    {
        UnityWebRequest www = new UnityWebRequest(url);
        // A CRC of 0 tells Unity not to enforce a CRC check on the downloaded bundle.
        DownloadHandlerAssetBundle handler = new DownloadHandlerAssetBundle(www.url, 0);
        www.downloadHandler = handler;
        yield return www.SendWebRequest();
        AssetBundle bundle = null;
        // A failed download passes null to the callback instead of a bundle.
        if (!(www.isNetworkError || www.isHttpError))
        {
            bundle = handler.assetBundle;
        }
        if (actionResult != null)
            actionResult(bundle);
        www.Dispose();
    }
    #endregion

    #region 获取音频
    /// <summary>
    /// 加载音频： x.mp3, x.CCFX, x.OGGVORBIS, x.WAV, x.AIFF, x.xm, x.mod, x.it, x.S3M
    /// </summary>
    private IEnumerator _GetAudioClip(string url, Action<AudioClip> actionResult, AudioType audioType = AudioType.WAV)
    {
        using (UnityWebRequest uwr = UnityWebRequestMultimedia.GetAudioClip(url, audioType))
        {
            yield return uwr.SendWebRequest();
            // Unlike the texture and bundle loaders, a network or HTTP error skips the callback
            // entirely, so the caller receives nothing; the using block disposes the request after
            // GetContent has taken the clip.
            if (!(uwr.isNetworkError || uwr.isHttpError))
            {
                if (actionResult != null)
                    actionResult(DownloadHandlerAudioClip.GetContent(uwr));
            }
        }
    }
    #endregion

    #region 通过 Post 传值到服务器 [_Post]
    /// <summary>
    /// 通过Post 传值到服务器
    /// </summary>
    private IEnumerator _Post(string serverURL, List<IMultipartFormSection> lstformData, Action<UnityWebRequest> actionResult)
    {
        // UnityWebRequest.Post encodes the sections as multipart form data; the callback receives
        // the request to read the response.
        UnityWebRequest uwr = UnityWebRequest.Post(serverURL, lstformData);
        yield return uwr.SendWebRequest();
        if (actionResult != null)
            actionResult.Invoke(uwr);
    }

    ///<summary>
    /// 通过Post 传值到服务器
    /// </summary>
    private IEnumerator _Post(string serverURL, string jsonData, Action<UnityWebRequest> actionResult)
    {
        UnityWebRequest uwr = UnityWebRequest.Post(serverURL, jsonData);
        // Post with a string form-encodes the body, so the upload handler is replaced with the raw
        // UTF-8 bytes of jsonData and the content type is set to JSON; the buffer handler keeps
        // the response readable through downloadHandler.text.
        byte[] bodyRaw = new System.Text.UTF8Encoding().GetBytes(jsonData);
        uwr.uploadHandler = new UploadHandlerRaw(bodyRaw);
        uwr.downloadHandler = new DownloadHandlerBuffer();
        uwr.SetRequestHeader("Content-Type", "application/json");

        // With chunked transfer off, the body is sent in one piece with a Content-Length header.
        uwr.chunkedTransfer = false;

        yield return uwr.SendWebRequest();

        if (actionResult != null)
            actionResult.Invoke(uwr);
        yield break;
    }
    #endregion

    #region 用Put方式上传数据 [_UploadByPut]
    /// <summary>
    /// 用Put方式上传数据
    /// </summary><param name="url"></param> <param name="contentBytes">上传内容</param>
    /// <param name="actionResult"></param>
    private IEnumerator _UploadByPut(string url, byte[] contentBytes, Action<bool> actionResult, string contentType = "application/octet-stream")
    {
        UnityWebRequest uwr = new UnityWebRequest(url, "PUT");
        UploadHandler uploader = new UploadHandlerRaw(contentBytes);
        uploader.contentType = contentType;//设置数据类型
        uwr.uploadHandler = uploader;
        yield return uwr.SendWebRequest();
        // Any network or HTTP error yields false; everything else, including an empty response
        // body, counts as success.
        bool res = true;
        if (uwr.isNetworkError || uwr.isHttpError)
            res = false;
        if (actionResult != null)
            actionResult(res);
        uwr.Dispose();
    }
    #endregion
}
