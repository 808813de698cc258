/*
 * Runs the parking page: building and floor toggles work as on the monitoring page, and every
 * building or floor change calls RandomData. RandomData fills the parking counts and five ratio
 * dials with random values. Start wires the listeners and then selects the first building toggle,
 * which sets CurrentBuildingType before any floor title is built. FloorNumberToggles here is
 * assigned in the Inspector, so its order sets the floor numbers, with index 0 as the overview.
 */
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using System;
using UnityEngine;
using UnityEngine.UI;
using X.Tools;
using X.UI;

public class ParkUI : UIBase
{
    //楼栋类型：园区、A楼、B楼
    enum BuildingType
    {
        Park,
        A,
        B
    }
    //楼栋切换Toggle
    public Toggle[] BuildingTypeToggles;
    //A楼、B楼楼层Toggle
    public Toggle FloorToggle;
    //标题
    public Text TitleText;
    //楼层Toggle数组
    public Toggle[] FloorNumberToggles;
    //楼层列表动画
    public DOTweenAnimation FloorAnimation;
    //总停车位
    public Text TotalParking;
    //已使用停车
    public Text UserParking;
    //闲置停车
    public Text IdleParking;

    //普通车辆旋转图片
    public Image UserRoatImage;
    //普通车位占比
    public Text UserRoatText;
    //VIP车辆旋转图片
    public Image VIPRoatImage;
    //VIP车位占比
    public Text VIPRoatText;
    //有固定车位
    public Image FixRoatImage;
    //有固定车位占比
    public Text FixRoatText;
    //临时车辆图片
    public Image TempRoatImage;
    //临时车辆占比
    public Text TempRoatText;
    //其他占比图片
    public Image OtherRoatImage;
    //其他停车占比
    public Text OtherRoatText;


    //当前楼栋类型
    BuildingType CurrentBuildingType;


    void Start()
    {
        //添加楼栋切换开关事件
        for (int i = 0; i < BuildingTypeToggles.Length; ++i)
        {
            Toggle toggle = BuildingTypeToggles[i];
            toggle.onValueChanged.AddListener((bool isOn) => { OnClickBuildingTypeToggle(isOn, toggle); });
        }
        //添加楼层切换开关事件
        FloorToggle.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
            {
                FloorAnimation.DOPlayForward();
            }
            else
            {
                FloorAnimation.DOPlayBackwards();
            }
        });
        //添加不同楼层的切换按钮
        for (int i = 0; i < FloorNumberToggles.Length; ++i)
        {
            Toggle toggle = FloorNumberToggles[i];
            toggle.onValueChanged.AddListener((bool isOn) =>
            {
                if (isOn)
                {
                    //判断点击的是第几个楼层
                    int index = Array.IndexOf(FloorNumberToggles, toggle);
                    if (index == 0)
                    {
                        //如果是第一个楼层，说明是整体，根据不同楼栋进行判断整体的名称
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
                    {
                        //否则就是楼层切换标题
                        //根据不同楼栋进行判断要显示名称的标题
                        string BuildingName = string.Empty;
                        switch (CurrentBuildingType)
                        {
                            case BuildingType.Park:
                                break;
                            case BuildingType.A:
                                BuildingName = "A楼";
                                break;
                            case BuildingType.B:
                                BuildingName = "B楼";
                                break;
                        }
                        // Floors are written as "B" plus the index, for example index 2 in
                        // building B gives "B楼B2层"; for the park the prefix is empty.
                        TitleText.text = BuildingName + "B" + index + "层";
                    }
                    // Runs on every floor selection, including the overview, so each switch shows
                    // new figures.
                    RandomData();
                }
            });
        }

        //默认选中园区
        OnClickBuildingTypeToggle(true, BuildingTypeToggles[0]);
    }


    #region 事件处理
    /// <summary>
    /// 楼栋切换开关事件
    /// </summary>
    /// <param name="isOn"></param>
    /// <param name="toggle"></param>
    private void OnClickBuildingTypeToggle(bool isOn, Toggle toggle)
    {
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
            // When toggle 0 was not already on, its listener also runs RandomData before the call
            // below.
            FloorNumberToggles[0].isOn = true;
            RandomData();
            // Collapses the floor list after each building change.
            FloorAnimation.DOPlayBackwards();
        }
    }

    /// <summary>
    /// 随机数据
    /// </summary>
    private void RandomData()
    {
        //随机总停车位
        TotalParking.text = UnityEngine.Random.Range(5000, 8000).ToString();
        //随机已使用停车
        UserParking.text = UnityEngine.Random.Range(5000, 8000).ToString();
        //随机闲置停车
        IdleParking.text = UnityEngine.Random.Range(5000, 8000).ToString();

        //随机车位统计数据
        float UserRand = UnityEngine.Random.Range(0f, 1f);
        // The fill animates to the new value over 0.5 s, while the percentage text changes at
        // once.
        UserRoatImage.DOFillAmount(UserRand, 0.5f);
        // Convert.ToInt32 rounds halves to the nearest even number, so 0.625 × 100 = 62.5 shows as
        // "62%"; the float overload of Random.Range includes 1, so the text can reach "100%".
        UserRoatText.text = Convert.ToInt32(UserRand * 100) + "%";

        float VIPRand = UnityEngine.Random.Range(0f, 1f);
        VIPRoatImage.DOFillAmount(VIPRand, 0.5f);
        VIPRoatText.text = Convert.ToInt32(VIPRand * 100) + "%";

        float FixRand = UnityEngine.Random.Range(0f, 1f);
        FixRoatImage.DOFillAmount(FixRand, 0.5f);
        FixRoatText.text = Convert.ToInt32(FixRand * 100) + "%";

        float TempRand = UnityEngine.Random.Range(0f, 1f);
        TempRoatImage.DOFillAmount(TempRand, 0.5f);
        TempRoatText.text = Convert.ToInt32(TempRand * 100) + "%";

        float OtherRand = UnityEngine.Random.Range(0f, 1f);
        OtherRoatImage.DOFillAmount(OtherRand, 0.5f);
        OtherRoatText.text = Convert.ToInt32(OtherRand * 100) + "%";
    }

    /// <summary>
    /// 返回主页
    /// </summary>
    public void BackHome()
    {
        // Hides this page and shows the HomeUI page from the UI manager.
        DisAppear();
        XSingleton<UIManager>.Instance.GetUI<HomeUI>().Appear();
    }
    #endregion
}
