// The host for the game's scripts: it plays Unity's part and no more. It builds the scene, runs the
// frames at 60 a second, and reads commands from standard input, one a line.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    const string Usage = "usage: frames N | tilt X | tap OBJECT METHOD [NUMBER] | text OBJECT | show";

    static void Main()
    {
        GameScene.Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 0) continue;
            GameObject target = w[0] == "text" && w.Length == 2 ? GameObject.Find(w[1]) : null;
            float number = 0;
            // Only the last word is tested, so for tap it is the optional NUMBER. "tap Ball Hit 2"
            // passes the int 2 and "tap Ball Hit 2.5" the float 2.5, while a non-number there
            // sends a four-word tap to Usage.
            bool numeric = w.Length > 1 && float.TryParse(w[w.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
            if (w[0] == "frames" && w.Length == 2 && numeric)
                GameScene.Run(int.Parse(w[1]));
            else if (w[0] == "tilt" && w.Length == 2 && numeric)
                Input.acceleration = new Vector3(number, 0, 0);
            else if (w[0] == "tap" && (w.Length == 3 || w.Length == 4 && numeric))
                Console.Write(Refused(GameScene.Tap(w[1], w[2], w.Length == 3 ? null : number == (int)number ? (object)(int)number : number)));
            else if (w[0] == "text" && w.Length == 2 && target != null && target.GetComponent<Text>() != null)
                Console.WriteLine(target.GetComponent<Text>().text);
            else if (w[0] == "text" && w.Length == 2 && target != null && target.GetComponent<tk2dTextMesh>() != null)
                Console.WriteLine(target.GetComponent<tk2dTextMesh>().text);
            else if (w[0] == "text" && w.Length == 2 && target == null)
                Console.WriteLine(w[1] + " is not shown");
            else if (w[0] == "show" && w.Length == 1)
                Console.WriteLine(GameScene.Show());
            else
                Console.WriteLine(Usage);
        }
        // When the input ends, the scene is shown once more.
        Console.WriteLine(GameScene.Show());
    }

    /// <summary>
    /// Tap's null means no refusal and prints nothing; a reason gets its own line end because the
    /// caller uses Write.
    /// </summary>
    static string Refused(string why) { return why == null ? "" : "refused: " + why + Environment.NewLine; }
}
