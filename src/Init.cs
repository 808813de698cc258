/*
 * Startup panel: it creates the UI manager singleton, shows HomeUI, then polls selectFlCus once a
 * second until the server reports "abnormal".
 */
using UnityEngine;
using X.Tools;
using X.UI;
using LitJson;
using UnityEngine.Networking;
using UnityEngine.UI;

/// <summary>
/// 加载面板初始化
/// </summary>
public class Init : UIBase
{
    private void Start()
    {
        // The singleton is created before any Instance call below.
        XSingleton<UIManager>.Create();
        //加载主页面
        XSingleton<UIManager>.Instance.GetUI<HomeUI>().Appear();
        InvokeRepeating("CheckPush", 0, 1);
    }
    void CheckPush()
    {
        C_UnityWebRequest.Instance.Get(ServerSetting.Address + "/threshold/selectFlCus", (UnityWebRequest webRequest) =>
        {
            if (webRequest.responseCode == 200)
            {
                JsonData root = JsonMapper.ToObject(webRequest.downloadHandler.text);
                if (root["task"].ToString() == "abnormal")
                {
                    // Once "abnormal" is seen, this polling stops for good; "normal" or a failed
                    // request leaves it running.
                    CancelInvoke("CheckPush");
                }
            }
        });
    }
}
