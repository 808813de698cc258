/*
 * Tests of the energy screen, opened from the home button in the constructor. They check how the
 * energy type and building toggles choose the titles, units, totals, logo and graph data. They
 * check that the enterprise/industry toggle swaps image opacity and area data. They also check the
 * gross toggle's animation and that the first graph turns horizontal shortly after the screen
 * opens.
 */
using Xunit;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>The energy screen.</summary>
public class EnergyTests : SceneTest
{
    public EnergyTests()
    {
        Start();
        Do("wait 0.05", "click EnergyManagementUIButton", "wait 0.05");
    }

    [Fact]
    public void TypeAndBuildingChooseTitlesTotalsLogoAndData()
    {
        // The park's electricity view is the baseline that the last step must reproduce.
        var parkElectricity = Points("MonthGraph");
        var parkArea = Points("AreaLineGraph");
        Assert.Equal(12, parkElectricity.Count);
        // Every monthly value lies between 1000 and 2499 inclusive.
        Assert.All(parkElectricity, p => Assert.InRange(p.y, 1000, 2499));
        Assert.Equal("4546.00", Text("TotalDataText"));

        Do("click WaterToggle");
        // For water the total 5681.00 is the public 681 plus the private 5000.
        Assert.Equal(("年度水消耗总况", "吨", "5681.00", "681", "5000"), (Text("TotalTitleText"), Text("UnitText"), Text("TotalDataText"), Text("PublictotalDataText"), Text("PrivatetotalDataText")));
        Assert.Equal("WaterLogo", Find<Image>("EnergyLogoImage").sprite.name);
        Do("click ABuildingToggle");
        Assert.Equal("3366.00", Text("TotalDataText"));
        Do("click ElectricityToggle");
        Assert.Equal(("年度电消耗总况", "度", "2546.00"), (Text("TotalTitleText"), Text("GrossUnitText"), Text("TotalDataText")));
        Assert.Equal("ElectricityLogo", Find<Image>("EnergyLogoImage").sprite.name);
        Assert.NotEqual(parkElectricity, Points("MonthGraph"));
        Assert.NotEqual(parkArea, Points("AreaLineGraph"));

        // Going back to the park must bring back the very same points, so the data is fixed per
        // choice.
        Do("click ParkBuildingToggle");
        Assert.Equal(parkElectricity, Points("MonthGraph"));
        Assert.Equal(parkArea, Points("AreaLineGraph"));
    }

    [Fact]
    public void EnterpriseOrIndustrySwapsColoursAndAreaData()
    {
        var enterprise = Points("AreaLineGraph");
        // Each click swaps the lower opacity between the enterprise and industry images and
        // switches the area data.
        Do("click EIToggle");
        Assert.Equal(0.34117648f, Find<Image>("EnterpriseImage").color.a);
        Assert.Equal(1f, Find<Image>("IndustryImage").color.a);
        Assert.NotEqual(enterprise, Points("AreaLineGraph"));
        Do("click EIToggle");
        Assert.Equal((1f, 0.34117648f), (Find<Image>("EnterpriseImage").color.a, Find<Image>("IndustryImage").color.a));
        Assert.Equal(enterprise, Points("AreaLineGraph"));
    }

    [Fact]
    public void GrossToggleAnimatesAndTheFirstGraphTurnsHorizontal()
    {
        // The graph starts vertical and is horizontal by 0.3 s later.
        Assert.Equal(WMG_Axis_Graph.orientationTypes.vertical, Find<WMG_Axis_Graph>("_Graph").orientationType);
        Do("wait 0.3");
        Assert.Equal(WMG_Axis_Graph.orientationTypes.horizontal, Find<WMG_Axis_Graph>("_Graph").orientationType);
        Do("click GrossToggle");
        Assert.True(Find<DOTweenAnimation>("GrossToggle").playedForward);
        Do("click GrossToggle");
        Assert.False(Find<DOTweenAnimation>("GrossToggle").playedForward);
    }
}
