// 启动：做 Unity 该做的事——打开第 0 个场景，每秒 30 帧地运行，从标准输入逐行读命令：
// click PATH | tap X Y | hold X Y SECONDS | wait SECONDS | net on|off | load SCENE | relaunch | reinstall | show
using System;
using System.Globalization;
using UnityEngine;

// Registers the scenes, launches the host, then reads commands from standard input one line at a
// time until input ends, and sends each command to the matching Host call. A failing command
// prints an error and the loop carries on to the next line.
Scenes.GameScenes.Register();
Host.Launch();
string line;
while ((line = Console.ReadLine()) != null)
{
    // The line is split on spaces with empty pieces dropped, so "tap  10   20" gives three words;
    // a blank line gives none and is skipped.
    string[] a = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (a.Length == 0) continue;
    // Numbers are parsed with the invariant culture, so "1.5" reads the same on any locale; a
    // missing or malformed argument throws into the catch below.
    float F(int i) => float.Parse(a[i], CultureInfo.InvariantCulture);
    try
    {
        switch (a[0])
        {
            // The path is the rest of the trimmed line after the five letters of "click", so it
            // may contain spaces: "click Canvas/Start Btn" passes "Canvas/Start Btn".
            case "click": Host.Click(line.Trim().Substring(5).Trim()); Host.Frame(); break;
            case "tap": Host.Tap(F(1), F(2)); break;
            case "hold": Host.Hold(F(1), F(2), F(3), () => Console.Write(Host.Show())); break;
            case "wait": Host.Wait(F(1)); break;
            case "net":
                // Any word other than "off" turns the network on, so "net of" also means
                // reachable.
                Application.internetReachability = a[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                Host.Frame();
                break;
            case "load": Host.Load(a[1]); break;
            case "relaunch": Host.Relaunch(true); break;
            case "reinstall": Host.Relaunch(false); break;
            case "show": Console.Write(Host.Show()); break;
            default: Console.WriteLine("unknown command: " + a[0]); break;
        }
    }
    catch (Exception e)
    {
        // The innermost exception's message is printed after the echoed command line, so
        // reflection wrappers do not hide the real cause.
        Console.WriteLine($"{line}: {e.GetBaseException().Message}");
    }
}
