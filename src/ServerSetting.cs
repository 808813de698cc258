using System;

/// <summary>
/// The alarm server's address. The environment variable THRESHOLD_SERVER overrides the default.
/// </summary>
public static class ServerSetting
{
    public static string Address = (Environment.GetEnvironmentVariable("THRESHOLD_SERVER") ?? "http://203.0.113.10").TrimEnd('/');
}
