using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The typed commands: what a user does with the mouse, in words.
    /// </summary>
    public static class Commands
    {
        private const double RequestGraceSeconds = 5;

        /// <summary>
        /// Presses the active, interactable button of that name (the last in hierarchy order when
        /// several are), then steps one frame.
        /// </summary>
        public static bool Click(string name)
        {
            var button = Hierarchy()
                .Where(go => go.activeInHierarchy && go.name == name)
                .Select(go => go.GetComponent<Button>())
                .LastOrDefault(b => b != null && b.enabled && b.interactable);
            if (button == null)
            {
                Console.WriteLine($"click {name}: no active button of that name");
                return false;
            }
            button.onClick.Invoke();
            Engine.Step();
            return true;
        }

        /// <summary>
        /// A mouse click at the screen point of that active object.
        /// </summary>
        public static bool Tap(string name)
        {
            var target = Hierarchy().LastOrDefault(go => go.activeInHierarchy && go.name == name);
            var camera = Camera.main;
            if (target == null || camera == null)
            {
                Console.WriteLine($"tap {name}: no active object of that name");
                return false;
            }
            var point = camera.WorldToScreenPoint(target.transform.position);
            // The move gets its own frame, so the press carries no mouse motion.
            Engine.MouseMove(new Vector2(point.x, point.y));
            Engine.Step();
            Engine.MouseDown();
            Engine.Step();
            Engine.MouseUp();
            Engine.Step();
            return true;
        }

        /// <summary>
        /// Presses at the first point, moves to the second over ten frames and releases.
        /// </summary>
        public static void Drag(float x1, float y1, float x2, float y2)
        {
            const int steps = 10;
            Engine.MouseMove(new Vector2(x1, y1));
            Engine.Step();
            Engine.MouseDown();
            Engine.Step();
            for (int i = 1; i <= steps; i++)
            {
                float t = (float)i / steps;
                Engine.MouseMove(new Vector2(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t));
                Engine.Step();
            }
            Engine.MouseUp();
            Engine.Step();
        }

        /// <summary>
        /// Lets game time run. While one of the game's web requests is in flight, the frames keep
        /// pace with the clock, as the answer comes in real time (for at most RequestGraceSeconds).
        /// Without a time, runs only while a request is in flight.
        /// </summary>
        public static void Wait(float? seconds = null)
        {
            var clock = Stopwatch.StartNew();
            int frames = seconds.HasValue ? Engine.FramesFor(seconds.Value) : int.MaxValue;
            for (int i = 0; i < frames; i++)
            {
                bool inFlight = Engine.PendingWebRequests > 0 && clock.Elapsed.TotalSeconds < RequestGraceSeconds;
                if (!inFlight && !seconds.HasValue)
                {
                    break;
                }
                var frame = Stopwatch.StartNew();
                Engine.Step();
                if (inFlight)
                {
                    Thread.Sleep(Math.Max(0, (int)(Engine.FrameTime * 1000 - frame.ElapsedMilliseconds)));
                }
            }
        }

        /// <summary>
        /// The screen as text: each active Text as "name: text" and each active button as [name].
        /// </summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            foreach (var go in Hierarchy())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                var text = go.GetComponent<Text>();
                if (text != null && text.enabled)
                {
                    sb.Append(go.name).Append(": ").Append(text.text.Replace("\r", "").Replace("\n", " / ")).AppendLine();
                }
                var button = go.GetComponent<Button>();
                if (button != null && button.enabled)
                {
                    sb.Append('[').Append(go.name).Append(']');
                    if (!button.interactable)
                    {
                        sb.Append(" (not interactable)");
                    }
                    sb.AppendLine();
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Runs one typed line; false for quit.
        /// </summary>
        public static bool Execute(string line)
        {
            var words = (line ?? "").Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return true;
            }
            var argument = string.Join(" ", words.Skip(1));
            switch (words[0].ToLowerInvariant())
            {
                case "click":
                    if (Click(argument))
                    {
                        Console.WriteLine($"click {argument}: ok");
                    }
                    return true;
                case "tap":
                    if (Tap(argument))
                    {
                        Console.WriteLine($"tap {argument}: ok");
                    }
                    return true;
                case "drag":
                    var numbers = new float[4];
                    if (words.Length != 5 || !words.Skip(1).Select((w, i) => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i])).All(ok => ok))
                    {
                        Console.WriteLine("drag: expects X1 Y1 X2 Y2");
                        return true;
                    }
                    Drag(numbers[0], numbers[1], numbers[2], numbers[3]);
                    Console.WriteLine($"drag {argument}: ok");
                    return true;
                case "wait":
                    if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds) || seconds < 0)
                    {
                        Console.WriteLine("wait: expects SECONDS");
                        return true;
                    }
                    Wait(seconds);
                    Console.WriteLine($"wait {argument}: ok");
                    return true;
                case "show":
                    Console.Write("show:" + Environment.NewLine + Show());
                    return true;
                case "quit":
                    Console.WriteLine("quit");
                    return false;
                default:
                    Console.WriteLine($"unknown command: {line.Trim()} (click NAME, tap NAME, drag X1 Y1 X2 Y2, wait SECONDS, show, quit)");
                    return true;
            }
        }

        /// <summary>
        /// Every object, roots in creation order, each followed by its children depth first.
        /// </summary>
        private static List<GameObject> Hierarchy()
        {
            var list = new List<GameObject>();
            foreach (var go in Engine.AllObjects.ToList())
            {
                if (go != null && go.transform.parent == null)
                {
                    Add(go.transform, list);
                }
            }
            return list;
        }

        private static void Add(Transform t, List<GameObject> list)
        {
            list.Add(t.gameObject);
            for (int i = 0; i < t.childCount; i++)
            {
                Add(t.GetChild(i), list);
            }
        }
    }
}
