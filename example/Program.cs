// The start: loads the race scene (level 1) and takes typed commands on standard input, one a
// line, printing the screen after each. See README.md for the arguments and the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
    public static void Main(string[] args)
    {
        int mode = 1;
        string env = "01";
        foreach (var arg in args.Select(arg => arg.Split('=', 2)).Where(pair => pair.Length == 2))
        {
            if (arg[0] == "mode")
                mode = int.Parse(arg[1]);
            else if (arg[0] == "env")
                env = arg[1];
            else
                PlayerPrefs.SetString(arg[0] == "car" ? "SelectedCar" : arg[0], arg[1]);
        }
        RaceScene.Load(mode, env);
        RaceScene.Run(RaceScene.FrameTime);
        PrintScreen();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            try
            {
                Command(words);
            }
            catch (Exception exception) when (exception is FormatException || exception is IndexOutOfRangeException || exception is KeyNotFoundException)
            {
                Console.WriteLine("? " + exception.Message);
                continue;
            }
            if (Application.loadedLevel != 1)
            {
                Console.WriteLine("Level " + Application.loadedLevel + ", the menu, is not part of these scripts: the run ends.");
                return;
            }
            PrintScreen();
        }
    }

    private static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    private static void Command(string[] words)
    {
        switch (words[0])
        {
            case "drive":
                RaceScene.Drive(Number(words[1]), Number(words[2]), Number(words[3]));
                return;
            case "wait":
                RaceScene.Run(Number(words[1]));
                return;
            case "hit":
            case "leave":
                RaceScene.Touch(words[1], words[0] == "hit");
                break;
            case "trigger":
                RaceScene.Trigger(words[1]);
                break;
            case "press":
                CrossPlatformInput.PressButton(words[1]);
                break;
            default:
                // A HUD button: its InGameNotifier handler runs, as the button's click would call it.
                MethodInfo handler = typeof(InGameNotifier).GetMethod(words[0], Type.EmptyTypes);
                if (handler == null)
                    throw new KeyNotFoundException("unknown command " + words[0]);
                handler.Invoke(RaceScene.Notifier, null);
                break;
        }
        RaceScene.Run(RaceScene.FrameTime);
    }

    /// <summary>
    /// A widget shows when neither it nor a panel above it is transparent or scaled to nothing.
    /// </summary>
    private static bool Shows(Transform widget)
    {
        for (; widget != null; widget = widget.parent)
            if (widget.localScale.x <= 0 || widget.GetComponent<UIRect>()?.alpha <= 0)
                return false;
        return true;
    }

    private static void PrintScreen()
    {
        Console.WriteLine("--- time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s");
        foreach (var label in Object.FindObjectsOfType<UILabel>())
            Console.WriteLine(label.name + ": " + label.text + (Shows(label.transform) ? "" : "  [hidden]"));
        Console.WriteLine("showing: " + string.Join(", ", Object.FindObjectsOfType<UIRect>()
            .Where(rect => !(rect is UILabel) && Shows(rect.transform)).Select(rect => rect.name)));
        Console.WriteLine("buttons off: " + string.Join(", ", Object.FindObjectsOfType<UIButton>().Where(button => !button.enabled).Select(button => button.name)));
        var car = RaceScene.Car;
        var sounds = car.GetComponents<AudioSource>();
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "car {0} at {1} heading {2:0.0} speed {3:0.000} gear {4} health {5}{6} sparks: {7}; engine pitch {8:0.000}, brake sound {9}",
            car.name, car.transform.position, car.transform.eulerAngles.y, car.velo, car.gear, car.health, car.isDestroyed ? " destroyed" : "",
            string.Join(", ", new[] { car.sparkLeft, car.sparkRight, car.leftFrontSpark, car.rightFrontSpark }.Where(spark => spark.activeSelf).Select(spark => spark.name)),
            sounds[0].pitch, sounds[2].isPlaying ? "playing" : "off"));
        // The road's centre line, between lanes 2 and 3, at the row nearest the car and further on.
        var road = BP_RoadBuilder.Instance;
        var centre = road.pointsLane2.Select((point, row) => (point + road.pointsLane3[row]) * 0.5f).ToList();
        int near = Enumerable.Range(0, centre.Count).MinBy(row => Vector3.Distance(centre[row], car.transform.position));
        Console.WriteLine("road centre " + centre[near] + string.Concat(new[] { 20, 40 }.Select(ahead =>
            centre.Skip(near).FirstOrDefault(point => Vector3.Distance(point, centre[near]) >= ahead, centre.Last())).Select(point => string.Format(
            CultureInfo.InvariantCulture, ", {0:0} on {1} heading {2:0.0}", Vector3.Distance(point, centre[near]), point, Quaternion.LookRotation(point - centre[near]).eulerAngles.y))));
        Console.WriteLine("buildings near: " + string.Join(", ", Object.FindObjectsOfType<Transform>()
            .Where(building => building.name.StartsWith("Building") && building.name.EndsWith("(Clone)") && Vector3.Distance(building.position, car.transform.position) < 30)
            .GroupBy(building => building.name).Select(group => group.Key + " x" + group.Count())));
        var camera = BP_SmoothFollow.Instance;
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "camera {0} distance {1} height {2}; listener volume {3}, music volume {4}",
            SimpleActivatorMenu.Instance.activeCamera, camera.distance, camera.height, AudioListener.volume, RaceScene.Notifier.audio[0].volume));
        foreach (var traffic in Object.FindObjectsOfType<BP_CarAI>())
            Console.WriteLine("traffic " + traffic.name + " lane " + traffic.lane + " at " + traffic.transform.position);
    }
}
