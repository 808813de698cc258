// The host's part: it builds the scene, runs the frame loop and takes typed commands from
// standard input (click NAME, select NAME INDEX, wait SECONDS, show, quit).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    static GameObject canvas;

    /// <summary>
    /// Runs one frame through Start, then hands each input line to Execute until input ends or a
    /// command returns false; the loop body is empty because the condition does all the work.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null && Execute(line, Console.Out))
        {
        }
    }

    /// <summary>Loads the scene and runs its first frame.</summary>
    public static void Start()
    {
        canvas = Scene.Build();
        PlayerLoop.Step();
    }

    /// <summary>Carries out one command; false once the program should end.</summary>
    public static bool Execute(string line, TextWriter output)
    {
        // Splitting drops empty pieces, so a blank line gives no words, FirstOrDefault returns
        // null and the case null arm does nothing; extra spaces between words are ignored.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // The target is looked up for any command with a second word, wait included, and is null
        // when no active object has that name, which makes the click and select guards fail into
        // default.
        GameObject target = words.Length > 1 ? Find(words[1]) : null;
        switch (words.FirstOrDefault())
        {
            case null:
                break;
            case "quit":
                return false;
            case "show":
                Show(canvas.transform, 0, output);
                break;
            // The do loop steps at least one frame, even for zero or a negative number, and sleeps
            // about 10 ms per frame, so wait 0.05 runs roughly five frames; seconds that do not
            // parse as an invariant-culture number fall to default.
            case "wait" when double.TryParse(words.ElementAtOrDefault(1), NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds):
                Stopwatch clock = Stopwatch.StartNew();
                do
                {
                    PlayerLoop.Step();
                    Thread.Sleep(10);
                } while (clock.Elapsed.TotalSeconds < seconds);
                break;
            // A toggle is tried before a button, so an object with both is clicked as a toggle.
            case "click" when target?.GetComponent<Toggle>() is Toggle toggle:
                toggle.OnPointerClick();
                break;
            case "click" when target?.GetComponent<Button>() is Button button:
                button.OnPointerClick();
                break;
            // Needs a dropdown target and a whole number as the third word; otherwise default
            // reports the line.
            case "select" when target?.GetComponent<Dropdown>() is Dropdown dropdown && int.TryParse(words.ElementAtOrDefault(2), out int index):
                dropdown.value = index;
                break;
            default:
                output.WriteLine("cannot do: " + line);
                break;
        }
        return true;
    }

    /// <summary>The active object with that name.</summary>
    public static GameObject Find(string name)
    {
        // Only objects active in the hierarchy are searched, in the order their Transforms were
        // created, so when several active objects share a name, such as BuildingTypeToggles, the
        // earliest created wins.
        return UnityEngine.Object.FindObjectsOfType<Transform>(false).FirstOrDefault(t => t.name == name)?.gameObject;
    }

    /// <summary>Prints each active object, indented by its depth, with its visible state.</summary>
    static void Show(Transform transform, int depth, TextWriter output)
    {
        GameObject shown = transform.gameObject;
        // An inactive object hides itself and its whole subtree; activeSelf is enough here because
        // the recursion never reaches the children of an inactive parent.
        if (!shown.activeSelf)
            return;
        List<string> state = new List<string> { shown.name };
        if (shown.GetComponent<Text>() is Text text)
            state.Add($"\"{text.text}\" {text.color}");
        if (shown.GetComponent<Image>() is Image image)
            state.Add($"fill {image.fillAmount.ToString("0.###", CultureInfo.InvariantCulture)} {image.color} sprite {image.sprite?.name ?? "none"}");
        if (shown.GetComponent<Toggle>() is Toggle toggle)
            state.Add(toggle.isOn ? "[on]" : "[off]");
        if (shown.GetComponent<Dropdown>() is Dropdown dropdown)
            state.Add($"options [{string.Join(", ", dropdown.options.Select(o => o.text))}]");
        if (shown.GetComponent<WMG_Axis_Graph>() is WMG_Axis_Graph graph)
            state.Add(graph.orientationType.ToString());
        if (shown.GetComponent<WMG_Series>() is WMG_Series series)
            state.Add("points " + string.Join(" ", series.pointValues));
        if (shown.GetComponent<WMG_Pie_Graph>() is WMG_Pie_Graph pie)
            state.Add("slices " + string.Join(" ", pie.sliceValues.Select(v => v.ToString("0.##", CultureInfo.InvariantCulture))));
        // An animation that has not played yet adds nothing to the line.
        if (shown.GetComponent<DOTweenAnimation>() is DOTweenAnimation tween && tween.playedForward != null)
            state.Add(tween.playedForward == true ? "played forward" : "played backwards");
        // Two spaces of indent per level and two spaces between parts, so a toggle at depth 2
        // prints as four spaces, its name, two spaces and [on] or [off].
        output.WriteLine(new string(' ', 2 * depth) + string.Join("  ", state));
        for (int i = 0; i < transform.childCount; i++)
            Show(transform.GetChild(i), depth + 1, output);
    }
}
