/*
 * Checks the menu's splash, quiz, tabs, popups, settings and suggestion form by feeding a GameRun
 * a script of commands (wait, show, call, quit) and reading back the screens it prints and the
 * prefs it saves. A GameRun keeps its prefs between Play calls, so a second Play on the same run
 * is a relaunch of an existing player. Expected values such as quiz points, default heroes and
 * school mottos are read from the shipped JSON data rather than written into the tests. Tests that
 * need the server start it on a temporary folder and stop it in a finally block, so a failing run
 * cannot leave it running.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using Xunit;
using static Tests.GameRun;

namespace Tests
{
	/// Issue 5: the menu's splash, quiz, tabs, popups, settings and suggestion form (J19–J23, J25,
	/// J26, J30, J31, J34, J48), each driven through the Player.
	public class MenuTests
	{
		/// <summary>
		/// Points at the copy of Assets/Resources in the test output folder, which the quiz and
		/// data helpers read.
		/// </summary>
		static readonly string Resources = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

		// ------------------------------------------------------------------ helpers

		// A player who has taken the quiz and entered the menu once; the next Play is a relaunch.
		static GameRun PlayerInMenu()
		{
			// The quiz and first menu entry are played here, so the caller's own Play starts from
			// the relaunch path: splash, then doors, then the menu.
			var run = new GameRun();
			run.Play(QuizToMenu + "quit\n");
			return run;
		}

		// The index `call Type#n` takes for the object at `path` on this screen: every object has one
		// RectTransform; only objects printed with a text have a Text.
		static int Index(string[] screen, string path, bool texts) =>
			screen.Where(l => !texts || l.Contains(" \"")).TakeWhile(l => l != path && !l.StartsWith(path + " \"")).Count();

		// The points each school gets from these answers, as the shipped quiz data gives them.
		static int[] SchoolPoints(int[] answers)
		{
			// Reads the top-level "questions" array; answers[q] indexes into question q's answers,
			// so answers must not be longer than the question list.
			var questions = JsonDocument.Parse(File.ReadAllText(Path.Combine(Resources, "Data", "Lang_English.txt"))).RootElement.GetProperty("questions");
			// Four schools; index s holds school s+1, matching the "SCHOOL_" + (index + 1) ids
			// used by the tests.
			var points = new int[4];
			for (int q = 0; q < answers.Length; q++)
			{
				var values = questions[q].GetProperty("answers")[answers[q]].GetProperty("values");
				// Each chosen answer's "values" array adds one number per school. For example,
				// with two answers whose values are [1,0,2,0] and [0,3,0,1], the result is
				// [1,3,2,1].
				for (int s = 0; s < 4; s++) points[s] += values[s].GetInt32();
			}
			return points;
		}

		static string ShippedData(string list, string idKey, string id, string key)
		{
			// Finds the first entry of the named list whose idKey equals id and returns its key as
			// a string; First throws if no entry matches.
			var data = JsonDocument.Parse(File.ReadAllText(Path.Combine(Resources, "Data", "Data.txt"))).RootElement;
			return data.GetProperty(list).EnumerateArray().First(e => e.GetProperty(idKey).GetString() == id).GetProperty(key).GetString();
		}

		// ------------------------------------------------------------------ one test a job

		[Fact] // J19
		public void SplashOpensTheQuizFirstAndTheHeroesOnceTheQuizIsDone()
		{
			var fresh = new GameRun();
			// On a fresh run the splash is still showing after 3 s, and the test ends it by
			// calling its animation event itself. The second screen, 1 s later, must be the quiz
			// intro, not the heroes.
			string output = fresh.Play("wait 3\nshow\ncall AnimationEventHelper AnimationEvent_OnSplashEnded\nwait 1\nshow\nquit\n");
			Assert.True(Shown(Screens(output)[0], "/Canvas/Splash"));
			var quiz = Screens(output)[1];
			Assert.False(Shown(quiz, "/Canvas/Splash"));
			Assert.True(Shown(quiz, "/Canvas/PanelQuiz/GO_Intro"));
			Assert.False(Shown(quiz, "/Canvas/PanelChars"));

			var run = PlayerInMenu();
			// For a player who finished the quiz, the screen at 0.1 s after the splash catches the
			// door animation with the heroes still hidden. The screen 3 s later is the menu.
			output = run.Play(Splash + "wait 0.1\nshow\nwait 3\nshow\nquit\n");
			var closing = Screens(output)[0];
			Assert.True(Shown(closing, "/Canvas/PanelDoorMenu/GO_Doors"));
			Assert.False(Shown(closing, "/Canvas/PanelChars"));
			var menu = Screens(output)[1];
			Assert.True(Shown(menu, "/Canvas/PanelChars"));
			Assert.True(Shown(menu, "/Canvas/PanelTab"));
			Assert.False(Shown(menu, "/Canvas/PanelQuiz"));
			Assert.False(Shown(menu, "/Canvas/PanelDoorMenu/GO_Doors"));
		}

		[Fact] // J21
		public void QuizPicksTheTopSchoolOpensItsHeroWandAndSpellAndLeadsToTheMenu()
		{
			// Answer indexes per question; the expected school is derived from the data, not
			// assumed.
			int[] answers = { 0, 0, 0, 3, 0 };
			int[] points = SchoolPoints(answers);
			// IndexOf returns the first maximum, so a tie resolves to the lower-numbered school;
			// the 1-based result becomes the "SCHOOL_n" id.
			int school = Array.IndexOf(points, points.Max()) + 1;
			string hero = ShippedData("Schools", "schoolID", "SCHOOL_" + school, "defaultCharID");
			// The "modo" list is 0-based, so school n uses entry n-1.
			string modo = JsonDocument.Parse(File.ReadAllText(Path.Combine(Resources, "Data", "Lang_English.txt"))).RootElement.GetProperty("modo")[school - 1].GetString();

			var run = new GameRun();
			// Three screens: the outro before the hero-appeared event, the outro after it, and the
			// menu 3 s after Start.
			string output = run.Play(Quiz(answers) + "show\ncall AnimationEventHelper AnimationEvent_OnQuizCharAppeared\nshow\n" +
				"call PanelQuiz Trigger_ButtonClick_StartGame\nwait 3\nshow\nquit\n");
			var outro = Screens(output)[0];
			Assert.Equal(modo.ToUpper(), Texts(outro, "/Canvas/PanelQuiz/GO_Outro/Text_SchoolText").Single());
			string model = $"/Canvas/PanelQuiz/GO_Outro/GO_CharSpawnPoint/ItemChar_{hero}(Clone)";
			// The hero model is spawned already but hidden until the animation event fires.
			Assert.False(Shown(outro, model));
			Assert.True(Shown(Screens(output)[1], model));
			var menu = Screens(output)[2];
			Assert.True(Shown(menu, "/Canvas/PanelChars"));
			Assert.False(Shown(menu, "/Canvas/PanelQuiz"));

			// The quiz unlocks the hero, that hero's current wand and the current spell, and marks
			// the quiz done so later launches skip it.
			Assert.Equal("SCHOOL_" + school, run.Pref("PlayerSchool"));
			Assert.Equal(hero, run.Pref("CurrentChar"));
			Assert.Equal("Opened", run.Pref("Char_" + hero));
			Assert.Equal("Opened", run.Pref("Wand_" + run.Pref("CurrentWand_" + hero)));
			Assert.Equal("Opened", run.Pref("Spell_" + run.Pref("CurrentSpell")));
			Assert.Equal("1", run.Pref("IsQuizCompleted"));
		}

		[Fact] // J22, J30, J34
		public void TabsSwitchPanelsAfterTheDoorsCloseAndWandsAndSpellsGoBackToHeroes()
		{
			// Every check below demands that exactly one of these panels is shown.
			string[] panels = { "PanelChars", "PanelLocations", "PanelBoostsMenu", "PanelShop", "PanelWands", "PanelSpells" };
			// ButtonTab#n in the tab bar's order: BOOSTS, HEROES, LOCATIONS, BANK.
			var steps = new (string call, string panel)[]
			{
				("PanelTab Trigger_ButtonClick_SelectTab ButtonTab#2", "PanelLocations"),
				("PanelTab Trigger_ButtonClick_SelectTab ButtonTab#0", "PanelBoostsMenu"),
				("PanelTab Trigger_ButtonClick_SelectTab ButtonTab#3", "PanelShop"),
				("PanelTab Trigger_ButtonClick_SelectTab ButtonTab#1", "PanelChars"),
				("PanelChars Trigger_ButtonClick_OpenPanelWands", "PanelWands"),
				("PanelWands Trigger_ButtonClick_GoBack", "PanelChars"),
				("PanelChars Trigger_ButtonClick_OpenPanelSpells", "PanelSpells"),
				("PanelSpells Trigger_ButtonClick_GoBack", "PanelChars"),
			};
			var run = PlayerInMenu();
			// Each step prints two screens, one 0.1 s after the call and one 2 s later, so step i
			// owns screens 2i and 2i+1.
			string output = run.Play(Launch + string.Concat(steps.Select(s => $"call {s.call}\nwait 0.1\nshow\nwait 2\nshow\n")) + "quit\n");
			Assert.DoesNotContain("Exception", output);
			string before = "PanelChars";
			for (int i = 0; i < steps.Length; i++)
			{
				// While the doors close, the previous step's panel (the heroes for the first step)
				// must still be up.
				Assert.True(Shown(Screens(output)[2 * i], "/Canvas/" + before), steps[i].call + ": switched before the doors closed");
				var screen = Screens(output)[2 * i + 1];
				foreach (string panel in panels)
					Assert.True(Shown(screen, "/Canvas/" + panel) == (panel == steps[i].panel), steps[i].call + ": " + panel);
				before = steps[i].panel;
			}
		}

		[Fact] // J23
		public void BuyingWithoutCrystalsShowsTheAlertWhichOpensTheBank()
		{
			var run = PlayerInMenu();
			// Selects the hero in scroll slot 1 and tries crystals with a balance of 0. It then
			// presses the alert's button, which must hide the alert and switch to the bank tab.
			string output = run.Play(Launch + "call ScrollItemChar#1 OnPointerClick null\nwait 1\n" +
				"call PanelChars Trigger_ButtonClick_BuyWithCrystals\nwait 0.2\nshow\ncall PanelTab Trigger_ButtonClick_NotEnoughCurrency\nwait 2\nshow\nquit\n");
			var alert = Screens(output)[0];
			Assert.Equal("0", Texts(alert, "/Canvas/PanelUpper/Text_CrystalsValue").Single());
			Assert.Equal("NOT ENOUGH CRYSTALS!", Texts(alert, "/Canvas/PanelTab/GO_NotEnoughCurrency/Text").Single());
			var bank = Screens(output)[1];
			Assert.True(Shown(bank, "/Canvas/PanelShop"));
			Assert.False(Shown(bank, "/Canvas/PanelChars"));
			Assert.False(Shown(bank, "/Canvas/PanelTab/GO_NotEnoughCurrency"));
			// The failed purchase leaves the selected hero locked.
			Assert.Equal("Closed", run.Pref("Char_luna"));
		}

		[Fact] // J20
		public void NewGamePopupShowsOnFirstMenuLoadAndGoToOpensItsUrl()
		{
			var run = new GameRun();
			// Screens at 1 s, 3 s and right after GoTo: the popup appears on first menu load, and
			// GoTo both opens the link and closes the popup.
			string output = run.Play("wait 1\nshow\nwait 2\nshow\ncall PopUpNewGame Trigger_ButtonClick_GoTo\nshow\nquit\n");
			Assert.False(Shown(Screens(output)[0], "/Canvas/PopUpNewGame"));
			Assert.True(Shown(Screens(output)[1], "/Canvas/PopUpNewGame"));
			Assert.Contains("OpenURL https://www.studio.example/games/magic-heroes-3", output);
			Assert.False(Shown(Screens(output)[2], "/Canvas/PopUpNewGame"));
			// GoTo sets the counter straight to 2, which keeps the popup from coming back (see
			// NewGamePopupComesBackAfterOneCloseButNotAfterTwo).
			Assert.Equal("2", run.Pref("NewGamePopUpShown"));
		}

		[Fact] // J31
		public void HeroesShowTheForcedClickOverlayOnlyOnTheirFirstOpening()
		{
			var run = new GameRun();
			// The quiz run ends on the heroes panel with the overlay and records the FirstLoad
			// flag; the relaunch below must show the heroes without it.
			string output = run.Play(QuizToMenu + "show\nquit\n");
			Assert.True(Shown(Screens(output)[0], "/Canvas/PanelChars/Panel_ForceClick"));
			Assert.Equal("1", run.Pref("FirstLoad"));
			output = run.Play(Launch + "show\nquit\n");
			var again = Screens(output)[0];
			Assert.True(Shown(again, "/Canvas/PanelChars"));
			Assert.False(Shown(again, "/Canvas/PanelChars/Panel_ForceClick"));
		}

		[Fact] // J26
		public void OtherButtonBadgeFollowsTheServersStateAndTheClickClearsIt()
		{
			string folder = Directory.CreateTempSubdirectory("studio-").FullName;
			string alert = "/Canvas/ButtonOther/GO_Alert";
			// Looks up the badge's RectTransform index on a separate fresh run's screen; runs
			// repeat exactly, so the index holds in the real run.
			int n = Index(Screens(new GameRun().Play("wait 3\nshow\nquit\n"))[0], alert, false);
			// get_name is printed before each scale read, which ties the scale to the GO_Alert
			// object in the output.
			string scale = $"call RectTransform#{n} get_name\ncall RectTransform#{n} get_localScale\n";
			var run = new GameRun();
			try
			{
				// The shipped settings (version 2) say 1: shown; the badge reads it on the next launch.
				run.Play("wait 3\nquit\n", server: GameRun.StartServer(folder));
				string shown = run.Play("wait 3\n" + scale + "call ButtonOther Button_Click\n" + scale + "quit\n");
				Assert.Contains("get_name: ok GO_Alert", shown);
				// Scale is 1 before the click and 0 right after it, and the click stores
				// othersState 0, so the badge stays hidden on the next launch as well.
				Assert.Contains("get_localScale: ok (1.00, 1.00, 1.00)\ncall ButtonOther.Button_Click: ok\ncall RectTransform.get_name: ok GO_Alert\ncall RectTransform.get_localScale: ok (0.00, 0.00, 0.00)", shown);
				Assert.Equal("0", run.Pref("othersState"));
				Assert.Contains("get_localScale: ok (0.00, 0.00, 0.00)", run.Play("wait 3\n" + scale + "quit\n"));

				// A newer version saying 2: the badge pulses between 0.8 and 1.2.
				File.WriteAllText(Path.Combine(folder, "settings.json"), "{\"version\": 3, \"data\": {\"othersState\": 2}}");
				run.Play("wait 3\nquit\n", server: GameRun.StartServer(folder));
			}
			finally { GameRun.StopServer(); }
			// The server is already stopped, so this launch uses the stored othersState 2. Two
			// scale reads 0.2 s apart must both fall within 0.8–1.2 and must differ.
			string pulse = run.Play("wait 3\n" + scale + "wait 0.2\n" + scale + "quit\n");
			// Each line reads like "get_localScale: ok (0.95, 0.95, 0.95)"; splitting on '(' and
			// ',' leaves the x component at index 1, parsed with the invariant culture.
			var sizes = pulse.Split('\n').Where(l => l.Contains("get_localScale")).Select(l => float.Parse(l.Split('(', ',')[1], System.Globalization.CultureInfo.InvariantCulture)).ToArray();
			Assert.Equal(2, sizes.Length);
			Assert.All(sizes, s => Assert.InRange(s, 0.8f, 1.2f));
			Assert.NotEqual(sizes[0], sizes[1]);
		}

		[Fact] // J48
		public void SettingsSwitchMusicAndEffectsOffAndOn()
		{
			// Slider#0 is the music's, #1 the effects'. AudioSource#1 is the music the loader started
			// (#0 is the sound manager's silent item); #2 the effects' item, which the switches' click
			// sounds use.
			var run = PlayerInMenu();
			string output = run.Play(Launch +
				"call Slider#0 set_value 0\ncall AudioSource#1 get_volume\n" +
				"call Slider#0 set_value 1\ncall AudioSource#1 get_volume\n" +
				"call Slider#1 set_value 0\ncall AudioSource#2 get_volume\n" +
				"call Slider#1 set_value 1\ncall AudioSource#2 get_volume\ncall AudioSource#2 get_clip\nquit\n");
			// The click still sounding from the music switch is muted; the next click is heard.
			Assert.Contains(string.Concat(new[] { "0", "1", "0", "1" }.Select(v => "call Slider.set_value: ok\ncall AudioSource.get_volume: ok " + v + "\n")) +
				"call AudioSource.get_clip: ok fx_buttonclick", output);
		}

		[Fact] // J25
		public void SuggestionFormPostsTheMessageToTheServerAndThanks()
		{
			// The form is opened from the relaunch path, 1 s after the splash.
			string open = Splash + "wait 1\ncall PanelsManager Trigger_ButtonClick_SuggestIdea\n";
			string folder = Directory.CreateTempSubdirectory("studio-").FullName;
			string output;
			try
			{
				// Screens: the open form, the thanks message 0.5 s after Send, and the closed
				// panel 1 s later.
				output = new GameRun().Play(open + "show\n" + TypeIdea(open, "More dragons please") +
					"call PanelSuggestIdea Trigger_ButtonClick_Send\nwait 0.5\nshow\nwait 1\nshow\nquit\n", server: GameRun.StartServer(folder));
			}
			finally { GameRun.StopServer(); }
			var form = Screens(output)[0];
			Assert.True(Shown(form, "/Canvas/PanelSuggestIdea/Content"));
			Assert.True(Shown(Screens(output)[1], "/Canvas/PanelSuggestIdea/Text_Thanks"));
			Assert.False(Shown(Screens(output)[2], "/Canvas/PanelSuggestIdea"));
			// The server writes the posted body to feedback.txt; the message arrives form-encoded,
			// with spaces turned into '+'.
			string posted = File.ReadAllText(Path.Combine(folder, "feedback.txt"));
			Assert.Contains("id=Magic_Hero_2", posted);
			Assert.Contains("More+dragons+please", posted);
		}

		// Typing into the form: the message's Text, found by its index on the same screen of an
		// identical fresh run (runs repeat exactly).
		static string TypeIdea(string open, string message)
		{
			// Text indexes count only objects printed with a text, hence texts true.
			int n = Index(Screens(new GameRun().Play(open + "show\nquit\n"))[0], "/Canvas/PanelSuggestIdea/Text_Message", true);
			// The message is put in quotes, so it must not itself contain a quote.
			return $"call Text#{n} set_text \"{message}\"\n";
		}

		// ------------------------------------------------------------------ rules

		[Fact] // J21: different answers give different schools; a tie goes to the lower school.
		public void QuizTiesGoToTheLowerSchoolAndOtherAnswersGiveOtherSchools()
		{
			// Both answer sets must tie at the top (checked first) and must land on different
			// schools.
			var schools = new[] { new[] { 0, 1, 1, 1, 0 }, new[] { 0, 0, 1, 2, 0 } }.Select(answers =>
			{
				int[] points = SchoolPoints(answers);
				// Guards the premise: if data changes break the tie, the test fails here rather
				// than testing nothing.
				Assert.True(points.Count(p => p == points.Max()) > 1, "not a tie: " + string.Join(",", points));
				var run = new GameRun();
				run.Play(Quiz(answers) + "quit\n");
				Assert.Equal("SCHOOL_" + (Array.IndexOf(points, points.Max()) + 1), run.Pref("PlayerSchool"));
				return run.Pref("PlayerSchool");
			}).ToArray();
			Assert.NotEqual(schools[0], schools[1]);
		}

		[Fact] // J48: the switches survive a restart and the settings panel shows them.
		public void SoundSettingsSurviveARestart()
		{
			var run = PlayerInMenu();
			// An argument of 0 switches each toggle off; the second Play is a plain relaunch with
			// no quiz.
			run.Play(Launch + "call PanelSettings Trigger_ButtonClick_ToggleBackgroundMusic 0\ncall PanelSettings Trigger_ButtonClick_ToggleSoundFX 0\nquit\n");
			string output = run.Play("wait 3\nshow\ncall AudioSource#1 get_volume\nquit\n");
			var settings = Screens(output)[0];
			// The settings panel must reflect the stored switches, and the music source must come
			// up muted.
			Assert.Equal("OFF", Texts(settings, "/Canvas/PanelSettings/Slider_BackgroundMusic/Text_Handle").Single());
			Assert.Equal("OFF", Texts(settings, "/Canvas/PanelSettings/Slider_SoundFX/Text_Handle").Single());
			Assert.Contains("call AudioSource.get_volume: ok 0", output);
		}

		[Fact] // J20: shown again while the count is at most 1; Close counts once, GoTo twice.
		public void NewGamePopupComesBackAfterOneCloseButNotAfterTwo()
		{
			var run = new GameRun();
			// The popup is up by 3 s on a fresh run; one Close stores a count of 1.
			run.Play("wait 3\ncall PopUpNewGame Trigger_ButtonClick_Close\nquit\n");
			Assert.Equal("1", run.Pref("NewGamePopUpShown"));
			// A count of 1 still shows the popup, and this second Close brings it to 2, so the
			// third launch shows nothing.
			string output = run.Play("wait 3\nshow\ncall PopUpNewGame Trigger_ButtonClick_Close\nquit\n");
			Assert.True(Shown(Screens(output)[0], "/Canvas/PopUpNewGame"));
			output = run.Play("wait 3\nshow\nquit\n");
			Assert.False(Shown(Screens(output)[0], "/Canvas/PopUpNewGame"));

			var visited = new GameRun();
			visited.Play("wait 3\ncall PopUpNewGame Trigger_ButtonClick_GoTo\nquit\n");
			Assert.Equal("2", visited.Pref("NewGamePopUpShown"));
			Assert.False(Shown(Screens(visited.Play("wait 3\nshow\nquit\n"))[0], "/Canvas/PopUpNewGame"));
		}

		[Fact] // J23: the coins alert names coins, and the alert hides itself.
		public void MissingCoinsAlertNamesCoinsAndHidesItself()
		{
			// Luna (#1) costs less than the starting coins; Horace (#2) then costs more than is left.
			var run = PlayerInMenu();
			// Hero 1 is bought with coins first, leaving too few for hero 2. The screen 0.2 s
			// after the second attempt shows the coins alert, and the one 3 s later shows it gone
			// on its own.
			string output = run.Play(Launch + "call ScrollItemChar#1 OnPointerClick null\nwait 1\ncall PanelChars Trigger_ButtonClick_BuyWithCoins\nwait 1\n" +
				"call ScrollItemChar#2 OnPointerClick null\nwait 1\ncall PanelChars Trigger_ButtonClick_BuyWithCoins\nwait 0.2\nshow\nwait 3\nshow\nquit\n");
			var alert = Screens(output)[0];
			Assert.Equal("NOT ENOUGH COINS!", Texts(alert, "/Canvas/PanelTab/GO_NotEnoughCurrency/Text").Single());
			Assert.Equal("Opened", run.Pref("Char_luna"));
			Assert.Equal("Closed", run.Pref("Char_horace"));
			Assert.False(Shown(Screens(output)[1], "/Canvas/PanelTab/GO_NotEnoughCurrency"));
		}

		[Fact] // J25: an empty message sends nothing; with the server down the form shows its error.
		public void SuggestionFormIgnoresAnEmptyMessageAndShowsTheErrorWhenTheServerIsDown()
		{
			string open = Splash + "wait 1\ncall PanelsManager Trigger_ButtonClick_SuggestIdea\n";
			string folder = Directory.CreateTempSubdirectory("studio-").FullName;
			string output;
			try
			{
				// Send with no typed message: the form stays as it is, no sending state appears,
				// and the server never writes feedback.txt.
				output = new GameRun().Play(open + "call PanelSuggestIdea Trigger_ButtonClick_Send\nwait 1\nshow\nquit\n", server: GameRun.StartServer(folder));
			}
			finally { GameRun.StopServer(); }
			var empty = Screens(output)[0];
			Assert.True(Shown(empty, "/Canvas/PanelSuggestIdea/Content"));
			Assert.False(Shown(empty, "/Canvas/PanelSuggestIdea/Text_Sending"));
			Assert.False(File.Exists(Path.Combine(folder, "feedback.txt")));

			// This run has no server, so the post fails. The error shows 0.5 s after Send, and 1 s
			// later the form is back with the typed message kept.
			output = new GameRun().Play(open + TypeIdea(open, "More dragons please") +
				"call PanelSuggestIdea Trigger_ButtonClick_Send\nwait 0.5\nshow\nwait 1\nshow\nquit\n");
			var error = Screens(output)[0];
			Assert.True(Shown(error, "/Canvas/PanelSuggestIdea/Text_Error"));
			Assert.False(Shown(error, "/Canvas/PanelSuggestIdea/Text_Thanks"));
			var back = Screens(output)[1];
			Assert.True(Shown(back, "/Canvas/PanelSuggestIdea/Content"));
			Assert.Equal("More dragons please", Texts(back, "/Canvas/PanelSuggestIdea/Text_Message").Single());
		}
	}
}
