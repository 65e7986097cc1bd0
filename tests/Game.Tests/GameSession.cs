using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using Evolution.Host;

namespace Game.Tests
{
    /// <summary>
    /// The game, started once for the test run through the host as a device starts it (the game keeps its state in
    /// statics, so every test sees the same running game, and every test that changes a screen goes back to the one it
    /// found). Its data folder is a fresh temporary one.
    /// </summary>
    public static class GameSession
    {
        public static readonly StringWriter Log = new StringWriter();
        public static GameHost Host { get; private set; }
        public static string DataDirectory { get; private set; }

        [ModuleInitializer]
        internal static void Start()
        {
            DataDirectory = Path.Combine(Path.GetTempPath(), "evolution-tests-" + Guid.NewGuid().ToString("N"));
            Host = new GameHost(DataDirectory, Log);
            Host.Start();
        }

        /// <summary>A copy of the running game's data folder (save file, preferences), to start the program again on.</summary>
        public static string CopyOfData()
        {
            string copy = Path.Combine(Path.GetTempPath(), "evolution-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(copy);
            foreach (string file in Directory.GetFiles(DataDirectory))
                File.Copy(file, Path.Combine(copy, Path.GetFileName(file)));
            return copy;
        }

        /// <summary>Runs the host's typed commands, one a line, and returns what the log gained meanwhile.</summary>
        public static string Run(params string[] commands)
        {
            int before = Log.GetStringBuilder().Length;
            foreach (string command in commands) Host.Execute(command);
            return Log.GetStringBuilder().ToString(before, Log.GetStringBuilder().Length - before);
        }
    
        /// <summary>
        /// Starts the program again, as a player would, in its own process on the given data folder, runs the
        /// commands and returns what it printed.
        /// </summary>
        public static string RunProgram(string dataDirectory, params string[] commands) { return RunProgram(dataDirectory, null, commands); }

        /// <summary>The same, with environment settings for the program (e.g. the database's).</summary>
        public static string RunProgram(string dataDirectory, System.Collections.Generic.IDictionary<string, string> environment, params string[] commands)
        {
            string script = Path.GetTempFileName();
            File.WriteAllLines(script, commands);
            var start = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            if (environment != null)
                foreach (var setting in environment) start.Environment[setting.Key] = setting.Value;
            foreach (string arg in new[] { Path.Combine(AppContext.BaseDirectory, "Host.dll"), "--data", dataDirectory, script })
                start.ArgumentList.Add(arg);
            using (Process process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                File.Delete(script);
                return output;
            }
        }
    }
}
