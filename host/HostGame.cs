/*
 * Reads the host's start-up settings and boots the game with them. HostSettings fills its fields
 * from environment variables as it is constructed. Parse then lets command-line flags overwrite
 * those values and picks up one commands file. Boot must run before any command: it resets Engine,
 * points the save and AVClient folders at the chosen directories, registers layers, prefabs and
 * the three scenes, and loads scene 0. After that, Run passes each typed line to Commands.
 */
using System;
using System.IO;
using System.Text;
using LeanCloud;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// The start's settings: command line first, then environment variables, then defaults.
    /// </summary>
    public class HostSettings
    {
        public const string Usage = "usage: Host [--save DIR] [--backend DIR] [--offline] [--language English|Chinese|Japanese] [--irc HOST:PORT] [--seed N] [commands-file]";

        /// <summary>
        /// Field initializers run before the constructor body, so every default is read from the
        /// environment first, and each flag that Parse handles replaces it.
        /// </summary>
        public string SaveFolder = Env("GAME_SAVE", "save");
        public string BackendFolder = Env("GAME_BACKEND", "backend");
        /// <summary>
        /// Only the exact value '1' turns offline mode on, and '--offline' can only turn it on.
        /// </summary>
        public bool Offline = Env("GAME_OFFLINE", "") == "1";
        public string Language = Env("GAME_LANGUAGE", "English");
        public string IrcHost = "127.0.0.1";
        public int IrcPort = 6667;
        /// <summary>
        /// Null unless --seed is given; no environment variable sets it.
        /// </summary>
        public int? Seed;

        public HostSettings()
        {
            SetIrc(Env("GAME_IRC", "127.0.0.1:6667"));
        }

        static string Env(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            // An unset variable and an empty one both give the fallback.
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        void SetIrc(string hostPort)
        {
            // Splits at the last colon, so 'host:7000' gives host 'host' and port 7000. A text
            // without a colon replaces only the host and keeps the port, and a port that is not an
            // integer makes int.Parse throw.
            int colon = hostPort.LastIndexOf(':');
            IrcHost = colon < 0 ? hostPort : hostPort.Substring(0, colon);
            if (colon >= 0)
            {
                IrcPort = int.Parse(hostPort.Substring(colon + 1));
            }
        }

        /// <summary>
        /// Walks the arguments once. A flag that takes a value reads the next word verbatim, even
        /// if it starts with '--', and i++ skips that word. One word without '--' may name the
        /// commands file; a second such word or an unknown flag throws an ArgumentException.
        /// commandFile stays null when no file is given.
        /// </summary>
        public static HostSettings Parse(string[] args, out string commandFile)
        {
            HostSettings settings = new HostSettings();
            commandFile = null;
            for (int i = 0; i < args.Length; i++)
            {
                string value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--save": settings.SaveFolder = Need(value, args[i]); i++; break;
                    case "--backend": settings.BackendFolder = Need(value, args[i]); i++; break;
                    case "--offline": settings.Offline = true; break;
                    case "--language": settings.Language = Need(value, args[i]); i++; break;
                    case "--irc": settings.SetIrc(Need(value, args[i])); i++; break;
                    case "--seed": settings.Seed = int.Parse(Need(value, args[i])); i++; break;
                    default:
                        if (args[i].StartsWith("--") || commandFile != null)
                        {
                            throw new ArgumentException("unknown argument " + args[i]);
                        }
                        commandFile = args[i];
                        break;
                }
            }
            return settings;
        }

        static string Need(string value, string name)
        {
            if (value == null)
            {
                throw new ArgumentException(name + " needs a value");
            }
            return value;
        }
    }

    /// <summary>
    /// Does what the Unity player does for the game: settings, layers, scenes, prefabs, frames.
    /// </summary>
    public static class HostGame
    {
        public static HostSettings Settings;
        /// <summary>Everything the game logged since Boot, one line each.</summary>
        public static readonly StringBuilder Log = new StringBuilder();

        public static bool HasQuit
        {
            get { return Engine.HasQuit; }
        }

        public static void Boot(HostSettings settings)
        {
            // Engine.Reset runs before anything is registered. Layers are registered before
            // prefabs, so lookups such as LayerMask.NameToLayer("Terrain") resolve while prefabs
            // are built. Scene 0 is loaded only once all three scenes are registered.
            Settings = settings;
            Engine.Reset();
            Log.Clear();
            // Only the text of each message is kept; the stack trace and log type are dropped.
            Application.logMessageReceived += (text, stack, type) => Log.AppendLine(text);
            Engine.SaveFolder = Path.GetFullPath(settings.SaveFolder);
            // The name must match a SystemLanguage member exactly, including case, or Enum.Parse
            // throws.
            Engine.SystemLanguage = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), settings.Language);
            Engine.InternetReachability = settings.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
            if (settings.Seed.HasValue)
            {
                Engine.RandomSeed = settings.Seed;
            }
            AVClient.StorageFolder = Path.GetFullPath(settings.BackendFolder);
            // AVClient's device data shares the game's save folder, while its stored data lives in
            // the backend folder.
            AVClient.DeviceFolder = Engine.SaveFolder;
            RegisterLayers();
            Prefabs.RegisterAll();
            Engine.RegisterScene(0, "Loading", LoadingScene.Build);
            Engine.RegisterScene(1, "Base", BaseScene.Build);
            Engine.RegisterScene(2, "Game", BattleScene.Build);
            Engine.LoadScene(0);
        }

        /// <summary>The project's user layers, as its settings name them.</summary>
        static void RegisterLayers()
        {
            // Numbering starts at 8, the first user layer; the battle prefabs look these layers up
            // by name.
            Engine.RegisterLayer(8, "Camp");
            Engine.RegisterLayer(9, "A");
            Engine.RegisterLayer(10, "B");
            Engine.RegisterLayer(11, "Terrain");
            Engine.RegisterLayer(12, "Missile");
            Engine.RegisterLayer(13, "GUI");
        }

        /// <summary>Runs one typed command and returns what it prints.</summary>
        public static string Run(string line)
        {
            return Commands.Execute(line);
        }
    }
}
