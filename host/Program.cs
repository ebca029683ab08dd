// The program that plays Unity's part for Jumpsmash: it loads the splash scene, then runs
// frames and the player's typed commands until "quit", the end of input or the game quitting.
//   frames N | wait SECONDS | click PATH | drag PATH DX DY | type PATH TEXT | key KEYCODE
//   swipe X1 Y1 X2 Y2 [X1' Y1' X2' Y2'] | tap X Y | gui LABEL | screen | quit
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Host
{
    public static class Program
    {
        public static void Main()
        {
            string data = Environment.GetEnvironmentVariable("JUMPSMASH_DATA");
            if (string.IsNullOrEmpty(data))
            {
                data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Jumpsmash");
            }
            Driver.Setup(data);
            Engine.SeedRandom(Environment.TickCount);
            // The Facebook stand-in's one account that can sign in (none: Facebook login fails).
            IFacebook.FB.SetTestUser(Environment.GetEnvironmentVariable("JUMPSMASH_FACEBOOK_USER"), Environment.GetEnvironmentVariable("JUMPSMASH_FACEBOOK_EMAIL"));
            Engine.SceneLoaded += name => Console.WriteLine("[scene] " + name);
            // JUMPSMASH_FIRST_SCENE: another build's first scene, e.g. AssetBundleScene (the master build).
            string first = Environment.GetEnvironmentVariable("JUMPSMASH_FIRST_SCENE");
            Engine.LoadScene(string.IsNullOrEmpty(first) ? "StartScene" : first);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line == "quit") break;
                try
                {
                    Run(line);
                }
                catch (Exception e)
                {
                    Console.WriteLine("! " + e.Message);
                }
                if (Engine.QuitRequested) return;
            }
            Engine.Quit();
        }

        private static float Number(string text)
        {
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        private static void Run(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string rest = line.Substring(words[0].Length).Trim();
            switch (words[0])
            {
                case "frames": Driver.Frames(int.Parse(words[1])); break;
                case "wait": Driver.Wait(Number(words[1])); break;
                case "click": Driver.Click(rest); break;
                case "drag": Driver.Drag(words[1], Number(words[2]), Number(words[3])); break;
                case "type": Driver.Type(words[1], line.Substring(line.IndexOf(words[1]) + words[1].Length).Trim()); break;
                case "key": Driver.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
                case "tap": Driver.Tap(Number(words[1]), Number(words[2])); break;
                case "swipe":
                    float[] n = words.Skip(1).Select(Number).ToArray();
                    Driver.Swipe(Enumerable.Range(0, n.Length / 2).Select(i => new Vector2(n[i * 2], n[i * 2 + 1])).ToArray());
                    break;
                case "gui": Driver.Gui(rest); break;
                case "screen": foreach (string s in Driver.Screen()) Console.WriteLine(s); break;
                default: Console.WriteLine("! unknown command: " + words[0]); break;
            }
        }
    }
}
