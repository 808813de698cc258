// A small working replacement for the alarm server's /threshold/ service. It answers from a JSON
// file that it reads on every request; altPersions writes the file back.
// Start: dotnet run --project stubs/ThresholdServer -- PREFIX FILE (PREFIX such as http://127.0.0.1:5080/).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

public static class ThresholdServer
{
    static readonly JsonSerializerOptions Options = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping, WriteIndented = true };

    public static void Main(string[] args)
    {
        Start(args[0], args[1]);
        Console.WriteLine("Alarm server replacement at " + args[0] + "threshold/, data in " + args[1]);
        Thread.Sleep(Timeout.Infinite);
    }

    /// <summary>Listens at the prefix and answers one request at a time, in the background.</summary>
    public static HttpListener Start(string prefix, string file)
    {
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                try
                {
                    Answer(listener.GetContext(), file);
                }
                catch (Exception e)
                {
                    if (listener.IsListening)
                        Console.Error.WriteLine(e);
                }
            }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static void Answer(HttpListenerContext context, string file)
    {
        JsonNode data = JsonNode.Parse(File.ReadAllText(file));
        JsonNode answer = null;
        switch (context.Request.Url.AbsolutePath)
        {
            case "/threshold/selectFlCus":
                answer = new JsonObject { ["task"] = data["task"].DeepClone() };
                break;
            case "/threshold/selectDeptstat":
                answer = new JsonObject { ["deptstate"] = data["deptstate"].DeepClone() };
                break;
            case "/threshold/selectPersions":
                answer = new JsonObject { ["persions"] = data["persions"].DeepClone() };
                break;
            case "/threshold/altPersions":
                // The person named by task becomes busy and the alarm is assigned to them.
                string name = context.Request.QueryString["task"];
                JsonNode person = data["persions"].AsArray().FirstOrDefault(p => (string)p["personnel"] == name);
                if (person != null)
                {
                    person["task"] = "busy";
                    data["deptstate"]["taskstatus"] = "assigned";
                    File.WriteAllText(file, data.ToJsonString(Options));
                    answer = person.DeepClone();
                }
                break;
        }
        context.Response.StatusCode = answer == null ? 404 : 200;
        context.Response.ContentType = "application/json; charset=utf-8";
        context.Response.OutputStream.Write(Encoding.UTF8.GetBytes((answer ?? new JsonObject { ["error"] = "not found" }).ToJsonString(Options)));
        context.Response.Close();
    }
}
