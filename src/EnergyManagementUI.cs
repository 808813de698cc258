/*
 * Drives an energy dashboard that shows random data for electricity or water across building A,
 * building B and the park. Start fills twelve-month arrays and six-point enterprise/industry
 * arrays, wires the toggles and draws both graphs; after that each toggle change updates the
 * shared fields CurrentEnergyType, CurrentBuilding and CurrentDataType and redraws from them.
 * ChangeMonthLineGraphData sets labels, fixed totals and the monthly line, while
 * UpdataAreaLineGraphData picks one of twelve six-point arrays for the area line. Data is
 * generated once per Start, so switching back and forth shows the same values.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using X.UI;
using X.Tools;

public class EnergyManagementUI : UIBase
{

    public WMG_Axis_Graph _Graph;
    public Toggle[] EnergyTypeToggles;
    public Toggle[] BuildingDataToggles;
    public Text TotalTitleText;
    public Text UnitText;
    public Text MonthTendencyText;
    public Text AverageEnergyText;
    public Text GrossText;
    public Text GrossUnitText;

    /// <summary>
    /// Monthly series with one value per month, filled once in Start and fed to MonthGraph.
    /// </summary>
    float[] MonthElectricityA = new float[12];
    float[] MonthElectricityB = new float[12];
    float[] MonthElectricityPark = new float[12];
    float[] MonthWaterA = new float[12];
    float[] MonthWaterB = new float[12];
    float[] MonthWaterPark = new float[12];
    enum EnergyType
    {
        Electricity,
        Water,
    }
    enum BuildingType
    {
        ABuilding,
        BBuilding,
        ParkBuilding,

    }

    enum EnterpriseOrIndustry
    {
        Enterprise,
        Industry
    }
    /// <summary>
    /// The unset fields default to the first enum value, so together with the park this gives
    /// electricity, park and enterprise data for the first drawing.
    /// </summary>
    EnergyType CurrentEnergyType;
    BuildingType CurrentBuilding= BuildingType.ParkBuilding;
    EnterpriseOrIndustry CurrentDataType;

    public Text TotalDataText;
    public Text PublictotalDataText;
    public Text PrivatetotalDataText;
    public WMG_Axis_Graph MonthGraph;
    public Toggle EIToggle;
    public Image EnterpriseImage;
    public Image IndustryImage;
    public WMG_Axis_Graph AreaLineGraph;
    public Toggle GrossToggle;
    public Image EnergyLogoImage;
    public Sprite ElectricityLogo;
    public Sprite WaterLogo;
    /// <summary>
    /// Six-point series for the area graph, one for each combination of energy type, building and
    /// enterprise/industry; each must hold at least as many values as the area series has points.
    /// </summary>
    float[] Enterprise_Electricity_A = new float[6];
    float[] Enterprise_Electricity_B = new float[6];
    float[] Enterprise_Electricity_Park = new float[6];
    float[] Industry_Electricity_A = new float[6];
    float[] Industry_Electricity_B = new float[6];
    float[] Industry_Electricity_Park = new float[6];
    float[] Enterprise_Water_A = new float[6];
    float[] Enterprise_Water_B = new float[6];
    float[] Enterprise_Water_Park = new float[6];
    float[] Industry_Water_A = new float[6];
    float[] Industry_Water_B = new float[6];
    float[] Industry_Water_Park = new float[6];


    void Start()
    {
        _Graph.Init();
        // The graph is initialised now but turned horizontal only 0.2 seconds later through
        // Invoke, which finds ChangeHorizontal by its name string, so renaming that method breaks
        // the switch.
        Invoke("ChangeHorizontal", 0.2f);

        for (int i = 0; i < 12; i++)
        {
            // Random.Range with int arguments excludes the upper bound, so each value is a whole
            // number from 1000 to 2499.
            MonthElectricityA[i] = UnityEngine.Random.Range(1000, 2500);
            MonthElectricityB[i] = UnityEngine.Random.Range(1000, 2500);
            MonthElectricityPark[i] = UnityEngine.Random.Range(1000, 2500);
            MonthWaterA[i] = UnityEngine.Random.Range(1000, 2500);
            MonthWaterB[i] = UnityEngine.Random.Range(1000, 2500);
            MonthWaterPark[i] = UnityEngine.Random.Range(1000, 2500);
        }

        for (int i = 0; i < EnergyTypeToggles.Length; i++)
        {
            // Copying the element into a local inside the loop gives each listener its own toggle;
            // the toggle's GameObject name, not its index, decides the energy type, and an unknown
            // name keeps the current one.
            var toggle = EnergyTypeToggles[i];
            toggle.onValueChanged.AddListener((bool isOn) =>
            {
                if (isOn)
                {

                    switch (toggle.name)
                    {
                        case "ElectricityToggle":
                            CurrentEnergyType = EnergyType.Electricity;
                            break;
                        case "WaterToggle":
                            CurrentEnergyType = EnergyType.Water;
                            break;
                    }
                    // Both graphs are redrawn only when a toggle turns on, so the off event of the
                    // previously selected toggle does nothing.
                    ChangeMonthLineGraphData(CurrentEnergyType, CurrentBuilding);
                    UpdataAreaLineGraphData();
                }

            });
        }

        for (int i = 0; i < BuildingDataToggles.Length; i++)
        {
            var toggle = BuildingDataToggles[i];
            toggle.onValueChanged.AddListener((bool isOn) =>
            {
                if (isOn)
                {

                    switch (toggle.name)
                    {
                        case "ABuildingToggle":
                            CurrentBuilding = BuildingType.ABuilding;
                            break;
                        case "BBuildingToggle":
                            CurrentBuilding = BuildingType.BBuilding;
                            break;
                        case "ParkBuildingToggle":
                            CurrentBuilding = BuildingType.ParkBuilding;
                            break;
                    }
                }

                
                // This redraw sits outside the isOn check, so it also runs when a building toggle
                // turns off; CurrentBuilding then still holds the old building, and the next
                // toggle turning on redraws with the new one.
                ChangeMonthLineGraphData(CurrentEnergyType, CurrentBuilding);
                UpdataAreaLineGraphData(); 
            });
        }

        for (int i = 0; i < 6; i++)
        {
            Enterprise_Electricity_A[i] = UnityEngine.Random.Range(1000, 2500);
            Enterprise_Electricity_B[i] = UnityEngine.Random.Range(1000, 2500);
            Enterprise_Electricity_Park[i] = UnityEngine.Random.Range(1000, 2500);
            Industry_Electricity_A[i] = UnityEngine.Random.Range(1000, 2500);
            Industry_Electricity_B[i] = UnityEngine.Random.Range(1000, 2500);
            Industry_Electricity_Park[i] = UnityEngine.Random.Range(1000, 2500);

            Enterprise_Water_A[i] = UnityEngine.Random.Range(1000, 2500);
            Enterprise_Water_B[i] = UnityEngine.Random.Range(1000, 2500);
            Enterprise_Water_Park[i] = UnityEngine.Random.Range(1000, 2500);
            Industry_Water_A[i] = UnityEngine.Random.Range(1000, 2500);
            Industry_Water_B[i] = UnityEngine.Random.Range(1000, 2500);
            Industry_Water_Park[i] = UnityEngine.Random.Range(1000, 2500);
        }

        // The month graph is drawn with the default selection before any toggle fires; the area
        // graph is drawn only after AreaLineGraph.Init below.
        ChangeMonthLineGraphData(CurrentEnergyType, CurrentBuilding);


        EIToggle.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
            {
                // Both images share one RGB colour and only alpha differs, full for the selected
                // side and about 0.34 for the other.
                EnterpriseImage.color = new Color(0.01176471F, 0.2431373F, 0.8705882F, 1);
                IndustryImage.color = new Color(0.01176471f, 0.2431373f, 0.8705882f, 0.34117648f);
                CurrentDataType = EnterpriseOrIndustry.Enterprise;
                
            }
            else
            {
                EnterpriseImage.color = new Color(0.01176471f, 0.2431373f, 0.8705882f, 0.34117648f);
                IndustryImage.color = new Color(0.01176471F, 0.2431373F, 0.8705882F, 1);
                // Turning this toggle off selects industry, so one toggle holds both choices.
                CurrentDataType = EnterpriseOrIndustry.Industry;

            }
            UpdataAreaLineGraphData();
        });


        GrossToggle.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn)
            {
                // The toggle's DOTweenAnimation plays forward when it turns on and backwards when
                // it turns off, so one tween serves both states.
                GrossToggle.GetComponent<DOTweenAnimation>().DOPlayForward();
            }
            else
            {
                GrossToggle.GetComponent<DOTweenAnimation>().DOPlayBackwards();
            }
        });

        AreaLineGraph.Init();
        UpdataAreaLineGraphData();
    }

    void UpdataAreaLineGraphData()
    {
        // The fresh zero array is only a starting value; every defined combination of the three
        // fields replaces it with a reference to a stored array, not a copy. For example, water,
        // building B and industry selects Industry_Water_B.
        float[] Data = new float[6];
        switch (CurrentEnergyType)
        {
            case EnergyType.Electricity:
                switch (CurrentBuilding)
                {
                    case BuildingType.ABuilding:
                        switch (CurrentDataType)
                        {
                            case EnterpriseOrIndustry.Enterprise:
                                Data = Enterprise_Electricity_A;
                                break;
                            case EnterpriseOrIndustry.Industry:
                                Data = Industry_Electricity_A;
                                break;
                        }
                        break;
                    case BuildingType.BBuilding:
                        switch (CurrentDataType)
                        {
                            case EnterpriseOrIndustry.Enterprise:
                                Data = Enterprise_Electricity_B;
                                break;
                            case EnterpriseOrIndustry.Industry:
                                Data = Industry_Electricity_B;
                                break;

                        }
                        break;
                    case BuildingType.ParkBuilding:
                        switch (CurrentDataType)
                        {
                            case EnterpriseOrIndustry.Enterprise:
                                Data = Enterprise_Electricity_Park;
                                break;
                            case EnterpriseOrIndustry.Industry:
                                Data = Industry_Electricity_Park;
                                break;

                        }
                        break;
                }
                break;

            case EnergyType.Water:
                switch (CurrentBuilding)
                {
                    case BuildingType.ABuilding:
                        switch (CurrentDataType)
                        {
                            case EnterpriseOrIndustry.Enterprise:
                                Data = Enterprise_Water_A;
                                break;
                            case EnterpriseOrIndustry.Industry:
                                Data = Industry_Water_A;
                                break;
                        }
                        break;
                    case BuildingType.BBuilding:
                        switch (CurrentDataType)
                        {
                            case EnterpriseOrIndustry.Enterprise:
                                Data = Enterprise_Water_B;
                                break;
                            case EnterpriseOrIndustry.Industry:
                                Data = Industry_Water_B;
                                break;

                        }
                        break;
                    case BuildingType.ParkBuilding:
                        switch (CurrentDataType)
                        {
                            case EnterpriseOrIndustry.Enterprise:
                                Data = Enterprise_Water_Park;
                                break;
                            case EnterpriseOrIndustry.Industry:
                                Data = Industry_Water_Park;
                                break;

                        }
                        break;
                }
                break;
            default:
                break;
        }
        // Only the first line series of the area graph is rewritten.
        ChangeGraphData(AreaLineGraph.lineSeries[0].GetComponent<WMG_Series>(), Data);
    }

    void ChangeMonthLineGraphData(EnergyType energyType, BuildingType buildingType)
    {
        switch (energyType)
        {
            case EnergyType.Electricity:
                // Each energy branch swaps all labels, both unit texts and the logo before
                // choosing the building's figures.
                TotalTitleText.text = "年度电消耗总况";
                UnitText.text = "度";
                MonthTendencyText.text = "月度用电量趋势";
                AverageEnergyText.text = "企业/行业维度平均面积电能耗";
                GrossText.text = "园区电消耗总量";
                GrossUnitText.text = "度";
                EnergyLogoImage.sprite = ElectricityLogo;
                switch (buildingType)
                {
                    case BuildingType.ABuilding:
                        // The totals are fixed text; public plus private equals the total, for
                        // example 546 + 2000 = 2546.
                        TotalDataText.text = "2546.00";
                        PublictotalDataText.text = "546";
                        PrivatetotalDataText.text = "2000";
                        ChangeGraphData(MonthGraph.lineSeries[0].GetComponent<WMG_Series>(), MonthElectricityA);
                        break;
                    case BuildingType.BBuilding:
                        TotalDataText.text = "2000.00";
                        PublictotalDataText.text = "500";
                        PrivatetotalDataText.text = "1500";
                        ChangeGraphData(MonthGraph.lineSeries[0].GetComponent<WMG_Series>(), MonthElectricityB);
                        break;
                    case BuildingType.ParkBuilding:
                        // The park figures equal building A plus building B: 2546 + 2000 = 4546
                        // for electricity, and 3366 + 2315 = 5681 for water.
                        TotalDataText.text = "4546.00";
                        PublictotalDataText.text = "1046";
                        PrivatetotalDataText.text = "3500";
                        ChangeGraphData(MonthGraph.lineSeries[0].GetComponent<WMG_Series>(), MonthElectricityPark);
                        break;
                }
                break;
            case EnergyType.Water:
                TotalTitleText.text = "年度水消耗总况";
                UnitText.text = "吨";
                MonthTendencyText.text = "月度用水量趋势";
                AverageEnergyText.text = "企业/行业维度平均面积水能耗";
                GrossText.text = "园区水消耗总量";
                GrossUnitText.text = "吨";
                EnergyLogoImage.sprite = WaterLogo;

                switch (buildingType)
                {
                    case BuildingType.ABuilding:
                        TotalDataText.text = "3366.00";
                        PublictotalDataText.text = "366";
                        PrivatetotalDataText.text = "3000";
                        ChangeGraphData(MonthGraph.lineSeries[0].GetComponent<WMG_Series>(), MonthWaterA);
                        break;
                    case BuildingType.BBuilding:
                        TotalDataText.text = "2315.00";
                        PublictotalDataText.text = "315";
                        PrivatetotalDataText.text = "2000";
                        ChangeGraphData(MonthGraph.lineSeries[0].GetComponent<WMG_Series>(), MonthWaterB);
                        break;
                    case BuildingType.ParkBuilding:
                        TotalDataText.text = "5681.00";
                        PublictotalDataText.text = "681";
                        PrivatetotalDataText.text = "5000";
                        ChangeGraphData(MonthGraph.lineSeries[0].GetComponent<WMG_Series>(), MonthWaterPark);
                        break;
                }
                break;
        }
        // After the refresh the series GameObject is switched off and on again, so it goes through
        // its disable and enable steps with the new points.
        MonthGraph.Refresh();
        MonthGraph.lineSeries[0].GetComponent<WMG_Series>().gameObject.SetActive(false);
        MonthGraph.lineSeries[0].GetComponent<WMG_Series>().gameObject.SetActive(true);
    }

    void ChangeGraphData(WMG_Series wMG_Series, float[] data)
    {
        // The loop runs over the series' existing point count, so data needs at least that many
        // entries or indexing throws; x values are 1-based, e.g. the third entry becomes point (3,
        // data[2]). The point count itself never changes.
        for (int i = 0; i < wMG_Series.pointValues.Count; i++)
        {
            wMG_Series.pointValues[i] = new Vector2(i + 1, data[i]);
        }
    }

    public void ChangeHorizontal()
    {
        // Reached through Invoke from Start; it only changes the orientation field of _Graph.
        _Graph.orientationType = WMG_Axis_Graph.orientationTypes.horizontal;
    }



    public void BackHome()
    {
        // Hides this panel, then shows the home panel fetched from the UIManager singleton.
        DisAppear();
        XSingleton<UIManager>.Instance.GetUI<HomeUI>().Appear();
    }
}
