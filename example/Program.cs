using System;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Does the engine's part: builds the scenes, loads Menu and plays the input script given as the
/// argument, or on standard input.
/// </summary>
public static class Program {
    public static void Main(string[] args) {
        UnityEngine.Random.InitState(7);
        Scenes.Register();
        Host.Load("Menu");
        TextReader script = args.Length > 0 ? File.OpenText(args[0]) : Console.In;
        int number = 0;
        for (string line; (line = script.ReadLine()) != null;) {
            number++;
            if (!Run(line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries)))
                Console.WriteLine("line {0}: cannot read '{1}'", number, line);
        }
    }

    static bool Run(string[] words) {
        float value = 0;
        if (words.Length == 0)
            return true;
        else if (words[0] == "wait" && words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            Host.Run(value);
        else if ((words[0] == "press" || words[0] == "key") && words.Length == 2)
            Host.Press(words[1]);
        else if (words[0] == "axis" && words.Length == 3 && float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out value))
            Host.SetAxis(words[1], value);
        else if (words[0] == "send" && words.Length == 3 && Host.Find(words[1]) != null)
            Host.Find(words[1]).SendMessage(words[2]);
        else if (words[0] == "show" && words.Length == 1)
            foreach (var player in Host.FindAll<InputManager>())
                Host.Print(string.Format("P{0} at {1} moving {2}", player.gamepadNumber,
                    (Vector2)player.transform.position, player.GetComponent<Rigidbody2D>().velocity));
        else
            return false;
        return true;
    }
}
