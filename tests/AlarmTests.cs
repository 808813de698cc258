/*
 * Tests of the alarm flow, each against its own HTTP listener on a free loopback port that serves
 * the JSON held in a temporary file. A test writes that file with Data, starts the scene on the
 * listener's address and then rewrites the file while the scene runs. Frames.Until then polls
 * until the UI shows the new state. xUnit builds a new instance for every test, so each test gets
 * a fresh file, port and listener, and Dispose closes the listener afterwards. The assign tests
 * read the file back to see what the listener stored.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The alarm, against the server replacement on loopback with the test's own data.</summary>
public class AlarmTests : SceneTest, IDisposable
{
    /// <summary>
    /// Names of the three list rows; the list test expects every row to show the same single alarm.
    /// </summary>
    static readonly string[] Rows = { "WarningDataListDatas0", "WarningDataListDatas1", "WarningDataListDatas2" };
    /// <summary>
    /// Path.GetTempFileName creates an empty file, so Data must run before the scene first asks for
    /// data.
    /// </summary>
    readonly string file = Path.GetTempFileName();
    /// <summary>
    /// The address ends in a slash for the listener prefix; Start strips it before handing it to
    /// the scene.
    /// </summary>
    readonly string url = "http://127.0.0.1:" + LoopbackServer.FreePort() + "/";
    readonly HttpListener server;

    /// <summary>
    /// The listener is running before any test body runs and serves whatever is currently in the
    /// file.
    /// </summary>
    public AlarmTests() => server = ThresholdServer.Start(url, file);

    public void Dispose() => server.Close();

    /// <summary>Writes the server's data; a person whose name ends in * is busy.</summary>
    void Data(string task, string status, string people = "张伟,李娜", string device = "空调机组")
    {
        // Each name becomes one entry with a 1-based id; a trailing * is stripped from the name
        // and marks the entry busy, others idle. For "a,b*" this gives id "1" idle and id "2"
        // busy, and an empty string gives an empty array because empty entries are removed.
        var persions = people.Split(',', StringSplitOptions.RemoveEmptyEntries).Select((p, i) =>
            $"{{\"id\":\"{i + 1}\",\"personnel\":\"{p.TrimEnd('*')}\",\"task\":\"{(p.EndsWith('*') ? "busy" : "idle")}\"}}");
        // Values are spliced into the JSON without escaping, so they must not contain quotes or
        // backslashes.
        File.WriteAllText(file, $"{{\"task\":\"{task}\",\"deptstate\":{{\"dept\":\"物业部\",\"device\":\"{device}\",\"place\":\"A楼三层\"," +
            $"\"dates\":\"2026-12-13\",\"reason\":\"温度过高\",\"taskstatus\":\"{status}\"}},\"persions\":[{string.Join(",", persions)}]}}");
    }

    /// <summary>
    /// The data is written before the scene starts, so the first request already sees it; the short
    /// wait lets that first exchange happen.
    /// </summary>
    void Start(string task, string status, string people = "张伟,李娜")
    {
        Data(task, status, people);
        Start(url.TrimEnd('/'));
        Do("wait 0.05");
    }

    [Fact]
    public void InitShowsHomeAndStopsAskingAtTheFirstAbnormal()
    {
        Start("normal", "untreated");
        Assert.True(Shown("HomePanel"));
        Init init = Find<Init>("Init");
        // After 1.2 s the repeated CheckPush must still be scheduled while the alarm stays normal.
        Do("wait 1.2");
        Assert.True(init.IsInvoking("CheckPush"));
        Data("abnormal", "untreated");
        // Turning the alarm abnormal must cancel the repeat, which Until waits for over several
        // frames.
        Assert.True(Frames.Until(() => !init.IsInvoking("CheckPush")));
    }

    [Fact]
    public void TitleShowsAnAbnormalAlarmAndOnNormalOnlyACompletedOne()
    {
        // A normal alarm that is only assigned leaves the title empty; a normal one shows only
        // once completed.
        Start("normal", "assigned");
        Do("wait 0.5");
        Assert.Equal("", Text("WarningTitleText"));
        Data("abnormal", "untreated");
        // The title is device, place and reason joined with no separator.
        Assert.True(Frames.Until(() => Text("WarningTitleText") == "空调机组A楼三层温度过高"));
        Assert.Equal("未处理", Text("WarningTitleTaskstatusText"));
        Assert.Equal(new Color(0.98039216f, 0.019607844f, 0.019607844f), Find<Text>("WarningTitleTaskstatusText").color);
        Data("normal", "completed", device: "水泵");
        Assert.True(Frames.Until(() => Text("WarningTitleText") == "水泵A楼三层温度过高"));
        Assert.Equal("已完成", Text("WarningTitleTaskstatusText"));
    }

    [Fact]
    public void DetailOpensUnlessNormalAndShowsTheAssignControlsOrTheBusyPerson()
    {
        // While the alarm is normal the open button neither shows the detail nor schedules
        // GetInfoNetData.
        Start("normal", "untreated");
        Do("click OpenWarningInfoButton", "wait 0.5");
        Assert.True(Shown("HomePanel") && !Shown("infoGameObject"));
        Assert.False(Find<HomeUI>("HomeUI").IsInvoking("GetInfoNetData"));

        Data("abnormal", "untreated");
        Do("click OpenWarningInfoButton");
        Assert.True(Frames.Until(() => Shown("infoGameObject") && Text("taskstatus") == "未处理"));
        Assert.Equal(("物业部", "空调机组", "A楼三层", "2026-12-13", "温度过高"), (Text("deptText"), Text("deviceText"), Text("placeText"), Text("dateText"), Text("reasonText")));
        Assert.True(Shown("personnelDropdown") && Shown("designateButton") && !Shown("NameText"));

        // With the second person busy and the task assigned, the busy person's name replaces the
        // dropdown and assign button.
        Data("abnormal", "assigned", "张伟,李娜*");
        Assert.True(Frames.Until(() => Shown("NameText") && Text("NameText") == "李娜"));
        Assert.True(!Shown("personnelDropdown") && !Shown("designateButton"));
        Do("click CloseWarningInfoButton");
        Assert.True(Shown("HomePanel") && !Shown("infoGameObject"));
    }

    [Fact]
    public void AssigningMarksThePersonBusyAndHidesTheControls()
    {
        Start("abnormal", "untreated");
        Do("click OpenWarningInfoButton");
        Assert.True(Frames.Until(() => Shown("personnelDropdown") && Find<Dropdown>("personnelDropdown").options.Count == 2));
        // Choosing option 1 picks the second person, so only that entry should be stored as busy.
        Do("select personnelDropdown 1", "click designateButton");
        Assert.True(Frames.Until(() => !Shown("designateButton") && !Shown("personnelDropdown")));
        JsonNode data = JsonNode.Parse(File.ReadAllText(file));
        Assert.Equal("assigned", (string)data["deptstate"]["taskstatus"]);
        Assert.Equal(new[] { "idle", "busy" }, data["persions"].AsArray().Select(p => (string)p["task"]));
    }

    [Fact]
    public void AssigningNobodyIsRefusedAndTheControlsStay()
    {
        // No people at all, so the dropdown has no option and an empty caption.
        Start("abnormal", "untreated", "");
        Do("click OpenWarningInfoButton");
        Assert.True(Frames.Until(() => Shown("designateButton")));
        Assert.Equal("", Find<Dropdown>("personnelDropdown").captionText.text);
        // Clicking assign with nobody chosen must leave the controls up and the stored status
        // untreated.
        Do("click designateButton", "wait 0.5");
        Assert.True(Shown("designateButton") && Shown("personnelDropdown"));
        Assert.Contains("untreated", File.ReadAllText(file));
    }

    [Fact]
    public void ListFillsEveryRowFromTheAlarm()
    {
        Start("abnormal", "received");
        Do("click OpenWarningListButton");
        Assert.True(Frames.Until(() => Rows.All(row => Find<WarningData>(row).taskstatus.text == "已接收")));
        foreach (string row in Rows)
        {
            WarningData data = Find<WarningData>(row);
            Assert.Equal(("物业部", "空调机组", "A楼三层", "2026-12-13", "温度过高", "已接收"),
                (data.deptText.text, data.deviceText.text, data.placeText.text, data.dateText.text, data.reasonText.text, data.taskstatus.text));
        }
        Do("click CloseWarningListButton");
        Assert.True(Shown("HomePanel") && !Shown("WarningListGameObject"));
    }

    [Fact]
    public void ListNamesTheBusyPersonOnEveryRow()
    {
        // The first person is busy here, so every row must name that person.
        Start("abnormal", "assigned", "张伟*,李娜");
        Do("click OpenWarningListButton");
        Assert.True(Frames.Until(() => Rows.All(row => Find<WarningData>(row).NameText.text == "张伟")));
    }
}
