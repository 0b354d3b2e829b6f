// The start of the game client. The engine is this code's host and no registry serves it, so this program does the
// engine's part and no more: it sets the data folders, registers the scenes as the scene files hold them (each a
// "Scenes/<name>" prefab resource with a SceneContext and the scene's installers and their serialized configs; the
// project context is built by the DI stand-in from the "ProjectContext" prefab resource when the first scene awakes),
// loads scene 0 and pumps the player loop until the game quits or a frame limit. It prints each window that opens
// and closes with the values its view model shows, and plays scripted taps from an input file.
//
//   dotnet run --project host -- [--meta ws://127.0.0.1:PORT/api/v1] [--local | --online] [--frames N]
//                                [--input FILE] [--until WINDOW] [--data DIR] [--development] [--platform-user ID]
//
// Input file, one tap a line ('#' starts a comment), played in order, each at FRAME or later once its window is open:
//   FRAME Window.Method            calls the [Binding] method of the open window's view model (a button)
//   FRAME Window.Property=value    sets a [Binding] property of the open window's view model (a text field, a dropdown's index,
//                                  a stick's Vector2 as two numbers: HudScreen.RightJoyistickDirection=1,0; 0,0 lets go)
//   FRAME Window.A.B[2].Method     the same on a view model inside it, through [Binding] properties (a list's tile by index)
//   FRAME signal SignalType        dispatches the signal of that type (no argument) from the scene's container
//   FRAME cvar Name=value          sets the Lunar console variable of that name, as the console's overlay does (a development build)
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Aftermath.Client.Presentation;
using Aftermath.ClientConfigs;
using Aftermath.IoC.View;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityWeld.Binding;
using ZENRIVAN.Logs.Extensions.Lunar;
using Zenject;
using Object = UnityEngine.Object;

namespace Host
{
    public static class Program
    {
        public const string LocalSimulationConfigType = "Aftermath.Client.GamePlay.LocalSimulation.LocalSimulationConfig";

        public sealed class Options
        {
            public string Meta;
            public bool? Local;
            public int Frames = 600;
            public string InputFile;
            public string Until;
            public string DataFolder;
            /// <summary>The engine's "Development Build" setting: the debug-only installers (console, cheats, debug window) join.</summary>
            public bool DevelopmentBuild;
            /// <summary>The platform user the device's sign-in offers (the sign-in stand-in's user; null: none on the device).</summary>
            public string PlatformUser;
            /// <summary>Called after each frame with what the screen shows (a test's hand on the world, e.g. stopping a server).</summary>
            public Action<Screen> OnFrame;
        }

        /// <summary>What a run showed: every window opened (in order) and the one open at the end.</summary>
        public sealed class Screen
        {
            public readonly List<string> Opened = new List<string>();
            public readonly List<string> Open = new List<string>();
            public int Frames;
        }

        public static int Main(string[] args)
        {
            var options = new Options();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "--meta": options.Meta = args[++i]; break;
                    case "--local": options.Local = true; break;
                    case "--online": options.Local = false; break;
                    case "--frames": options.Frames = int.Parse(args[++i], CultureInfo.InvariantCulture); break;
                    case "--input": options.InputFile = args[++i]; break;
                    case "--until": options.Until = args[++i]; break;
                    case "--data": options.DataFolder = args[++i]; break;
                    case "--development": options.DevelopmentBuild = true; break;
                    case "--platform-user": options.PlatformUser = args[++i]; break;
                    default:
                        Console.Error.WriteLine("unknown option " + args[i]);
                        return 2;
                }
            }
            var screen = Run(options, Console.Out);
            Console.WriteLine("frame " + screen.Frames + ": stopped; open: " + string.Join(", ", screen.Open));
            // The player's process ends when it stops, whatever threads the game left: a development build's console
            // thread (JniDispatcher's "JNI Helper", a foreground thread) waits for work for ever and would hold it open.
            Environment.Exit(0);
            return 0;
        }

        public static Screen Run(Options options, TextWriter output)
        {
            string baseDir = AppContext.BaseDirectory;
            Application.SetDataPaths(options.DataFolder ?? Path.Combine(baseDir, "PersistentData"),
                Path.Combine(baseDir, "StreamingAssets"), Path.Combine(baseDir, "Resources"));

            var metaConfig = Resources.Load<MetaConnectionConfig>("Configs/MetaConnectionConfig");
            if (options.Meta != null) metaConfig._endpoint = options.Meta;
            var localType = FindType(LocalSimulationConfigType);
            var localConfig = localType != null ? Resources.Load("LocalSimulationConfig", localType) : null;
            var enabled = localConfig != null ? localConfig.GetType().GetField("Enabled") : null;
            if (options.Local.HasValue && enabled != null) enabled.SetValue(localConfig, options.Local.Value);
            bool local = enabled != null && (bool)enabled.GetValue(localConfig);

            SceneManager.Clear();
            SceneManager.RegisterScene("Prelauncher", () => BuildScene("Prelauncher"));
            SceneManager.RegisterScene("LauncherScene", () => BuildScene("LauncherScene"));
            foreach (string map in MapNames())
            {
                SceneManager.RegisterScene(map, () =>
                {
                    var context = BuildScene("Match");
                    if (local) Object.Instantiate(Resources.Load<GameObject>("Scenes/LocalSimulation"), context.transform).name = "LocalSimulation";
                });
            }

            var taps = options.InputFile != null ? ReadTaps(options.InputFile) : new List<KeyValuePair<int, string>>();
            var screen = new Screen();
            var shown = new Dictionary<View, string>();
            output.WriteLine("meta " + metaConfig._endpoint + ", " + (local ? "local" : "online") + " matches");
            bool paced = EngineLoop.Paced, debugBuild = UnityEngine.Debug.isDebugBuild;
            float step = EngineLoop.FixedStep;
            // A release player unless a development build is asked for: only then the debug-only installers join.
            UnityEngine.Debug.isDebugBuild = options.DevelopmentBuild;
            EngineLoop.Paced = true;
            EngineLoop.FixedStep = 1f / 60f;
            // The device's sign-in dialog: the platform user it signs in (its id stands for its id token too).
            PS.Auth.Auth.SetAvailableUser(options.PlatformUser != null ? new PS.Auth.LocalUser(options.PlatformUser, options.PlatformUser, options.PlatformUser) : null);
            try
            {
                SceneManager.LoadScene(0);
                while (screen.Frames < options.Frames && !EngineLoop.QuitRequested)
                {
                    if (taps.Count > 0 && taps[0].Key <= screen.Frames && Tap(taps[0].Value, screen.Frames, output)) taps.RemoveAt(0);
                    EngineLoop.Frame();
                    screen.Frames++;
                    Report(screen, shown, output);
                    if (options.OnFrame != null) options.OnFrame(screen);
                    if (options.Until != null && screen.Open.Contains(options.Until)) break;
                }
            }
            finally
            {
                EngineLoop.Paced = paced;
                EngineLoop.FixedStep = step;
                UnityEngine.Debug.isDebugBuild = debugBuild;
            }
            return screen;
        }

        private static GameObject BuildScene(string name)
        {
            var scene = Object.Instantiate(Resources.Load<GameObject>("Scenes/" + name));
            scene.name = "SceneContext";
            return scene;
        }

        private static IEnumerable<string> MapNames()
        {
            var names = new List<string>();
            var matchmaking = Resources.Load<MatchmakingConfig>("MatchmakingConfig");
            if (matchmaking != null && !string.IsNullOrEmpty(matchmaking.MapName)) names.Add(matchmaking.MapName);
            var maps = Path.Combine(Application.ResourcesRoot, "Maps");
            if (Directory.Exists(maps)) names.AddRange(Directory.GetFiles(maps).Select(f => Path.GetFileName(f).Split('.')[0]));
            return names.Distinct();
        }

        private static Type FindType(string fullName)
        {
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName)).FirstOrDefault(t => t != null);
        }

        private static List<KeyValuePair<int, string>> ReadTaps(string file)
        {
            var taps = new List<KeyValuePair<int, string>>();
            foreach (var raw in File.ReadAllLines(file))
            {
                var line = raw.Split('#')[0].Trim();
                if (line.Length == 0) continue;
                int space = line.IndexOf(' ');
                taps.Add(new KeyValuePair<int, string>(int.Parse(line.Substring(0, space), CultureInfo.InvariantCulture), line.Substring(space + 1).Trim()));
            }
            return taps;
        }

        private static string WindowName(View view)
        {
            return view.gameObject.name.Replace("(Clone)", "");
        }

        /// <summary>Plays a tap once its window is open (false: not yet), as a player taps what the screen shows.</summary>
        private static bool Tap(string tap, int frame, TextWriter output)
        {
            if (tap.StartsWith("cvar ")) return SetConsoleVariable(tap, frame, output);
            if (tap.StartsWith("signal "))
            {
                output.WriteLine("frame " + frame + ": tap " + tap);
                var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).First(t => t.Name == tap.Substring(7).Trim());
                var context = Object.FindObjectsOfType<SceneContext>().Select(c => c.Container).FirstOrDefault() ?? ProjectContext.Instance.Container;
                var signal = context.Resolve(type);
                var dispatch = type.GetMethod("Dispatch", Type.EmptyTypes) ?? type.GetMethod("Fire", Type.EmptyTypes);
                dispatch.Invoke(signal, null);
                return true;
            }
            int dot = tap.IndexOf('.');
            var window = Object.FindObjectsOfType<View>().FirstOrDefault(v => WindowName(v) == tap.Substring(0, dot));
            var viewModel = window != null ? ViewModelOf(window) : null;
            if (viewModel == null) return false;
            var member = tap.Substring(dot + 1);
            // A path through bound view models first: "InventoryViewModel.InventoryItemViewModels[1].OnClick".
            string[] path = member.Split('=')[0].Split('.');
            for (int i = 0; i < path.Length - 1 && viewModel != null; i++)
            {
                string[] part = path[i].TrimEnd(']').Split('[');
                viewModel = viewModel.GetType().GetProperty(part[0]).GetValue(viewModel);
                if (part.Length > 1) viewModel = ((IEnumerable)viewModel).Cast<object>().ElementAtOrDefault(int.Parse(part[1], CultureInfo.InvariantCulture));
            }
            if (viewModel == null) return false;
            member = member.Substring(member.Split('=')[0].LastIndexOf('.') + 1);
            output.WriteLine("frame " + frame + ": tap " + tap);
            int eq = member.IndexOf('=');
            if (eq >= 0)
            {
                var property = viewModel.GetType().GetProperty(member.Substring(0, eq));
                property.SetValue(viewModel, Value(member.Substring(eq + 1), property.PropertyType));
            }
            else
                viewModel.GetType().GetMethod(member, Type.EmptyTypes).Invoke(viewModel, null);
            return true;
        }

        /// <summary>
        /// The console overlay's part (it stands over a development build): the player sets a variable by its name,
        /// and the overlay sends the game's listener the variable's id and value, as the native console does.
        /// </summary>
        private static bool SetConsoleVariable(string tap, int frame, TextWriter output)
        {
            var console = ProjectContext.HasInstance ? ProjectContext.Instance.Container.TryResolve<ILunarConsole>() as LunarConsoleRegistry : null;
            var listener = Object.FindObjectOfType<LunarNativeListener>();
            if (console == null || console.Registry == null || listener == null) return false;
            string[] nameValue = tap.Substring(5).Split(new[] { '=' }, 2);
            var variable = console.Registry.FindVariable(nameValue[0].Trim());
            output.WriteLine("frame " + frame + ": tap " + tap);
            listener.SendMessage("NativeMessageCallback", "name:console_variable_set\nid:" + variable.Id + "\nvalue:" + nameValue[1].Trim());
            return true;
        }

        /// <summary>A tap's value as the property takes it: a Vector2 (a stick) from "x,y", anything else by Convert.</summary>
        private static object Value(string text, Type type)
        {
            if (type != typeof(Vector2)) return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
            float[] xy = text.Split(',').Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            return new Vector2(xy[0], xy[1]);
        }

        private static object ViewModelOf(View view)
        {
            var provider = view.GetComponent<IViewModelProvider>();
            return provider != null ? provider.GetViewModel() : null;
        }

        private static void Report(Screen screen, Dictionary<View, string> shown, TextWriter output)
        {
            var open = Object.FindObjectsOfType<View>();
            foreach (var gone in shown.Keys.Where(v => !open.Contains(v)).ToList())
            {
                output.WriteLine("frame " + screen.Frames + ": close " + (gone ? WindowName(gone) : "(destroyed window)"));
                shown.Remove(gone);
            }
            foreach (var view in open)
            {
                string values = Show(ViewModelOf(view), 0);
                string before;
                if (!shown.TryGetValue(view, out before))
                {
                    output.WriteLine("frame " + screen.Frames + ": open  " + WindowName(view) + " " + values);
                    screen.Opened.Add(WindowName(view));
                }
                else if (before != values)
                {
                    output.WriteLine("frame " + screen.Frames + ": shows " + WindowName(view) + " " + values);
                }
                shown[view] = values;
            }
            screen.Open.Clear();
            screen.Open.AddRange(open.Select(WindowName));
        }

        /// <summary>The values a view model shows: its bound properties, plain values only, nested view models inside braces
        /// (three levels), a list's rows inside brackets.</summary>
        private static string Show(object value, int depth)
        {
            if (value == null) return "-";
            if (value is string) return "\"" + value + "\"";
            if (value is Object unityObject) return unityObject ? unityObject.name : "-";
            var type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is decimal) return Convert.ToString(value, CultureInfo.InvariantCulture);
            if (type.Namespace == "UnityEngine" && type.IsValueType) return value.ToString();
            if (value is IEnumerable items)
            {
                var list = items.Cast<object>().ToList();
                // A list is no level of its own: its rows print with their values, as deep as the list stands.
                return "[" + string.Join(", ", list.Take(6).Select(i => Show(i, depth))) + (list.Count > 6 ? ", ... " + list.Count : "") + "]";
            }
            if (!(value is ViewModel) || depth > 2) return null;
            var parts = new List<string>();
            foreach (var property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (!property.CanRead || property.GetIndexParameters().Length > 0 || !property.IsDefined(typeof(BindingAttribute), true)) continue;
                string shown;
                try
                {
                    shown = Show(property.GetValue(value), depth + 1);
                }
                catch (TargetInvocationException)
                {
                    continue;
                }
                if (shown != null) parts.Add(property.Name + "=" + shown);
            }
            return "{" + string.Join(", ", parts) + "}";
        }
    }
}
