/*
 * Tests of the home screen. The data tabs and alarm area tabs each show one panel of a group. The
 * active data tab's label turns white and the others black. Every home button opens its screen,
 * and BackHomeButton returns to the home panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The home screen's tabs and its way to every screen and back.</summary>
public class HomeScreenTests : SceneTest
{
    public HomeScreenTests() => Start();

    [Fact]
    public void DataTabsShowTheirPanelWithAWhiteLabel()
    {
        // The property tab shows panel 1 and the security tab panel 2, each hiding the others.
        Do("wait 0.05", "click PropertyToggle");
        Assert.True(Shown("DataTypePlans1") && !Shown("DataTypePlans0") && !Shown("DataTypePlans2"));
        Do("click SecurityToggle");
        Assert.True(Shown("DataTypePlans2") && !Shown("DataTypePlans1"));
        Assert.Equal(Color.white, Find<Toggle>("SecurityToggle").GetComponentInChildren<Text>().color);
        Assert.Equal(Color.black, Find<Toggle>("PropertyToggle").GetComponentInChildren<Text>().color);
        Assert.Equal(Color.black, Find<Toggle>("EquipmentToggle").GetComponentInChildren<Text>().color);
    }

    [Fact]
    public void AlarmAreaTabsShowTheirPanel()
    {
        // In the alarm area building B maps to panel 2 and building A to panel 1.
        Do("wait 0.05", "click BBuildingToggle");
        Assert.True(Shown("WarningInfoObj2") && !Shown("WarningInfoObj0") && !Shown("WarningInfoObj1"));
        Do("click ABuildingToggle");
        Assert.True(Shown("WarningInfoObj1") && !Shown("WarningInfoObj2"));
    }

    [Fact]
    public void EachHomeButtonOpensItsScreenAndBackHomeReturns()
    {
        // Each name is both the shown object and, with "Button" added, the button that opens it.
        foreach (string screen in new[] { "EnergyManagementUI", "LessPanel", "MonitoringUI", "ParkUI", "ServiceUI", "InOutUI" })
        {
            Do("wait 0.05", "click " + screen + "Button", "wait 0.05");
            Assert.True(Shown(screen) && !Shown("HomeUI"));
            Do("click BackHomeButton");
            Assert.True(Shown("HomePanel") && !Shown(screen));
        }
    }
}
