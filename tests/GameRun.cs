using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json.Nodes;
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
		/// Fixes the game's random draws (UnityEngine.Random.InitState) in Play; without it they differ at each start.
		public int? Seed { get; init; }
		/// The seed whose draws the tests that need a fixed draw were written for.
		public const int FixedSeed = 20240611;

		public GameRun(string dataPath = null)
		{
			DataPath = dataPath ?? Directory.CreateTempSubdirectory("game-").FullName;
		}

		/// Runs the start with these commands, one a line, where a line "sleep S" lets S seconds of the
		/// machine's clock pass (the game's timestamps read it); returns what it printed.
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
				if (Seed != null)
					game.GetType("UnityEngine.Random").GetMethod("InitState").Invoke(null, new object[] { Seed.Value });
				Console.SetOut(writer);
				string[] args = scene == null ? new string[0] : new[] { scene };
				game.GetType("Player").GetMethod("Run").Invoke(null, new object[] { args, new RealTime(commands), writer });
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
			if (!doc.RootElement.TryGetProperty(key, out var entry)) return "";
			foreach (var v in entry.EnumerateObject())	// {"int": 1}, {"float": 1.5} or {"string": "x"}
				return v.Value.ValueKind == System.Text.Json.JsonValueKind.String ? v.Value.GetString() : v.Value.GetRawText();
			return "";
		}

		public int PrefInt(string key) => int.TryParse(Pref(key), out int n) ? n : 0;

		/// Runs the start as its own process under Debian's faketime, the machine's clock reading
		/// `fakeTime` (e.g. "2026-12-12 12:00:00"); fails when faketime is not installed.
		public string PlayAt(string fakeTime, string commands, string server = null)
		{
			string faketime = (Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator)
				.Select(d => Path.Combine(d, "faketime")).FirstOrDefault(File.Exists);
			Assert.True(faketime != null, "faketime is not installed (Debian package faketime; .ci/run installs it)");
			var info = new System.Diagnostics.ProcessStartInfo(faketime)
			{
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
			};
			foreach (string a in new[] { fakeTime, "dotnet", GameDll }) info.ArgumentList.Add(a);
			info.Environment["GAME_DATA_PATH"] = DataPath;
			if (server != null) info.Environment["GAME_SERVER"] = server;
			using var process = System.Diagnostics.Process.Start(info);
			var error = process.StandardError.ReadToEndAsync();
			process.StandardInput.Write(commands);
			process.StandardInput.Close();
			Output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();
			Output += error.Result;
			return Output;
		}

		static AssemblyLoadContext serverContext;

		/// Starts the studio server stand-in (stubs/Server) on a free loopback port, in its own load
		/// context, keeping its files (feedback.txt, an optional settings.json) in `folder`;
		/// returns its base URL for Play's `server`. StopServer stops it.
		public static string StartServer(string folder)
		{
			StopServer();
			var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			probe.Start();
			int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			serverContext = new AssemblyLoadContext("server", isCollectible: true);
			serverContext.LoadFromAssemblyPath(GameDll).GetType("StudioServer").GetMethod("Start").Invoke(null, new object[] { port, folder });
			return "http://127.0.0.1:" + port;
		}

		public static void StopServer()
		{
			if (serverContext == null) return;
			serverContext.Assemblies.First().GetType("StudioServer").GetMethod("Stop").Invoke(null, null);
			serverContext.Unload();
			serverContext = null;
		}

		/// The lines of a run's output that contain a text.
		public static IEnumerable<string> Lines(string text, string contains) =>
			text.Split('\n').Where(l => l.Contains(contains));

		// ------------------------------------------------------------------ command scripts

		/// The splash, played to its end.
		public const string Splash = "wait 3\ncall AnimationEventHelper AnimationEvent_OnSplashEnded\n";
		/// A later launch: the splash, then the menu on the heroes.
		public const string Launch = Splash + "wait 3\n";

		/// First launch: the splash, then the quiz with these answers, up to its outro.
		public static string Quiz(params int[] answers) =>
			Splash + "wait 1\ncall PanelQuiz Trigger_ButtonClick_StartQuiz\nwait 1\n" +
			string.Concat(answers.Select(a => $"call PanelQuiz Trigger_ButtonClick_ChooseAnswer {a}\nwait 1\n"));

		/// First launch into the menu: the quiz answered 0 five times (SCHOOL_1, hero ron), then the heroes panel.
		public static readonly string QuizToMenu = Quiz(0, 0, 0, 0, 0) + "call PanelQuiz Trigger_ButtonClick_StartGame\nwait 3\n";

		// ------------------------------------------------------------------ what `show` printed

		/// Every `show` of a run, in order: its lines, one object a line (`/Path/To/Object`, then ` "text"`
		/// when it has a Text), starting at the persistent root /Manager.
		public static string[][] Screens(string output)
		{
			var screens = new List<string[]>();
			string[] lines = output.Split('\n');
			for (int i = 0; i < lines.Length; i++)
				if (lines[i] == "/Manager")
					screens.Add(lines.Skip(i + 1).TakeWhile(l => l.StartsWith("/") && l != "/Manager").Prepend("/Manager").ToArray());
			return screens.ToArray();
		}

		// A shown object's line: its path, and its text (null when it has no Text).
		static (string path, string text) Parse(string line)
		{
			int q = line.IndexOf(" \"");
			return q < 0 || line.Length < q + 3 || !line.EndsWith("\"") ? (line, null) : (line.Substring(0, q), line.Substring(q + 2, line.Length - q - 3));
		}

		// The shown objects at `path`: from the root ("/Canvas/PanelUpper") the object itself; any other
		// ("Text_Status", "PanelShop/Text_Price") those whose path ends in it.
		static IEnumerable<(string path, string text)> At(IEnumerable<string> lines, string path) =>
			lines.Where(l => l.StartsWith("/")).Select(Parse)
				.Where(o => path.StartsWith("/") ? o.path == path : o.path.EndsWith("/" + path));

		/// Whether the object at `path` is on a screen (or in any part of the output).
		public static bool Shown(string[] screen, string path) => At(screen, path).Any();
		public static bool Shown(string output, string path) => Shown(output.Split('\n'), path);

		/// The texts the objects at `path` show, in order.
		public static IEnumerable<string> Texts(string[] screen, string path) =>
			At(screen, path).Where(o => o.text != null).Select(o => o.text);

		/// The text the last object at `path` shows, null when none shows one.
		public static string Text(string[] screen, string path) => Texts(screen, path).LastOrDefault();
		public static string Text(string output, string path) => Text(output.Split('\n'), path);

		// ------------------------------------------------------------------ saved prefs

		/// Sets a saved PlayerPrefs value between two runs, as the engine writes it: {"int": 1}, {"float": 1.5}
		/// or {"string": "x"} by the value's type.
		public void SavePref(string key, object value)
		{
			string file = Path.Combine(DataPath, "prefs.json");
			var prefs = JsonNode.Parse(File.ReadAllText(file)).AsObject();
			string kind = value switch { int => "int", float => "float", string => "string", _ => throw new ArgumentException(key + ": " + value) };
			prefs[key] = new JsonObject { [kind] = JsonValue.Create(value) };
			File.WriteAllText(file, prefs.ToJsonString());
		}

		/// The keys of the saved PlayerPrefs that start with a prefix.
		public string[] PrefKeys(string prefix = "") =>
			JsonNode.Parse(File.ReadAllText(Path.Combine(DataPath, "prefs.json"))).AsObject().Select(p => p.Key).Where(k => k.StartsWith(prefix)).ToArray();

		sealed class RealTime : TextReader
		{
			readonly StringReader lines;
			public RealTime(string commands) { lines = new StringReader(commands); }
			public override string ReadLine()
			{
				string line = lines.ReadLine();
				for (; line != null && line.StartsWith("sleep "); line = lines.ReadLine())
					System.Threading.Thread.Sleep(TimeSpan.FromSeconds(double.Parse(line.Substring(6), System.Globalization.CultureInfo.InvariantCulture)));
				return line;
			}
		}
	}
}
