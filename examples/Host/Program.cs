// The host: does Unity's part for a person playing here. It starts the engine stand-in on the first scene
// (TitleScene), runs frames, and turns each typed line into the player's input.
using System;
using System.Globalization;
using UnityEngine;

class HostMain
{
    const string Usage = "commands: tap PATH [N] | touch X Y | swipe X Y TOX TOY | key NAME | wait SECONDS | show";

    static void Main()
    {
        EngineLoop.Start("TitleScene");
        string line;
        while (!Application.isQuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            try
            {
                switch (words[0])
                {
                    case "tap":
                        GameObject target = words.Length > 1 ? EngineLoop.FindActive(words[1], words.Length > 2 ? (int)Number(words, 2) : 1) : null;
                        if (target == null)
                        {
                            Console.WriteLine("no active object at " + (words.Length > 1 ? words[1] : ""));
                            break;
                        }
                        UICamera.Tap(target);
                        EngineLoop.Step();
                        break;
                    case "touch":
                        EngineLoop.Touch(Number(words, 1), Number(words, 2));
                        EngineLoop.Run(2 * EngineLoop.FrameStep);
                        break;
                    case "swipe":
                        EngineLoop.Drag(Number(words, 1), Number(words, 2), Number(words, 3), Number(words, 4));
                        EngineLoop.Run(3 * EngineLoop.FrameStep);
                        break;
                    case "key":
                        EngineLoop.Key((KeyCode)Enum.Parse(typeof(KeyCode), words.Length > 1 ? words[1] : "", true));
                        EngineLoop.Step();
                        break;
                    case "wait":
                        EngineLoop.Run(Number(words, 1));
                        break;
                    case "show":
                        foreach (GameObject go in EngineLoop.AllObjects())
                        {
                            UILabel label = go.GetComponent<UILabel>();
                            if (label != null && label.enabled && go.activeInHierarchy)
                                Console.WriteLine(EngineLoop.PathOf(go) + ": " + label.text);
                        }
                        break;
                    default:
                        Console.WriteLine(Usage);
                        break;
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                Console.WriteLine(Usage);
            }
        }
    }

    static float Number(string[] words, int index)
    {
        return words.Length > index ? float.Parse(words[index], CultureInfo.InvariantCulture) : 0f;
    }
}
