using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// One run of the game through the start (stubs/Player), in a fresh load context so that the
	/// game's static singletons start fresh, on its own persistentDataPath.
	public sealed class GameRun
	{
		static readonly string GameDll = Path.Combine(AppContext.BaseDirectory, "Game.dll");

		public string DataPath { get; }
		public string Output { get; private set; } = "";

		public GameRun(string dataPath = null)
		{
			DataPath = dataPath ?? Directory.CreateTempSubdirectory("game-").FullName;
		}

		/// Runs the start with these commands, one a line; returns what it printed.
		public string Play(string commands, string scene = null, bool storePays = false, string server = null)
		{
			var context = new AssemblyLoadContext("run", isCollectible: true);
			var oldOut = Console.Out;
			var writer = new StringWriter();
			Environment.SetEnvironmentVariable("GAME_SERVER", server);
			try
			{
				var game = context.LoadFromAssemblyPath(GameDll);
				game.GetType("UnityEngine.EngineLoop").GetProperty("DataPath").SetValue(null, DataPath);
				if (storePays)
					game.GetType("UnityEngine.Purchasing.UnityPurchasing").GetField("StandInPays").SetValue(null, true);
				Console.SetOut(writer);
				var run = game.GetType("Player").GetMethod("Run");
				string[] args = scene == null ? new string[0] : new[] { scene };
				run.Invoke(null, new object[] { args, new StringReader(commands), writer });
			}
			finally
			{
				Console.SetOut(oldOut);
				Environment.SetEnvironmentVariable("GAME_SERVER", null);
				context.Unload();
			}
			Output = writer.ToString();
			return Output;
		}

		/// The saved PlayerPrefs value of a key, as text ("" when absent).
		public string Pref(string key)
		{
			string file = Path.Combine(DataPath, "prefs.json");
			if (!File.Exists(file)) return "";
			var doc = System.Text.Json.JsonDocument.Parse(File.ReadAllText(file));
			return doc.RootElement.TryGetProperty(key, out var v) ? (v.ValueKind == System.Text.Json.JsonValueKind.String ? v.GetString() : v.ToString()) : "";
		}

		public int PrefInt(string key) => int.TryParse(Pref(key), out int n) ? n : 0;

		/// The lines of the last `show` before the n-th-from-last show block, i.e. the printed screen.
		public static IEnumerable<string> Lines(string text, string contains) =>
			text.Split('\n').Where(l => l.Contains(contains));
	}
}
