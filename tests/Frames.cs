using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the frame loop, as the host does, until a condition holds or time runs out.</summary>
static class Frames
{
    public static bool Until(Func<bool> condition, double seconds = 5)
    {
        Stopwatch clock = Stopwatch.StartNew();
        while (!condition())
        {
            if (clock.Elapsed.TotalSeconds > seconds)
                return false;
            PlayerLoop.Step();
            Thread.Sleep(5);
        }
        return true;
    }
}
