// The start: plays the host's part (scenes, prefabs, the player's fingers), loads "Loading" and runs
// frames, reading one command a line from standard input:
//   call Type.Method [args]   a button's or an animation event's call on the active Type
//   click ObjectName [I]      a Button's onClick (the I-th active one of that name, from 0)
//   touch x y [S] [x2 y2]     a finger down at screen point (x, y), held S seconds (one frame when
//                             none), moved to (x2, y2) when given, and lifted; it is the mouse too
//   key Escape                a key press
//   hit Name [N] [Target]     the engine's trigger: the named attack's collider enters the N nearest
//                             boxes (named Target...), or for an object with no attack, they enter it
//   exit Name [N] [Target]    the N nearest boxes (named Target...) leave the named trigger
//   type ObjectName TEXT      the player types TEXT into that input field (its Text)
//   wait SECONDS              run the game that long
//   show                      every active Text with its object's name
//   quit
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace WallBreaker.Example
{
    public static class Program
    {
        public static int Main()
        {
            Scenes.Register();
            SceneManager.LoadScene("Loading");
            Engine.Run(2f);
            string line;
            while (!Application.isQuitting && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                if (line == "quit") break;
                try { Console.WriteLine(Run(line)); }
                catch (Exception e) { Console.WriteLine("! " + (e is TargetInvocationException ? e.InnerException : e).Message); }
            }
            // The engine writes the saved data out when the application ends.
            PlayerPrefs.Save();
            return 0;
        }

        // Runs one command and the frame after it; answers what the command saw.
        public static string Run(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            string answer = "> " + line;
            switch (words[0])
            {
                case "call": Call(words[1], words.Skip(2).ToArray()); break;
                case "click": Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 0); break;
                case "touch": Touch(words.Skip(1).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray()); break;
                case "key":
                    Input.Feed((KeyCode)Enum.Parse(typeof(KeyCode), words[1]), true);
                    Engine.Step();
                    Input.Feed((KeyCode)Enum.Parse(typeof(KeyCode), words[1]), false);
                    break;
                case "hit": answer += " (" + Hit(words[1], words.Length > 2 ? int.Parse(words[2]) : 1, words.Length > 3 ? words[3] : "") + " hit)"; break;
                case "exit": answer += " (" + Hit(words[1], words.Length > 2 ? int.Parse(words[2]) : 1, words.Length > 3 ? words[3] : "", "OnTriggerExit2D") + " left)"; break;
                case "type":
                    (Engine.Objects().FirstOrDefault(g => g.name == words[1] && g.activeInHierarchy)?.GetComponent<Text>() ?? throw new ArgumentException("no active field " + words[1])).text = words.Length > 2 ? words[2] : "";
                    break;
                case "wait": Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); return answer;
                case "show": return answer + "\n" + Show();
                default: throw new ArgumentException("unknown command " + words[0]);
            }
            Engine.Step();
            return answer;
        }

        public static string Show()
        {
            return "[" + Engine.ActiveScene + "]\n" + string.Join("\n", Host.ActiveTexts().Select(t => t.name + ": " + t.text.Replace("\n", " | ")));
        }

        // The finger of the touch command: down at (x, y), held for a[2] seconds while it moves toward
        // (a[3], a[4]), then lifted; the engine stand-in's first finger is its mouse as well.
        public static void Touch(float[] a)
        {
            Vector2 from = new Vector2(a[0], a[1]), to = a.Length > 4 ? new Vector2(a[3], a[4]) : from;
            int frames = a.Length > 2 ? (int)(a[2] * 60) : 0;
            Input.FeedTouch(from, TouchPhase.Began);
            for (int i = 1; i <= frames; i++)
            {
                Engine.Step();
                Input.FeedTouch(Vector2.Lerp(from, to, (float)i / frames), to == from ? TouchPhase.Stationary : TouchPhase.Moved);
            }
            Engine.Step();
            Input.FeedTouch(to, TouchPhase.Ended);
        }

        // What the physics engine would report: the attack's collider entering the nearest boxes (and
        // door), or the nearest boxes entering (or leaving) the named object's trigger.
        public static int Hit(string name, int count, string prefix = "", string message = "OnTriggerEnter2D")
        {
            GameObject source = Engine.Objects().FirstOrDefault(g => g.name == name && g.activeInHierarchy) ?? throw new ArgumentException("no active " + name);
            GameObject[] targets = Engine.Objects().Where(g => g.activeInHierarchy && (g.tag == "box" || g.tag == "door") && g.name.StartsWith(prefix) && g.GetComponent<Damaged>() != null)
                .OrderBy(g => (g.transform.position - source.transform.position).magnitude).Take(count).ToArray();
            Collider2D attack = source.GetComponent<Attack>() != null ? source.GetComponent<Collider2D>() : null;
            foreach (GameObject target in targets)
            {
                if (attack != null) target.SendMessage(message, attack);
                else source.SendMessage(message, target.GetComponent<Collider2D>());
            }
            return targets.Length;
        }

        public static void Click(string name, int index = 0)
        {
            Button button = Engine.Objects().Where(g => g.name == name && g.activeInHierarchy).Select(g => g.GetComponent<Button>()).Where(b => b != null).ElementAtOrDefault(index);
            if (button == null) throw new ArgumentException("no active button " + name);
            if (!button.Click()) throw new ArgumentException(name + " is not interactable");
        }

        public static object Call(string target, params string[] args)
        {
            int dot = target.LastIndexOf('.');
            Type type = typeof(GameManager).Assembly.GetType(target.Substring(0, dot)) ?? throw new ArgumentException("no type " + target.Substring(0, dot));
            MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .FirstOrDefault(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length)
                ?? throw new ArgumentException("no method " + target);
            object instance = null;
            if (!method.IsStatic)
            {
                instance = Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null)
                    ?? throw new ArgumentException("no active " + type.Name);
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = parameters.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
            object result = method.Invoke(instance, values);
            if (result is System.Collections.IEnumerator routine && instance is MonoBehaviour mb) mb.StartCoroutine(routine);
            return result;
        }

        private static object Convert(string text, Type type)
        {
            if (type.IsEnum) return Enum.Parse(type, text);
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
