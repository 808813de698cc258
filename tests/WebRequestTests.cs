/*
 * Tests of each public call of the C_UnityWebRequest singleton against a LoopbackServer. The
 * server answers a known path with "body of " and the path, answers the missing paths with an
 * error, and records every request. Callbacks run on the frame loop, so each test starts its
 * requests and then polls frames until the callbacks have fired. Where two requests run at once,
 * the checks do not depend on which finishes first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

/// <summary>Each public call of C_UnityWebRequest, on the frame loop, against a loopback server.</summary>
public class WebRequestTests : IDisposable
{
    readonly LoopbackServer server = new LoopbackServer();
    readonly C_UnityWebRequest web;

    public WebRequestTests()
    {
        // The scene is unloaded before the instance is taken, so these tests use no scene objects.
        PlayerLoop.UnloadScene();
        web = C_UnityWebRequest.Instance;
    }

    public void Dispose() => server.Dispose();

    [Fact]
    public void GetGivesTheAnswer()
    {
        UnityWebRequest answer = null;
        string text = null;
        // The body is read inside the callback, while the request passed in is still in hand.
        web.Get(server.Url + "alarm", r => { answer = r; text = r.downloadHandler.text; });
        Assert.True(Frames.Until(() => answer != null));
        Assert.Equal(200, answer.responseCode);
        Assert.Equal("body of /alarm", text);
    }

    [Fact]
    public void DownloadFileWritesTheBody()
    {
        string path = Path.GetTempFileName();
        UnityWebRequest answer = null;
        web.DownloadFile(server.Url + "report.txt", path, r => answer = r);
        Assert.True(Frames.Until(() => answer != null));
        Assert.Equal("body of /report.txt", File.ReadAllText(path));
    }

    [Fact]
    public void GetTextureGivesNullOnAnError()
    {
        List<Texture2D> textures = new List<Texture2D>();
        // Both requests are in flight together, so only the contents of the list are checked, not
        // its order.
        web.GetTexture(server.Url + "logo.png", textures.Add);
        web.GetTexture(server.Url + "missing.png", textures.Add);
        Assert.True(Frames.Until(() => textures.Count == 2));
        Assert.Contains(textures, t => t != null && Encoding.UTF8.GetString(t.data) == "body of /logo.png");
        // A failed texture request still calls back, with null.
        Assert.Contains(null, textures);
    }

    [Fact]
    public void GetAssetBundleGivesNullOnAnError()
    {
        List<AssetBundle> bundles = new List<AssetBundle>();
        web.GetAssetBundle(server.Url + "scene.bundle", bundles.Add);
        web.GetAssetBundle(server.Url + "missing.bundle", bundles.Add);
        Assert.True(Frames.Until(() => bundles.Count == 2));
        Assert.Contains(bundles, b => b != null && Encoding.UTF8.GetString(b.data) == "body of /scene.bundle");
        Assert.Contains(null, bundles);
    }

    [Fact]
    public void GetAudioClipCallsBackOnlyOnSuccess()
    {
        List<AudioClip> clips = new List<AudioClip>();
        web.GetAudioClip(server.Url + "missing.wav", clips.Add);
        web.GetAudioClip(server.Url + "alarm.wav", clips.Add);
        // A failed audio request never calls back, so the wait is on both requests reaching the
        // server and one clip arriving.
        Assert.True(Frames.Until(() => server.Requests.Count == 2 && clips.Count == 1));
        // A condition that never holds just runs frames for 0.3 more, to catch a late second
        // callback.
        Frames.Until(() => false, 0.3);
        Assert.Equal("body of /alarm.wav", Encoding.UTF8.GetString(Assert.Single(clips).data));
    }

    [Fact]
    public void PostSendsTheFormSections()
    {
        UnityWebRequest answer = null;
        // The section is sent as multipart form data, with its name in the part header.
        List<IMultipartFormSection> form = new List<IMultipartFormSection> { new MultipartFormDataSection("person", "张三") };
        web.Post(server.Url + "form", form, r => answer = r);
        Assert.True(Frames.Until(() => answer != null));
        LoopbackServer.Request request = server.Requests.Single();
        Assert.StartsWith("multipart/form-data", request.ContentType);
        Assert.Contains("name=person", request.Body);
        Assert.Contains("张三", request.Body);
    }

    [Fact]
    public void PostAndIPostSendRawJson()
    {
        List<UnityWebRequest> answers = new List<UnityWebRequest>();
        web.Post(server.Url + "post", "{\"task\":\"abnormal\"}", answers.Add);
        // IPost is a coroutine that the caller must start itself, here on the same instance.
        web.StartCoroutine(web.IPost(server.Url + "ipost", "{\"task\":\"normal\"}", answers.Add));
        Assert.True(Frames.Until(() => answers.Count == 2));
        Assert.All(server.Requests, r => Assert.Equal("application/json", r.ContentType));
        // Ordering by path length ("/post" before "/ipost") fixes the order whichever request
        // arrived first.
        Assert.Equal(new[] { "{\"task\":\"abnormal\"}", "{\"task\":\"normal\"}" }, server.Requests.OrderBy(r => r.Path.Length).Select(r => r.Body));
    }

    [Fact]
    public void UploadByPutTellsSuccessFromFailure()
    {
        // Nullable results tell "not called yet" apart from a false result.
        bool? stored = null, refused = null;
        web.UploadByPut(server.Url + "upload", Encoding.UTF8.GetBytes("data"), ok => stored = ok);
        web.UploadByPut(server.Url + "missing", Encoding.UTF8.GetBytes("data"), ok => refused = ok);
        Assert.True(Frames.Until(() => stored != null && refused != null));
        Assert.True(stored);
        Assert.False(refused);
        // The upload must go out as PUT with the bytes as the raw body.
        Assert.Contains(server.Requests, r => r.Method == "PUT" && r.Body == "data");
    }
}
