/*
 * Runs the home screen: toggles switch between data panels and building info views, and repeating
 * timers poll the server's threshold endpoints to fill the warning title, a detail view and a list
 * view. Start wires the toggle and assign-button listeners, shows the panel for the first data
 * toggle, and starts GetWarningInfo every 0.1 s; that method calls GetWarningTitle when the server
 * reports "abnormal", or reports "normal" with a "completed" status. The open and close methods
 * swap HomePanel for the detail or list view and start or stop their own pollers. Each poller
 * parses the "deptstate" object and the "persions" array, and SwitchTaskStatusName turns status
 * codes into coloured labels.
 */
using DG.Tweening;
using LitJson;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using X.Tools;
using X.UI;

/// <summary>
/// 主页面
/// </summary>
public class HomeUI : UIBase
{
    //数据切换Toggle列表
    public Toggle[] DataToggles;
    //数据界面物体
    public GameObject[] DataTypePlans;

    /// <summary>
    /// Detail view that OpenWarningInfo shows in place of HomePanel and CloseWarningInfo hides
    /// again.
    /// </summary>
    public GameObject infoGameObject;

    /// <summary>
    /// Detail-view labels that GetInfoNetData fills from the deptstate keys dept, device, place,
    /// dates, reason and taskstatus.
    /// </summary>
    public Text deptText;
    public Text deviceText;
    public Text placeText;
    public Text dateText;
    public Text taskstatus;
    public Text reasonText;
    /// <summary>
    /// Shows the name of a person whose task is "busy", and is visible only while the status is not
    /// "untreated".
    /// </summary>
    public Text NameText;
    /// <summary>
    /// The assign controls are visible only while the status is "untreated"; clicking the button
    /// sends the dropdown's current caption.
    /// </summary>
    public Button designateButton;
    public Dropdown personnelDropdown;
    /// <summary>
    /// Dropdown options rebuilt from scratch on each persons response in GetInfoNetData.
    /// </summary>
    List<Dropdown.OptionData> persionsOptionData = new List<Dropdown.OptionData>();
    /// <summary>
    /// One record per entry of the "persions" array, taken from its id, personnel and task keys.
    /// </summary>
    struct PersionsInfo
    {
        public string Id;

        public string Name;

        public string State;
    }

    /// <summary>
    /// Filled in the same order as persionsOptionData, so dropdown option i and record i describe
    /// the same person.
    /// </summary>
    List<PersionsInfo> persionsInfos = new List<PersionsInfo>();

    /// <summary>
    /// Hidden while either the detail view or the list view is open.
    /// </summary>
    public GameObject HomePanel;

    /// <summary>
    /// Set by GetWarningTitle: the device, place and reason text joined, plus the coloured status
    /// label.
    /// </summary>
    public Text WarningTitleText;
    public Text WarningTitleTaskstatusText;

    /// <summary>
    /// Matched by GameObject name to WarningInfoObj entries 0, 1 and 2 in OnClickWarningToggle.
    /// </summary>
    public Toggle[] WarningInfoToggles;

    public GameObject[] WarningInfoObj;

    /// <summary>
    /// List view opened by OpenWarningList and refreshed by GetWarningListData.
    /// </summary>
    public GameObject WarningListGameObject;

    /// <summary>
    /// Rows of the list view; GetWarningListData writes the single deptstate object into every row.
    /// </summary>
    public WarningData[] WarningDataListDatas;
    private void Start()
    {
        //获取DataToggles中Toggle列表的Toggle对象，并添加点击切换事件
        for (int i = 0; i < DataToggles.Length; ++i)
        {
            // Copied into a local so each lambda captures its own toggle rather than the shared
            // loop variable.
            Toggle toggle = DataToggles[i];
            toggle.onValueChanged.AddListener((bool isOn) => { OnClickDataToggle(isOn, toggle); });
        }
        designateButton.onClick.AddListener(() =>
        {
            // The dropdown's visible caption goes into the task query parameter as it is, with no
            // escaping.
            var url = ServerSetting.Address + "/threshold/altPersions?task=" + personnelDropdown.captionText.text;

            C_UnityWebRequest.Instance.Get(url, (UnityWebRequest webRequest) =>
            {
                // On any other response code the button and dropdown stay visible, so the user can
                // try again.
                if (webRequest.responseCode == 200)
                {
                    JsonData root = JsonMapper.ToObject(webRequest.downloadHandler.text);
                    this.designateButton.gameObject.SetActive(false);
                    this.personnelDropdown.gameObject.SetActive(false);
                }
            });
        });


        // Same per-iteration capture as for the data toggles.
        for (int i = 0; i < WarningInfoToggles.Length; ++i)
        {
            Toggle toggle = WarningInfoToggles[i];
            toggle.onValueChanged.AddListener((bool isOn) => { OnClickWarningToggle(isOn, toggle); });
        }

        // Runs the handler directly, which hides every data panel, blackens every label and then
        // shows the panel matched by the first toggle's name, so the screen starts with a
        // selection.
        OnClickDataToggle(true, DataToggles[0]);

        // InvokeRepeating calls by name, immediately and then every 0.1 s; each call starts a new
        // request and does not wait for the previous one to finish.
        InvokeRepeating("GetWarningInfo", 0, 0.1f);
    }


    /// <summary>
    /// Only the switch-on event is acted on; when a toggle is switched off, nothing changes. All
    /// info objects are hidden first, and a name matching no case leaves them all hidden.
    /// </summary>
    private void OnClickWarningToggle(bool isOn, Toggle toggle)
    {
        if (isOn)
        {
            for (int i = 0; i < WarningInfoObj.Length; i++)
            {
                WarningInfoObj[i].gameObject.SetActive(false);
            }
            switch (toggle.name)
            {
                case "ParkBuildingToggle":
                    WarningInfoObj[0].SetActive(true);
                    break;
                case "ABuildingToggle":
                    WarningInfoObj[1].SetActive(true);
                    break;
                case "BBuildingToggle":
                    WarningInfoObj[2].SetActive(true);
                    break;

            }
        }
    }



    //数据类型切换
    private void OnClickDataToggle(bool isOn, Toggle toggle)
    {
        // Ignoring the switch-off event means the outgoing toggle does not undo the work done for
        // the incoming one.
        if (isOn)
        {
            // Both loops use DataToggles.Length, so DataTypePlans must be at least as long as
            // DataToggles.
            for (int i = 0; i < DataToggles.Length; i++)
            {
                DataTypePlans[i].SetActive(false);
            }
            for (int i = 0; i < DataToggles.Length; i++)
            {
                // Every label is reset to black so that only the selected toggle's label ends up
                // white, set after the switch.
                DataToggles[i].GetComponentInChildren<Text>().color = Color.black;
            }
            switch (toggle.name)
            {
                case "EquipmentToggle":
                    DataTypePlans[0].SetActive(true);
                    break;
                case "PropertyToggle":
                    DataTypePlans[1].SetActive(true);
                    break;
                case "SecurityToggle":
                    DataTypePlans[2].SetActive(true);
                    break;
            }
            toggle.GetComponentInChildren<Text>().color = Color.white;
        }
    }

    /// <summary>
    /// 点击切换面板
    /// </summary>
    /// <param name="UIName">需要切换的面板名称</param>
    public void OnClickManagementButton(string UIName)
    {
        // Hides this page before the page named UIName is looked up and shown.
        DisAppear();

        XSingleton<UIManager>.Instance.GetUI(UIName).Appear();
    }

    /// <summary>
    /// 打开数据告警
    /// </summary>
    public void OpenWarningInfo()
    {
        // Asks the server whether there is a warning; a "normal" reply leaves the screen
        // unchanged.
        C_UnityWebRequest.Instance.Get(ServerSetting.Address + "/threshold/selectFlCus", (UnityWebRequest webRequest) =>
        {
            if (webRequest.responseCode == 200)
            {
                JsonData root = JsonMapper.ToObject(webRequest.downloadHandler.text);
                // Any task value other than "normal" opens the detail view.
                if (root["task"].ToString() == "normal")
                {
                    return;
                }
                else
                {
                    this.HomePanel.SetActive(false);
                    infoGameObject.SetActive(true);
                    // Polling starts only once the panel opens, and a repeat already running is
                    // replaced, so opening twice keeps one; CloseWarningInfo stops it.
                    CancelInvoke("GetInfoNetData");
                    InvokeRepeating("GetInfoNetData", 0, 0.1f);
                }
            }
        });
    }

    /// <summary>
    /// 关闭数据告警
    /// </summary>
    public void CloseWarningInfo()
    {
        // Restores the home panel and stops the detail poller that OpenWarningInfo started.
        this.HomePanel.SetActive(true);
        infoGameObject.SetActive(false);
        CancelInvoke("GetInfoNetData");
    }

    /// <summary>
    /// 打开告警列表
    /// </summary>
    public void OpenWarningList()
    {
        HomePanel.SetActive(false);
        WarningListGameObject.SetActive(true);
        // Polls the list data every 0.1 s, starting at once; CloseWarningList cancels it.
        InvokeRepeating("GetWarningListData", 0, 0.1f);
    }

    /// <summary>
    /// 关闭告警列表
    /// </summary>
    public void CloseWarningList()
    {
        HomePanel.SetActive(true);
        WarningListGameObject.SetActive(false);
        CancelInvoke("GetWarningListData");
    }

    /// <summary>
    /// 获取告警列表数据
    /// </summary>
    void GetWarningListData()
    {
        // The status and persons requests are independent, so their callbacks can run in either
        // order.
        C_UnityWebRequest.Instance.Get(ServerSetting.Address + "/threshold/selectDeptstat", (UnityWebRequest webRequest) =>
        {
            if (webRequest.responseCode == 200)
            {
                JsonData root = JsonMapper.ToObject(webRequest.downloadHandler.text);
                JsonData deptstate = root["deptstate"];


                // There is one deptstate object, so every row shows the same dept, device, place,
                // date, reason and status.
                for (int i = 0; i < WarningDataListDatas.Length; ++i)
                {
                    WarningDataListDatas[i].deptText.text = deptstate["dept"].ToString();
                    WarningDataListDatas[i].deviceText.text = deptstate["device"].ToString();
                    WarningDataListDatas[i].placeText.text = deptstate["place"].ToString();
                    WarningDataListDatas[i].dateText.text = deptstate["dates"].ToString();
                    WarningDataListDatas[i].reasonText.text = deptstate["reason"].ToString();
                    // Recolours that row's status label and returns the Chinese label that
                    // replaces its text.
                    WarningDataListDatas[i].taskstatus.text = SwitchTaskStatusName(WarningDataListDatas[i].taskstatus, deptstate["taskstatus"].ToString());
                }
            }
        });

        C_UnityWebRequest.Instance.Get(ServerSetting.Address + "/threshold/selectPersions", (UnityWebRequest webRequest) =>
        {
            if (webRequest.responseCode == 200)
            {
                JsonData root = JsonMapper.ToObject(webRequest.downloadHandler.text);
                JsonData Persion = root["persions"];
                // Each "busy" person overwrites NameText in every row, so the last busy entry
                // wins; with no busy entry the names keep their previous text.
                for (int i = 0; i < Persion.Count; i++)
                {
                    if (Persion[i]["task"].ToString() == "busy")
                    {
                        for (int n = 0; n < WarningDataListDatas.Length; ++n)
                        {
                            WarningDataListDatas[n].NameText.text = Persion[i]["personnel"].ToString();
                        }
                    }
                }
            }
        });
    }

    /// <summary>
    /// 获取告警信息数据
    /// </summary>
    void GetInfoNetData()
    {

        // Fills the detail labels and switches between the assign controls and the name label
        // according to the status.
        C_UnityWebRequest.Instance.Get(ServerSetting.Address + "/threshold/selectDeptstat", (UnityWebRequest webRequest) =>
        {
            if (webRequest.responseCode == 200)
            {
                JsonData root = JsonMapper.ToObject(webRequest.downloadHandler.text);
                JsonData deptstate = root["deptstate"];
                deptText.text = deptstate["dept"].ToString();
                deviceText.text = deptstate["device"].ToString();
                placeText.text = deptstate["place"].ToString();
                dateText.text = deptstate["dates"].ToString();
                reasonText.text = deptstate["reason"].ToString();
                taskstatus.text = SwitchTaskStatusName(taskstatus, deptstate["taskstatus"].ToString());

                // "untreated" shows the assign controls and hides the name; every other status,
                // including an unknown one, does the reverse.
                if (deptstate["taskstatus"].ToString() == "untreated")
                {
                    designateButton.gameObject.SetActive(true);
                    personnelDropdown.gameObject.SetActive(true);
                    NameText.gameObject.SetActive(false);
                }
                else
                {
                    designateButton.gameObject.SetActive(false);
                    personnelDropdown.gameObject.SetActive(false);
                    NameText.gameObject.SetActive(true);
                }

            }
        });

        //获取可指派人员数据
        C_UnityWebRequest.Instance.Get(ServerSetting.Address + "/threshold/selectPersions", (UnityWebRequest webRequest) =>
        {
            if (webRequest.responseCode == 200)
            {
                JsonData root = JsonMapper.ToObject(webRequest.downloadHandler.text);
                JsonData Persion = root["persions"];
                // The dropdown and both lists are cleared before refilling, so repeated polls do
                // not add duplicate options.
                personnelDropdown.ClearOptions();
                persionsOptionData.Clear();
                persionsInfos.Clear();
                for (int i = 0; i < Persion.Count; i++)
                {
                    Dropdown.OptionData optionData = new Dropdown.OptionData(Persion[i]["personnel"].ToString());
                    persionsOptionData.Add(optionData);
                    PersionsInfo pInfo = new PersionsInfo();
                    pInfo.Id = Persion[i]["id"].ToString();
                    pInfo.Name = Persion[i]["personnel"].ToString();
                    pInfo.State = Persion[i]["task"].ToString();
                    persionsInfos.Add(pInfo);

                    // As in the list view, the last "busy" person in the array decides NameText.
                    if (Persion[i]["task"].ToString() == "busy")
                    {
                        NameText.text = Persion[i]["personnel"].ToString();
                    }
                }
                // Options are added in one batch after the loop, in array order.
                personnelDropdown.AddOptions(persionsOptionData);
            }
        });
    }

    /// <summary>
    /// 切换告警状态名称
    /// </summary>
    /// <param name="text">状态名称</param>
    /// <param name="name">状态英文</param>
    /// <returns></returns>
    public string SwitchTaskStatusName(Text text, string name)
    {

        // A status outside the four cases returns the empty string and leaves the label colour
        // unchanged.
        string inName = string.Empty;
        switch (name)
        {
            case "untreated":
                inName = "未处理";
                text.color = new Color(0.98039216f, 0.019607844f, 0.019607844f);

                break;
            case "assigned":
                inName = "已指派";
                text.color = new Color(0.9882353f, 0.4509804f, 0.2784314f);
                break;
            case "received":
                inName = "已接收";
                text.color = new Color(1f, 0.6627451f, 0.007843138f);
                break;
            case "completed":
                inName = "已完成";
                text.color = new Color(0.31764707f, 0.41960785f, 0.9372549f);
                break;
        }

        return inName;
    }

    /// <summary>
    /// 获取数据告警信息
    /// </summary>
    public void GetWarningInfo()
    {
        // Polled from Start. On "normal" it asks for the status and refreshes the title only when
        // that status is "completed"; on "abnormal" it refreshes the title at once.
        C_UnityWebRequest.Instance.Get(ServerSetting.Address + "/threshold/selectFlCus", (UnityWebRequest webRequest) =>
        {
            if (webRequest.responseCode == 200)
            {
                JsonData root = JsonMapper.ToObject(webRequest.downloadHandler.text);
                if (root["task"].ToString() == "normal")
                {
                    Debug.Log("无数据");
                    C_UnityWebRequest.Instance.Get(ServerSetting.Address + "/threshold/selectDeptstat", (UnityWebRequest webStatusRequest) =>
                    {
                        if (webStatusRequest.responseCode == 200)
                        {
                            JsonData rootStatus = JsonMapper.ToObject(webStatusRequest.downloadHandler.text);
                            JsonData deptstate = rootStatus["deptstate"];
                            if (deptstate["taskstatus"].ToString() == "completed")
                            {
                                GetWarningTitle();
                            }
                        }
                    });
                    // Returns after issuing the nested request, so the "abnormal" check below is
                    // skipped for this reply.
                    return;
                }
                // Any task value other than "normal" and "abnormal" changes nothing.
                if (root["task"].ToString() == "abnormal")
                {
                    GetWarningTitle();
                }
            }
        });

    }
    /// <summary>
    /// 获取数据告警标题
    /// </summary>
    public void GetWarningTitle()
    {
        C_UnityWebRequest.Instance.Get(ServerSetting.Address + "/threshold/selectDeptstat", (UnityWebRequest webRequest) =>
        {
            if (webRequest.responseCode == 200)
            {
                JsonData root = JsonMapper.ToObject(webRequest.downloadHandler.text);
                JsonData deptstate = root["deptstate"];
                // The three parts are joined with no separator, for example "Pump" + "Room 2" +
                // "Leak" gives "PumpRoom 2Leak".
                WarningTitleText.text = deptstate["device"].ToString() + deptstate["place"].ToString() + deptstate["reason"].ToString();
                WarningTitleTaskstatusText.text = SwitchTaskStatusName(WarningTitleTaskstatusText, deptstate["taskstatus"].ToString());
            }
        });
    }
}
