// The host's part: the scene, built in code as a Unity scene would hold it. The root is "Canvas";
// each panel is named after its class and only Init is active. Every public field is filled and
// each GameObject is named after its field; buttons are wired as the scene wires them.
using System;
using System.Linq;
using System.Reflection;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// Shared by each building switch, so every panel's building toggles come in this order and the
    /// first, ParkBuildingToggle, starts on.
    /// </summary>
    static readonly string[] Buildings = { "ParkBuildingToggle", "ABuildingToggle", "BBuildingToggle" };
    /// <summary>
    /// FloorNumberToggle0 to FloorNumberToggle5.
    /// </summary>
    static readonly string[] Floors = Enumerable.Range(0, 6).Select(i => "FloorNumberToggle" + i).ToArray();
    /// <summary>
    /// The same blue twice; the faded one has an alpha of about 0.34.
    /// </summary>
    static readonly Color Blue = new Color(0.01176471f, 0.2431373f, 0.8705882f);
    static readonly Color FadedBlue = new Color(0.01176471f, 0.2431373f, 0.8705882f, 0.34117648f);

    public static GameObject Build()
    {
        // Unloading first marks any earlier scene's objects destroyed and empties the frame loop's
        // lists, so a second Build leaves Find, Show and PlayerLoop with only the new objects.
        PlayerLoop.UnloadScene();
        GameObject canvas = new GameObject("Canvas");
        // Init is the only panel made active here; every other Panel call leaves its panel
        // inactive.
        Panel<Init>(canvas).Appear();
        BuildHome(canvas);

        EnergyManagementUI energy = Panel<EnergyManagementUI>(canvas);
        // Array fields must be set before Fill, because Fill keeps fields that already hold a
        // value and Make cannot build an array type, since AddComponent needs a Component type.
        energy.EnergyTypeToggles = Toggles(energy.gameObject, "EnergyTypeToggles", "ElectricityToggle", "WaterToggle");
        energy.BuildingDataToggles = Toggles(energy.gameObject, "BuildingDataToggles", Buildings);
        Fill(energy, energy.gameObject);
        // Make gave the area graph a series of 12 points; this replaces them with 6, from (1,0) to
        // (6,0).
        Points(energy.AreaLineGraph, 6);
        // Set without notify so no listener runs while the scene is built.
        energy.EIToggle.SetIsOnWithoutNotify(true);
        energy.EnterpriseImage.color = Blue;
        energy.IndustryImage.color = FadedBlue;
        // The animation goes on the toggle's own object, next to its Toggle component.
        energy.GrossToggle.gameObject.AddComponent<DOTweenAnimation>();

        LessPanel less = Panel<LessPanel>(canvas);
        less.DataTypeToggles = Toggles(less.gameObject, "DataTypeToggles", "IncomeToggle", "LessToggle");
        less.BuildingTypeToggles = Toggles(less.gameObject, "BuildingTypeToggles", Buildings);
        // The floor toggles are built under FloorAnimation, and FloorNumberParent is their group
        // object, the parent of the first toggle.
        less.FloorAnimation = Child(less.gameObject, "FloorAnimation").AddComponent<DOTweenAnimation>();
        less.FloorNumberParent = Toggles(less.FloorAnimation.gameObject, "FloorNumberParent", Floors)[0].transform.parent.gameObject;
        // Two income panels, both active, and two total panels, both inactive.
        less.IncomePanels = Objects(less.gameObject, "IncomePanels", 2, 2);
        less.TotalLessPanels = Objects(less.gameObject, "TotalLessPanels", 2, 0);
        Fill(less, less.gameObject);
        Button(less.gameObject, "DOFloorPlayBackwardsButton", less.DOFloorPlayBackwards);

        MonitoringUI monitoring = Panel<MonitoringUI>(canvas);
        monitoring.BuildingTypeToggles = Toggles(monitoring.gameObject, "BuildingTypeToggles", Buildings);
        monitoring.FloorAnimation = Child(monitoring.gameObject, "FloorAnimation").AddComponent<DOTweenAnimation>();
        monitoring.FloorNumberParent = Toggles(monitoring.FloorAnimation.gameObject, "FloorNumberParent", Floors)[0].transform.parent.gameObject;
        Fill(monitoring, monitoring.gameObject);

        ParkUI park = Panel<ParkUI>(canvas);
        park.BuildingTypeToggles = Toggles(park.gameObject, "BuildingTypeToggles", Buildings);
        park.FloorAnimation = Child(park.gameObject, "FloorAnimation").AddComponent<DOTweenAnimation>();
        // ParkUI keeps the floor toggles themselves rather than their group object.
        park.FloorNumberToggles = Toggles(park.FloorAnimation.gameObject, "FloorNumberToggles", Floors);
        Fill(park, park.gameObject);

        ServiceUI service = Panel<ServiceUI>(canvas);
        service.DataTypeToggle = Toggles(service.gameObject, "DataTypeToggle", Buildings);
        GameObject images = Child(service.gameObject, "PercentageCompleteImages");
        // Four images and four texts, each set under its own holder object and named with its
        // index, PercentageCompleteImages0 to PercentageCompleteImages3 and likewise for the
        // texts.
        service.PercentageCompleteImages = Enumerable.Range(0, 4).Select(i => Child(images, "PercentageCompleteImages" + i).AddComponent<Image>()).ToArray();
        GameObject texts = Child(service.gameObject, "PercentageCompleteText");
        service.PercentageCompleteText = Enumerable.Range(0, 4).Select(i => Child(texts, "PercentageCompleteText" + i).AddComponent<Text>()).ToArray();
        Fill(service, service.gameObject);

        // InOutUI gets only its panel, plus a BackHomeButton if the class has a public BackHome.
        Panel<InOutUI>(canvas);
        return canvas;
    }

    static void BuildHome(GameObject canvas)
    {
        HomeUI home = Panel<HomeUI>(canvas);
        // HomePanel is the active child that holds the home screen's switches and buttons; the
        // warning list and info objects sit beside it, inactive.
        GameObject panel = home.HomePanel = Child(home.gameObject, "HomePanel");
        home.DataToggles = Toggles(panel, "DataToggles", "EquipmentToggle", "PropertyToggle", "SecurityToggle");
        // Three plans with only the first active; WarningInfoObj below follows the same pattern.
        home.DataTypePlans = Objects(panel, "DataTypePlans", 3, 1);
        home.WarningInfoToggles = Toggles(panel, "WarningInfoToggles", Buildings);
        home.WarningInfoObj = Objects(panel, "WarningInfoObj", 3, 1);
        home.WarningTitleText = Child(panel, "WarningTitleText").AddComponent<Text>();
        home.WarningTitleTaskstatusText = Child(panel, "WarningTitleTaskstatusText").AddComponent<Text>();
        Button(panel, "OpenWarningInfoButton", home.OpenWarningInfo);
        Button(panel, "OpenWarningListButton", home.OpenWarningList);
        // Each pass of foreach has its own screen variable, so a button such as ParkUIButton calls
        // OnClickManagementButton with "ParkUI" and not the last name.
        foreach (string screen in new[] { "EnergyManagementUI", "LessPanel", "MonitoringUI", "ParkUI", "ServiceUI", "InOutUI" })
            Button(panel, screen + "Button", () => home.OnClickManagementButton(screen));

        GameObject list = home.WarningListGameObject = Child(home.gameObject, "WarningListGameObject", false);
        // Three rows, each a WarningData whose own empty public fields Fill builds under that row.
        home.WarningDataListDatas = Enumerable.Range(0, 3).Select(i => Child(list, "WarningDataListDatas" + i).AddComponent<WarningData>()).ToArray();
        foreach (WarningData row in home.WarningDataListDatas)
            Fill(row, row.gameObject);
        Button(list, "CloseWarningListButton", home.CloseWarningList);

        home.infoGameObject = Child(home.gameObject, "infoGameObject", false);
        // Every HomeUI field still empty after the lines above is built under the hidden info
        // object, so those objects only appear when it is shown.
        Fill(home, home.infoGameObject);
        Button(home.infoGameObject, "CloseWarningInfoButton", home.CloseWarningInfo);
    }

    /// <summary>An inactive panel named after its class, with a BackHomeButton where it has BackHome.</summary>
    static T Panel<T>(GameObject canvas) where T : X.UI.UIBase, new()
    {
        // Created inactive under the canvas, so the frame loop does not run its Start until
        // something activates it.
        T panel = Child(canvas, typeof(T).Name, false).AddComponent<T>();
        // GetMethod finds only a public BackHome; CreateDelegate binds it to this panel and throws
        // if it does not fit UnityAction's no-argument void signature.
        if (typeof(T).GetMethod("BackHome") != null)
            Button(panel.gameObject, "BackHomeButton", (UnityAction)Delegate.CreateDelegate(typeof(UnityAction), panel, "BackHome"));
        return panel;
    }

    static GameObject Child(GameObject parent, string name, bool active = true)
    {
        GameObject child = new GameObject(name);
        // A child created active still counts as inactive in the hierarchy while any ancestor is
        // inactive.
        child.transform.SetParent(parent.transform);
        child.SetActive(active);
        return child;
    }

    /// <summary>Objects named after the field plus their index, the first activeCount of them active.</summary>
    static GameObject[] Objects(GameObject parent, string field, int count, int activeCount)
    {
        // For example count 3 with activeCount 1 gives field0 active and field1 and field2
        // inactive.
        return Enumerable.Range(0, count).Select(i => Child(parent, field + i, i < activeCount)).ToArray();
    }

    static void Button(GameObject parent, string name, UnityAction onClick)
    {
        Child(parent, name).AddComponent<Button>().onClick.AddListener(onClick);
    }

    /// <summary>The toggles of one switch, in one group under an object named after the field; the first is on.</summary>
    static Toggle[] Toggles(GameObject parent, string field, params string[] names)
    {
        ToggleGroup group = Child(parent, field).AddComponent<ToggleGroup>();
        // Built through Make so each toggle gets a Label child whose text is its name.
        Toggle[] toggles = names.Select(name => (Toggle)Make(typeof(Toggle), group.gameObject, name)).ToArray();
        foreach (Toggle toggle in toggles)
            toggle.group = group;
        // With no names this index throws IndexOutOfRangeException; otherwise the first toggle is
        // turned on without notifying listeners.
        toggles[0].SetIsOnWithoutNotify(true);
        return toggles;
    }

    /// <summary>Fills every public field that is still empty with an object named after the field.</summary>
    static void Fill(Component owner, GameObject parent)
    {
        // GetFields returns the public fields, static ones included.
        foreach (FieldInfo field in owner.GetType().GetFields())
        {
            // Value-type fields such as bool or float box to non-null and are never filled, and
            // fields that already hold an object are kept.
            if (field.GetValue(owner) == null)
                field.SetValue(owner, Make(field.FieldType, parent, field.Name));
        }
    }

    static object Make(Type type, GameObject parent, string name)
    {
        // A sprite is not a component, so it gets no GameObject of its own.
        if (type == typeof(Sprite))
            return new Sprite { name = name };
        GameObject gameObject = Child(parent, name);
        if (type == typeof(GameObject))
            return gameObject;
        // AddComponent is called through reflection because the type is only known at run time; it
        // throws when the type is not a Component with a public parameterless constructor.
        object component = typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(type).Invoke(gameObject, null);
        switch (component)
        {
            case Toggle:
                // The label's text is the toggle's name, which Show prints on the Label line.
                Child(gameObject, "Label").AddComponent<Text>().text = name;
                break;
            case Dropdown dropdown:
                dropdown.captionText = Child(gameObject, "Label").AddComponent<Text>();
                break;
            case WMG_Axis_Graph graph:
                // One series named lineSeries0 with its area-shading object, then 12 points
                // through Points, which reads this series at lineSeries[0].
                WMG_Series series = Child(gameObject, "lineSeries0").AddComponent<WMG_Series>();
                series.areaShadingParent = Child(series.gameObject, "areaShadingParent");
                graph.lineSeries.Add(series.gameObject);
                Points(graph, 12);
                break;
            case WMG_Pie_Graph pie:
                // Three slices, all zero.
                pie.sliceValues.AddRange(new float[3]);
                break;
        }
        return component;
    }

    static void Points(WMG_Axis_Graph graph, int count)
    {
        // Needs a series at index 0, as Make adds; on a graph without one the indexer throws.
        WMG_Series series = graph.lineSeries[0].GetComponent<WMG_Series>();
        series.pointValues.Clear();
        // x runs from 1 to count with y 0, so count 3 gives (1,0), (2,0) and (3,0).
        series.pointValues.AddRange(Enumerable.Range(1, count).Select(x => new Vector2(x, 0)));
    }
}
