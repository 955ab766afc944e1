// The start: builds the scene and plays it from commands typed on standard input, one a line:
// click NAME [N], wait SECONDS, key escape, quit. The screen is printed after each command.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // Box-drawing and other non-ASCII text, such as the Chinese button label, needs UTF-8
        // output to print as written.
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Player.NewScene();
        // Contains here is the LINQ test on the argument array, so only an argument exactly equal
        // to "amazon" turns that build on.
        SceneBuilder.Build(args.Contains("amazon"));
        // Run takes seconds, as the wait command shows, so one second passes before the first
        // screen is printed.
        Player.Run(1);
        Console.Write(ScreenText.Print());
        string line;
        // The loop stops when the game asks to quit, when input ends (ReadLine returns null), or
        // on the quit command.
        while (!Player.QuitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            Console.WriteLine("> " + line.Trim());
            if (words[0] == "quit") break;
            if (words[0] == "wait" && words.Length > 1)
            {
                // The invariant culture makes "0.5" parse the same under any locale; a malformed
                // number throws.
                Player.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            }
            else if (words[0] == "click" && words.Length > 1)
            {
                // The index N defaults to 0, the first matching button; a problem message is
                // printed but the second still runs.
                string problem = ScreenText.Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 0);
                if (problem != null) Console.WriteLine(problem);
                Player.Run(1);
            }
            else if (words[0] == "key" && words.Length > 1 && words[1] == "escape")
            {
                Player.PressKey(KeyCode.Escape);
                Player.Run(1);
            }
            else
            {
                Console.WriteLine("Commands: click NAME [N], wait SECONDS, key escape, quit");
                // An unknown command prints the help and skips the screen print.
                continue;
            }
            Console.Write(ScreenText.Print());
        }
        if (Player.QuitRequested) Console.WriteLine("The game has quit.");
    }
}
