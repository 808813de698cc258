using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Starts the example's scene, as the program does, and drives it with typed commands.</summary>
public abstract class SceneTest
{
    /// <param name="server">The alarm server; by default a loopback port that nothing answers.</param>
    protected static void Start(string server = null)
    {
        ServerSetting.Address = server ?? "http://127.0.0.1:" + LoopbackServer.FreePort();
        Host.Start();
    }

    protected static void Do(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
            Host.Execute(command, output);
        Assert.Equal("", output.ToString());
    }

    protected static bool Shown(string name) => Host.Find(name) != null;
    protected static T Find<T>(string name) => Host.Find(name).GetComponent<T>();
    protected static string Text(string name) => Find<Text>(name).text;

    protected static List<Vector2> Points(string graph)
    {
        return Find<WMG_Axis_Graph>(graph).lineSeries[0].GetComponent<WMG_Series>().pointValues.ToList();
    }
}
