/*
 * Runs the monitoring page: building toggles choose the park, building A or building B, and a
 * floor list, shown only for A and B, picks the building overview or one floor. Start collects the
 * floor toggles from FloorNumberParent, wires all the listeners, then selects the first building
 * toggle. Both handlers share CurrentBuildingType, and it must be set before a floor handler
 * builds a title from it. Floor titles use NumberToChinese to write the floor index in Chinese
 * numerals.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
using X.Tools;
using X.UI;

public class MonitoringUI : UIBase
{
    //楼栋类型：园区、A楼、B楼
    enum BuildingType
    {
        Park,
        A,
        B
    }


    public Toggle[] BuildingTypeToggles;

    /// <summary>
    /// Set only by OnClickBuildingTypeToggle, and read by the floor listeners to prefix titles.
    /// </summary>
    BuildingType CurrentBuildingType;
    //标题
    public Text TitleText;
    //A楼、B楼楼层Toggle
    public Toggle FloorToggle;
    //楼层列表动画
    public DOTweenAnimation FloorAnimation;
    //楼层Toggle数组
    Toggle[] FloorNumberToggles;

    //楼层父物体
    public GameObject FloorNumberParent;

    void Start()
    {
        // GetComponentsInChildren returns toggles in hierarchy order and, by default, skips
        // inactive ones; element 0 must be the overview entry, because later indices are floor
        // numbers.
        FloorNumberToggles = FloorNumberParent.GetComponentsInChildren<Toggle>();
        for (int i = 0; i < BuildingTypeToggles.Length; ++i)
        {
            //添加楼栋类型切换事件
            Toggle toggle = BuildingTypeToggles[i];
            toggle.onValueChanged.AddListener((bool isOn) => { OnClickBuildingTypeToggle(isOn, toggle); });
        }
        FloorToggle.onValueChanged.AddListener((bool isOn) =>
        {
            //楼层展开开关事件
            if (isOn)
            {
                // Expands the floor list when the floor switch is turned on and collapses it when
                // it is turned off.
                FloorAnimation.DOPlayForward();
            }
            else
            {
                FloorAnimation.DOPlayBackwards();
            }
        });
        for (int i = 0; i < FloorNumberToggles.Length; ++i)
        {
            //添加楼层切换事件
            Toggle toggle = FloorNumberToggles[i];
            toggle.onValueChanged.AddListener((bool isOn) =>
            {
                if (isOn)
                {
                    //1.如果是第一个(即楼栋概况)，则直接显示，然后关闭各楼层界面
                    int index = Array.IndexOf(FloorNumberToggles, toggle);
                    if (index == 0)
                    {
                        //第一个直接是楼栋总概况
                        switch (CurrentBuildingType)
                        {
                            case BuildingType.Park:
                                TitleText.text = "园区总概况";
                                break;
                            case BuildingType.A:
                                TitleText.text = "A楼总概况";
                                break;
                            case BuildingType.B:
                                TitleText.text = "B楼总概况";
                                break;
                        }

                    }
                    else
                    {//其他就是楼层
                        string BuildingName = string.Empty;
                        switch (CurrentBuildingType)
                        {
                            case BuildingType.Park:
                                // Park keeps an empty building name, so a park floor title is only
                                // the numeral and "层".
                                break;
                            case BuildingType.A:
                                BuildingName = "A楼";
                                break;
                            case BuildingType.B:
                                BuildingName = "B楼";
                                break;
                        }
                        // For example, index 3 in building A gives "A楼三层".
                        TitleText.text = BuildingName + NumberToChinese(index) + "层";
                    }
                }
            });
        }
        //启动是选择园区开关
        OnClickBuildingTypeToggle(true, BuildingTypeToggles[0]);
    }

    /// <summary>
    /// 数字转换为中文
    /// </summary>
    /// <param name="number">要转换的数字</param>
    /// <returns></returns>
    public string NumberToChinese(int number)
    {
        // Works digit by digit: it names the leading digit, adds a unit from the digit count, then
        // recurses on the remaining digits. For 12 this gives "一" + "十" + "二" = "一十二"; for 10 the
        // rest is 0, so the result is "一十".
        string res = string.Empty;//结果
        string str = number.ToString();   //转换为字符串
        switch (str.Substring(0, 1))
        {
            case "1":
                res = "一";
                break;
            case "2":
                res = "二";
                break;
            case "3":
                res = "三";
                break;
            case "4":
                res = "四";
                break;
            case "5":
                res = "五";
                break;
            case "6":
                res = "六";
                break;
            case "7":
                res = "七";
                break;
            case "8":
                res = "八";
                break;
            case "9":
                res = "九";
                break;
            default:
                // Any leading character that is not 1 to 9, such as the digit 0, gives "零"; the
                // input 0 returns "零".
                res = "零";
                break;
        }
        if (str.Length > 1)
        {
            // Lengths 6 and 7 reuse "十" and "百", and lengths above 7 add no unit.
            switch (str.Length)
            {
                case 2:
                case 6:
                    res = res + "十";
                    break;
                case 3:
                case 7:
                    res = res + "百";
                    break;
                case 4:
                    res = res + "千";
                    break;
                case 5:
                    res = res + "万";
                    break;
                default:
                    res = res + "";
                    break;
            }
            // Parsing the rest drops leading zeros, so 105 gives "一百" + NumberToChinese(5) =
            // "一百五".
            int rest = int.Parse(str.Substring(1, str.Length - 1));
            if (rest != 0)
                res += NumberToChinese(rest);
        }
        return res;
    }

    void Update()
    {
    }

    /// <summary>
    /// 楼栋切换开关
    /// </summary>
    /// <param name="isOn"></param>
    /// <param name="toggle"></param>
    private void OnClickBuildingTypeToggle(bool isOn, Toggle toggle)
    {
        // Acts only on the switch-on event; the title is set here too, because the overview
        // toggle's listener runs only if it was not already on.
        if (isOn)
        {
            //检测点击的Toggle是哪个
            switch (toggle.name)
            {
                case "ParkBuildingToggle":
                    CurrentBuildingType = BuildingType.Park;
                    FloorToggle.gameObject.SetActive(false);
                    TitleText.text = "园区总概况";
                    break;
                case "ABuildingToggle":
                    CurrentBuildingType = BuildingType.A;
                    FloorToggle.gameObject.SetActive(true);
                    TitleText.text = "A楼总概况";
                    break;
                case "BBuildingToggle":
                    CurrentBuildingType = BuildingType.B;
                    FloorToggle.gameObject.SetActive(true);
                    TitleText.text = "B楼总概况";
                    break;
            }
            // Selecting the overview entry fires its listener only when it was off, and that
            // listener resets the title for the new building.
            FloorNumberToggles[0].isOn = true;
            // Collapses the floor list after each building change.
            FloorAnimation.DOPlayBackwards();
        }
    }

    /// <summary>
    /// 返回主页
    /// </summary>
    public void BackHome()
    {
        DisAppear();
        XSingleton<UIManager>.Instance.GetUI<HomeUI>().Appear();
    }


}
