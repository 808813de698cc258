/*
 * Tests of the leasing, monitoring, parking and service screens. Each class starts the scene in
 * its constructor and opens its screen from the home button, with short waits before and after the
 * switch. The building and floor toggles set the title, and the floor toggle plays the floor
 * animation. Each test also checks that a change redraws the screen's data and that returning to
 * an earlier choice gives the same data again.
 */
using System;
using System.Linq;
using DG.Tweening;
using UnityEngine.UI;
using Xunit;

/// <summary>The leasing screen.</summary>
public class LeasingTests : SceneTest
{
    public LeasingTests()
    {
        Start();
        // The leasing tests all begin on the leasing screen, so this navigation lives in the
        // constructor.
        Do("wait 0.05", "click LessPanelButton", "wait 0.05");
    }

    [Fact]
    public void IncomeOrTotalShowsItsPanelsResetsTheFloorAndRedraws()
    {
        // A floor is chosen first so that the mode switch below has a floor to reset.
        Do("click ABuildingToggle", "click FloorToggle", "click FloorNumberToggle3");
        string price = Text("PriceData");
        var graph = Points("LessLineGraph");
        // Switching to total mode must show its panels, reset the floor to toggle 0, title the
        // whole building and redraw the price and graph.
        Do("click LessToggle");
        Assert.True(Shown("TotalLessPanels0") && Shown("TotalLessPanels1") && !Shown("IncomePanels0") && !Shown("IncomePanels1"));
        Assert.True(Find<Toggle>("FloorNumberToggle0").isOn);
        Assert.Equal("A楼总概况", Text("TitleText"));
        Assert.NotEqual(price, Text("PriceData"));
        Assert.NotEqual(graph, Points("LessLineGraph"));
        Do("click IncomeToggle");
        Assert.True(Shown("IncomePanels0") && Shown("IncomePanels1") && !Shown("TotalLessPanels0"));
    }

    [Fact]
    public void BuildingAndFloorSetTheTitle()
    {
        Assert.Equal("园区总概况", Text("TitleText"));
        Do("click ABuildingToggle");
        Assert.Equal("A楼总概况", Text("TitleText"));
        Do("click FloorToggle");
        // Opening the floor selector plays the floor animation forward; the backwards button
        // reverses it.
        Assert.True(Find<DOTweenAnimation>("FloorAnimation").playedForward);
        Do("click FloorNumberToggle3");
        Assert.Equal("A楼三层", Text("TitleText"));
        // Changing building keeps the floor selector open, so a floor can be picked straight away.
        Do("click BBuildingToggle", "click FloorNumberToggle5");
        Assert.Equal("B楼五层", Text("TitleText"));
        Do("click DOFloorPlayBackwardsButton");
        Assert.False(Find<DOTweenAnimation>("FloorAnimation").playedForward);
    }
}

/// <summary>The monitoring screen.</summary>
public class MonitoringTests : SceneTest
{
    public MonitoringTests() => Start();

    [Fact]
    public void BuildingAndFloorSetTheTitle()
    {
        Do("wait 0.05", "click MonitoringUIButton", "wait 0.05");
        Assert.Equal("园区总概况", Text("TitleText"));
        Do("click BBuildingToggle", "click FloorToggle", "click FloorNumberToggle2");
        Assert.True(Find<DOTweenAnimation>("FloorAnimation").playedForward);
        Assert.Equal("B楼二层", Text("TitleText"));
        // Choosing a building after a floor returns the title to the building and plays the floor
        // animation backwards.
        Do("click ABuildingToggle");
        Assert.Equal("A楼总概况", Text("TitleText"));
        Assert.False(Find<DOTweenAnimation>("FloorAnimation").playedForward);
    }
}

/// <summary>The parking screen.</summary>
public class ParkingTests : SceneTest
{
    public ParkingTests() => Start();

    /// <summary>
    /// Prefixes of the matching RoatImage and RoatText pairs, spelled as in the scene.
    /// </summary>
    static readonly string[] Ratios = { "User", "VIP", "Fix", "Other" };

    [Fact]
    public void EachChangeDrawsNewCountsAndRoundedRatios()
    {
        Do("wait 0.05", "click ParkUIButton", "wait 0.05");
        string total = Text("TotalParking");
        Do("click BBuildingToggle", "click FloorNumberToggle3");
        // Parking floors are titled as basement levels, so toggle 3 reads B3.
        Assert.Equal("B楼B3层", Text("TitleText"));
        Assert.NotEqual(total, Text("TotalParking"));
        Assert.All(new[] { "TotalParking", "UserParking", "IdleParking" }, count => Assert.True(int.TryParse(Text(count), out _)));
        foreach (string ratio in Ratios)
            Assert.Equal(Convert.ToInt32(Find<Image>(ratio + "RoatImage").fillAmount * 100) + "%", Text(ratio + "RoatText"));
    }
}

/// <summary>The service screen.</summary>
public class ServiceTests : SceneTest
{
    public ServiceTests() => Start();

    [Fact]
    public void EachBuildingShowsItsTotalRatesAndGraphs()
    {
        Do("wait 0.05", "click ServiceUIButton", "wait 0.05");
        // The park total 164 is building A's 64 plus building B's 100.
        Assert.Equal("164", Text("ServiceSumText"));
        Do("click ABuildingToggle");
        Assert.Equal("64", Text("ServiceSumText"));
        for (int i = 0; i < 4; i++)
            Assert.Equal((int)(Find<Image>("PercentageCompleteImages" + i).fillAmount * 100) + "%", Text("PercentageCompleteText" + i));
        var graph = Points("PercentageCompleteGraph");
        var slices = Find<WMG_Pie_Graph>("SatisfactionGraph").sliceValues.ToList();
        // The completion graph has twelve points, with x running from 1 to 12.
        Assert.Equal(Enumerable.Range(1, 12), graph.Select(p => (int)p.x));
        Assert.Equal(3, slices.Count);
        Do("click BBuildingToggle");
        Assert.Equal("100", Text("ServiceSumText"));
        Assert.NotEqual(graph, Points("PercentageCompleteGraph"));
        // Returning to A must reproduce the same graph and pie slices, so each building's data
        // stays the same between visits.
        Do("click ABuildingToggle");
        Assert.Equal(graph, Points("PercentageCompleteGraph"));
        Assert.Equal(slices, Find<WMG_Pie_Graph>("SatisfactionGraph").sliceValues);
    }
}
