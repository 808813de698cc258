/*
 * Fills three data sets (park, A building, B building) with random values in Start, and pushes one
 * set into the fill images, percent texts, line series and pie slices whenever its toggle turns
 * on. The toggle's GameObject name picks the set, and the line graph is refreshed afterwards. Each
 * update loop runs to the length of the UI list it fills, so the data arrays must be at least that
 * long.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using X.Tools;
using X.UI;

public class ServiceUI : UIBase
{
    public Toggle[] DataTypeToggle;
    public Text ServiceSumText;
    public Image[] PercentageCompleteImages;
    public Text[] PercentageCompleteText;
    public WMG_Axis_Graph PercentageCompleteGraph;
    public WMG_Pie_Graph SatisfactionGraph;

    /// <summary>
    /// Four fractions from 0 to 1 per set; ChangeCompleRate reads one for each entry in
    /// PercentageCompleteImages.
    /// </summary>
    float[] ParkCompleteRates = new float[4];
    float[] ABuildingCompleteRates = new float[4];
    float[] BBuildingCompleteRates = new float[4];
    /// <summary>
    /// Twelve y values per set; ChangeGraphData reads one for each point in the series.
    /// </summary>
    float[] ParkCompleteGraphData = new float[12];
    float[] ABuildingCompleteGraphData = new float[12];
    float[] BBuildingCompleteGraphData = new float[12];
    /// <summary>
    /// Three slice values per set, one for each pie slice.
    /// </summary>
    float[] ParkSatisfaction = new float[3];
    float[] ABuildingSatisfaction = new float[3];
    float[] BBuildingSatisfaction = new float[3];
    private void Start()
    {
        for (int i = 0; i < 3; i++)
        {
            ParkSatisfaction[i] = Random.Range(1f, 100f);
            ABuildingSatisfaction[i] = Random.Range(1f, 100f);
            BBuildingSatisfaction[i] = Random.Range(1f, 100f);
        }
        for (int i = 0; i < 12;i++)
        {
            ParkCompleteGraphData[i] = Random.Range(0f, 100f);
            ABuildingCompleteGraphData[i] = Random.Range(0f, 100f);
            BBuildingCompleteGraphData[i] = Random.Range(0f, 100f);
        }
        for (int i = 0; i < ParkCompleteRates.Length; i++)
        {
            ParkCompleteRates[i] = Random.Range(0, 1f);
            ABuildingCompleteRates[i] = Random.Range(0, 1f);
            BBuildingCompleteRates[i] = Random.Range(0, 1f);
        }
        // Copying the element into a local gives each listener its own toggle to pass on.
        for (int i = 0; i < DataTypeToggle.Length;i++)
        {
            Toggle toggle = DataTypeToggle[i];
            toggle.onValueChanged.AddListener((bool isOn) =>
            {
                OnClickDataToggle(isOn, toggle);
            });
        }
        // Shows the first toggle's data at start, so DataTypeToggle must not be empty.
        OnClickDataToggle(true, DataTypeToggle[0]);
    }
    private void OnClickDataToggle(bool isOn, Toggle toggle)
    {
        // A toggle turning off does nothing; only the one turning on redraws.
        if(isOn)
        {
            // An unmatched name leaves the graphs' data unchanged but still refreshes them.
            switch(toggle.name)
            {
                case "ParkBuildingToggle":
                    ServiceSumText.text = "164";
                    ChangeCompleRate(ParkCompleteRates);
                    ChangeGraphData(PercentageCompleteGraph.lineSeries[0].GetComponent<WMG_Series>(),ParkCompleteGraphData);
                    ChangeSatisfactionGraphData(SatisfactionGraph, ParkSatisfaction);
                    break;
                case "ABuildingToggle":
                    ServiceSumText.text = "64";
                    ChangeCompleRate(ABuildingCompleteRates);
                    ChangeGraphData(PercentageCompleteGraph.lineSeries[0].GetComponent<WMG_Series>(), ABuildingCompleteGraphData);
                    ChangeSatisfactionGraphData(SatisfactionGraph, ABuildingSatisfaction);
                    break;
                case "BBuildingToggle":
                    ServiceSumText.text = "100";
                    ChangeCompleRate(BBuildingCompleteRates);
                    ChangeGraphData(PercentageCompleteGraph.lineSeries[0].GetComponent<WMG_Series>(), BBuildingCompleteGraphData);
                    ChangeSatisfactionGraphData(SatisfactionGraph, BBuildingSatisfaction);
                    break;
            }
            PercentageCompleteGraph.Refresh();
            PercentageCompleteGraph.lineSeries[0].GetComponent<WMG_Series>().areaShadingParent.SetActive(false);
            PercentageCompleteGraph.lineSeries[0].GetComponent<WMG_Series>().areaShadingParent.SetActive(true);
        }
    }

    private void ChangeSatisfactionGraphData(WMG_Pie_Graph wMG_Pie_Graph, float[] data)
    {
        // Slice i gets data[i], so the pie's slice count must not exceed three.
        for (int i = 0; i < wMG_Pie_Graph.sliceValues.Count;i++)
        {
            wMG_Pie_Graph.sliceValues[i] = data[i];
        }
    }

    private void ChangeCompleRate(float[] CompleteRates)
    {
        for (int i = 0; i < PercentageCompleteImages.Length; i++)
        {
            // The fill tweens over 0.5 seconds, while the text updates at once and truncates, e.g.
            // 0.876 shows as 87%.
            PercentageCompleteImages[i].DOFillAmount(CompleteRates[i], 0.5f);
            PercentageCompleteText[i].text = (int)(CompleteRates[i] * 100) + "%";
        }
    }

    private void ChangeGraphData(WMG_Series wMG_Series,float[] data)
    {
        for (int i = 0; i < wMG_Series.pointValues.Count; i++)
        {
            // X is the 1-based point index, e.g. point 0 becomes (1, data[0]).
            wMG_Series.pointValues[i] = new Vector2(i + 1, data[i]);
        }
    }

    public void BackHome()
    {
        DisAppear();
        // XSingleton<UIManager>.Create must have run first, or Instance is null.
        XSingleton<UIManager>.Instance.GetUI<HomeUI>().Appear();
    }
}
