/*
 * Plays scripted sessions of the game through GameRun with a fixed seed and reads the outcome from
 * the `show` screens Screens splits out and from the saved prefs. Scripts are built from strings:
 * Enter reaches the tutorial, Tutorial ends on one screen, and each Shot appends two more. Screens
 * are therefore picked by index, counted from the start or from the end with ^n. Expected numbers
 * come from the shipped Data.txt, so edits to that data move the expectations with it. Several
 * tests run twice on one DataPath and edit prefs.json between the runs with SavePref.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using Xunit;
using static Tests.GameRun;

namespace Tests
{
	/// Issue 8: the game scene (JOBS.md J38, J49–J65): enter a location, the tutorial, the levels
	/// and the finish screen. Shots are played as a player plays them (touch down, hold, touch up);
	/// the bullet hits or misses by the game's own arithmetic. Runs repeat exactly (a fixed seed), so
	/// the hold times below hit the head, the body or miss the rivals this seed brings.
	public class GameTests
	{
		/// <summary>
		/// Loaded once for the whole class from the copy of Data.txt placed beside the test
		/// binaries.
		/// </summary>
		static readonly JsonNode Data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "Data", "Data.txt")));
		static readonly JsonNode Params = Data["GameParams"];

		/// <summary>
		/// These hold times only produce their named outcome together with FixedSeed; another seed
		/// or another rival order can turn a head hold into a body hit or a miss.
		/// </summary>
		const double Head = 0.1, Body = 0.03, Miss = 0.3;
		// Into the game as the doors do it (the tutorial round on a fresh player).
		const string Enter = Splash + "wait 2\ncall PanelDoorGlobal CloseDoorsLoadGame\nwait 4\n";
		// Enter, hit the tutorial rival and wait for the normal game to reach its first rival.
		const string Tutorial = Enter + "call SceneGame Trigger_TouchDown\nwait 0.1\ncall SceneGame Trigger_TouchUp\nwait 6\nshow\n";
		/// <summary>
		/// The hide animation's event is called by hand, because the run only goes on once that
		/// event arrives.
		/// </summary>
		const string Revive = "call SceneFinish Trigger_ButtonClick_Revive\ncall SceneFinish Trigger_Animation_Hide\nwait 3\n";
		/// <summary>
		/// Later calls address the opened panel's views as BoostView#0, #2 and #3, which these
		/// tests tie to X2, SHIELD and the power shot.
		/// </summary>
		const string OpenBoosts = "call PanelBoosts Trigger_ButtonClick_AddBoost\nwait 1\n";

		/// <summary>
		/// Paths that start at the root match only the object itself in At; BonusText is the
		/// floating coins text, a clone that sits under the root.
		/// </summary>
		const string Coins = "/Canvas/UI_Game/Panel_Coins/GO_Content/Text_Coins";
		const string Score = "/Canvas/UI_Game/Panel_Score/GO_Content/Text_Score";
		const string HeadShot = "/Canvas/UI_Game/Item_HeadShot/Text_HeadShot";
		const string BonusText = "/Item_CoinsText(Clone)/Text_Coins";
		const string LevelUp = "/Canvas/Panel_LevelUp/GO_Content/Text_Level";
		const string Task = "/Canvas/UI_Game/Panel_Task/GO_Content/Text_ReviveCoins";
		const string Finish = "/Canvas/SceneFinish/GO_Content/Text_Score";
		const string ReviveFor = "/Canvas/SceneFinish/Button_Revive/GO_Container/Text_ReviveCoins";

		// ------------------------------------------------------------------ helpers

		// One shot: touch down, hold, touch up; a screen at 0.7 s (labels) and one at 3 s (coins settled).
		static string Shot(double hold) =>
			$"call SceneGame Trigger_TouchDown\nwait {hold}\ncall SceneGame Trigger_TouchUp\nwait 0.7\nshow\nwait 2.3\nshow\n";

		/// <summary>
		/// Tutorial leaves one screen, s[0], and shot k (counted from 0) adds s[1+2k] with its
		/// labels and s[2+2k] with settled coins. For Shots(Head, Head, Head, Body), the body
		/// shot's screens are s[7] and s[8].
		/// </summary>
		static string Shots(params double[] holds) => string.Concat(holds.Select(Shot));

		/// <summary>
		/// Takes the last space-separated word, so "Score: 1" gives 1 and a bare coin count gives
		/// itself. It throws when nothing at the path shows a text, because Text then returns null.
		/// </summary>
		static int Number(string[] screen, string path) => int.Parse(Text(screen, path).Split(' ').Last());

		/// <summary>
		/// Callers treat each Max value as exclusive and pass Max - 1 to the inclusive
		/// Assert.InRange.
		/// </summary>
		static int Param(string key) => (int)Params[key];

		// A player who has entered the game once; the tutorial left a save on disk.
		static GameRun Saved(string commands = "quit\n")
		{
			var run = new GameRun { Seed = FixedSeed };
			// The returned run keeps its DataPath, so its next Play starts from the prefs.json
			// written here, and SavePref can edit that file before then.
			run.Play(Splash + commands);
			return run;
		}

		// ------------------------------------------------------------------ one test a job

		[Fact] // J38
		public void J38_PlayOrDefendLoadsTheGameOnTheSelectedLocation()
		{
			var run = new GameRun { Seed = FixedSeed };
			// From the menu, the script selects the third tab (ButtonTab#2), presses PlayOrDefend
			// and waits 4 s, so the last screen shows the game scene.
			string output = run.Play(QuizToMenu + "wait 3\ncall PanelTab Trigger_ButtonClick_SelectTab ButtonTab#2\nwait 2\ncall PanelLocations Trigger_ButtonClick_PlayOrDefend\nwait 4\nshow\nquit\n");
			var screen = Screens(output).Last();
			// For a fresh player the game loads the first location listed as opened in the data.
			string location = (string)Data["Main"]["OpenedLocations"][0];
			Assert.Equal(location, run.Pref("CurrentLocation"));
			Assert.True(Shown(screen, "/SceneGame/Background_" + location + "(Clone)"));
			Assert.True(Shown(screen, "/SceneGame/ItemPlayer/ItemChar_" + run.Pref("CurrentChar") + "(Clone)"));
			// A fresh player still meets voldemort, the tutorial rival; J49 checks that he is gone
			// once the tutorial is done.
			Assert.True(Shown(screen, "/SceneGame/ItemEnemy(Clone)/ItemChar_voldemort(Clone)"));
			Assert.False(Shown(screen, "/Canvas/PanelLocations"));
		}

		[Fact] // J49
		public void J49_OnceTheTutorialIsDoneARunStartsANormalGameWithTheLocationsRivals()
		{
			// The first run enters, hits the tutorial rival with a 0.1 s hold, and waits 3 s so
			// that TutorialDone is saved before quitting.
			var run = Saved("wait 2\ncall PanelDoorGlobal CloseDoorsLoadGame\nwait 4\ncall SceneGame Trigger_TouchDown\nwait 0.1\ncall SceneGame Trigger_TouchUp\nwait 3\nquit\n");
			Assert.Equal("1", run.Pref("TutorialDone"));
			var screen = Screens(run.Play(Enter + "show\nquit\n")).Last();
			Assert.False(Shown(screen, "/Canvas/Game_Tutorial/Message_TAPHOLD"));
			Assert.Equal("1", Text(screen, "/Canvas/UI_Game/Panel_Level/ItemLevelFrom/Text_Level"));
			// Builds the enemy object path of every rival the data lists for the saved location;
			// the assert passes when any line of the screen equals one of them.
			var rivals = Data["Locations"].AsArray().First(l => (string)l["locationID"] == run.Pref("CurrentLocation"))["chars"].AsArray()
				.Select(c => "/SceneGame/ItemEnemy(Clone)/ItemChar_" + (string)c["enemyID"] + "(Clone)");
			Assert.Contains(screen, rivals.Contains);
			Assert.DoesNotContain("/SceneGame/ItemEnemy(Clone)/ItemChar_voldemort(Clone)", screen);
		}

		[Fact] // J50
		public void J50_TutorialMissTriesAgainAndAHitPaysAndStartsTheNormalGame()
		{
			var run = new GameRun { Seed = FixedSeed };
			// The screens are s[0] on entry, s[1] 1.8 s after the 0.35 s miss, s[2] 1.5 s later,
			// s[3] 0.7 s after the hit, and s[4] 5 s after that.
			var s = Screens(run.Play(Enter + "show\ncall SceneGame Trigger_TouchDown\nwait 0.35\ncall SceneGame Trigger_TouchUp\nwait 1.8\nshow\nwait 1.5\nshow\n" +
				"call SceneGame Trigger_TouchDown\nwait 0.1\ncall SceneGame Trigger_TouchUp\nwait 0.7\nshow\nwait 5\nshow\nquit\n"));
			Assert.True(Shown(s[1], "/Canvas/Game_Tutorial/Message_TryAgain"));
			Assert.True(Shown(s[2], "/Canvas/Game_Tutorial/Message_TAPHOLD"));
			// A tutorial miss pays nothing, and a tutorial hit pays exactly 10.
			Assert.Equal(Number(s[0], Coins), Number(s[2], Coins));
			Assert.True(Shown(s[3], "/Canvas/Game_Tutorial/Message_GoodJob"));
			Assert.Equal(Number(s[0], Coins) + 10, Number(s[4], Coins));
			Assert.True(Shown(s[4], "/Canvas/UI_Game/Panel_Level/ItemLevelFrom/Text_Level"));
			Assert.Equal("1", run.Pref("TutorialDone"));
		}

		[Fact] // J51
		public void J51_AHeadHitKillsTheRivalPaysAndRaisesTheScore()
		{
			var run = new GameRun { Seed = FixedSeed };
			// s[1] and s[2] are the shot's label and settled screens, and s[3] comes 2 s later;
			// the coins paid are read once they have settled.
			var s = Screens(run.Play(Tutorial + Shot(Head) + "wait 2\nshow\nquit\n"));
			Assert.Equal("Score: 0", Text(s[0], Score));
			Assert.Equal("Score: 1", Text(s[1], Score));
			Assert.Equal("HEADSHOT!", Text(s[1], HeadShot));
			int paid = Number(s[2], Coins) - Number(s[0], Coins);
			Assert.InRange(paid, Param("MinHeadShot"), Param("MaxHeadShot") - 1);
			Assert.Equal("1", run.Pref("BestScore"));
			Assert.Equal("1", run.Pref("TotalKills"));
			// CoinsInLevel also counts the 10 coins the tutorial hit paid, as J50 shows.
			Assert.Equal((10 + paid).ToString(), run.Pref("CoinsInLevel"));
		}

		[Fact] // J52
		public void J52_TheKillThatCompletesTheTaskWinsTheTaskChest()
		{
			var run = Saved();
			string location = run.Pref("CurrentLocation");
			// Picks the current location's dementor task that starts at level 1; its chest and
			// total are the expected values.
			var task = Data["Locations"].AsArray().First(l => (string)l["locationID"] == location)["tasks"].AsArray()
				.First(t => (string)t["enemyID"] == "dementor" && (int)t["levelMin"] == 1);
			int total = (int)task["enemyTotalCount"];
			run.SavePref("Task_" + location + "_EnemyID", "dementor");
			run.SavePref("Task_" + location + "_EnemyTotalCount", total);
			// The task is set one kill short of its total, so the first dementor killed completes
			// it.
			run.SavePref("Task_" + location + "_EnemyCount", total - 1);
			var s = Screens(run.Play(Tutorial + Shots(Head, Head, Head, Head) + "quit\n"));
			Assert.Contains(s, screen => Text(screen, Task) == total + " / " + total);
			int chests = run.PrefInt("WonChests");
			// Chests are stored under indexes 0 to WonChests - 1, and exactly one of them may be
			// of type Task.
			var won = Enumerable.Range(0, chests).Single(i => run.Pref("WonChest_WonType_" + i) == "Task");
			Assert.Equal((string)task["chestID"], run.Pref("WonChest_ChestID_" + won));
			// The chest's data is the location, the rival and the total, joined by underscores.
			Assert.Equal(location + "_dementor_" + total, run.Pref("WonChest_Data_" + won));
		}

		[Fact] // J53 and the rule: the level rises at the level's tower count, not before
		public void J53_KillingTheLevelsTowerCountLevelsUp()
		{
			int towers = (int)Data["Levels"][0]["towerCount"];
			var run = new GameRun { Seed = FixedSeed };
			var s = Screens(run.Play(Tutorial + Shots(Enumerable.Repeat(Head, towers).ToArray()) + "quit\n"));
			// Each shot before the last has its label screen at s[1+2k] without the level-up
			// panel. The last shot's label screen is s[2*towers-1], so s[9] when towers is 5.
			for (int k = 0; k < towers - 1; k++)
				Assert.False(Shown(s[1 + 2 * k], LevelUp));
			Assert.Equal("2", Text(s[2 * towers - 1], LevelUp));
			// The level bar reads 2 -> 3 at once.
			Assert.Equal(("2", "3"), (Text(s[2 * towers - 1], "ItemLevelFrom/Text_Level"), Text(s[2 * towers - 1], "ItemLevelTo/Text_Level")));
			Assert.Equal("2", run.Pref("PlayerLevel"));
			// Levelling up resets CoinsInLevel to 0 and leaves no ChestTaken_1 entry.
			Assert.Equal("0", run.Pref("CoinsInLevel"));
			Assert.Equal("", run.Pref("ChestTaken_1"));
			Assert.Contains(run.PrefKeys(), k => k.StartsWith("ProductShownCount_"));
		}

		[Fact] // J54
		public void J54_AMissIsAnsweredByTheRivalAndEndsTheRunUnlessTheShieldTakesIt()
		{
			// After one head hit and one miss, the last screen (2 s after the miss settled) is the
			// finish screen with score 1.
			var dead = Screens(new GameRun { Seed = FixedSeed }.Play(Tutorial + Shot(Head) + Shot(Miss) + "wait 2\nshow\nquit\n")).Last();
			Assert.Equal("1", Text(dead, Finish));
			Assert.Equal("Best:1", Text(dead, "/Canvas/SceneFinish/GO_Content/Text_BestScore"));
			// The label has two spaces between FOR and the price.
			Assert.Equal("REVIVE FOR  " + Param("ReviveCoins"), Text(dead, ReviveFor));

			// SHIELD (#2) is bought before the first shot, then two misses follow. Counted from
			// the end, ^3 is the label screen 0.7 s after the second miss, and ^1 is the finish 2
			// s after that miss settled.
			var shielded = Screens(new GameRun { Seed = FixedSeed }.Play(Tutorial + OpenBoosts + "call BoostView#2 Trigger_ButtonClick_BuyBoost\nwait 0.5\n" +
				"call PanelBoostsInGame Trigger_ButtonClick_Close\nwait 1\n" + Shot(Miss) + "wait 2\nshow\n" + Shot(Miss) + "wait 2\nshow\nquit\n"));
			Assert.False(Shown(shielded[^3], Finish));
			Assert.Equal("Score: 0", Text(shielded[^3], Score));
			Assert.Equal("0", Text(shielded[^1], Finish));
		}

		[Fact] // J55
		public void J55_TheBoostsPanelOpensInARunAndBuysAsInTheMenu()
		{
			var run = new GameRun { Seed = FixedSeed };
			string view = "/Canvas/GO_Content/PanelBoostsInGame(Clone)/Container/BoostView_SHIELD/";
			// s[1] shows the opened panel, s[2] the first buy, and s[3] the second.
			var s = Screens(run.Play(Tutorial + OpenBoosts + "show\ncall BoostView#2 Trigger_ButtonClick_BuyBoost\nwait 0.5\nshow\n" +
				"call BoostView#2 Trigger_ButtonClick_BuyBoost\nwait 0.5\nshow\nquit\n"));
			var boosts = Data["Boosts"].AsArray();
			var shield = boosts.First(b => (string)b["boostID"] == "SHIELD");
			Assert.Equal(((string)shield["name"]).ToUpperInvariant(), Text(s[1], view + "Text_Name"));
			Assert.Equal(shield["priceInCoins"].ToString(), Text(s[1], view + "Text_Price"));
			Assert.Equal("1:00", Text(s[2], view + "Text_Time"));
			// The first buy only starts SHIELD's one-minute timer and costs nothing; the second
			// charges the data price, and BoostFirst_SHIELD is saved as -1.
			Assert.Equal(Number(s[0], Coins), Number(s[2], Coins));
			Assert.Equal(Number(s[0], Coins) - (int)shield["priceInCoins"], Number(s[3], Coins));
			Assert.Equal("-1", run.Pref("BoostFirst_SHIELD"));

			// A fresh run reaches the finish and presses its Boost button; the same in-game panel
			// opens there.
			var finish = Screens(new GameRun { Seed = FixedSeed }.Play(Tutorial + Shot(Miss) + "wait 2\ncall SceneFinish Trigger_ButtonClick_Boost\nwait 1\nshow\nquit\n")).Last();
			Assert.True(Shown(finish, view + "Text_Name"));
		}

		[Fact] // J56
		public void J56_NextSpellCyclesTheTestSpellAndLoadSpellLoadsIt()
		{
			var run = new GameRun { Seed = FixedSeed };
			// Spells is the game's own enum, referenced when the tests compile; the order of its
			// names is the order NextSpell steps through.
			var spells = Enum.GetNames(typeof(Spells)).ToArray();
			// s[1] follows one NextSpell. s[2] follows a second NextSpell and a LoadSpell, so it
			// shows the next name with its spell object loaded.
			var s = Screens(run.Play(Tutorial + "call SceneGame Trigger_ButtonClick_NextSpell\nwait 0.5\nshow\ncall SceneGame Trigger_ButtonClick_NextSpell\n" +
				"call SceneGame Trigger_ButtonClick_LoadSpell\nwait 0.5\nshow\nquit\n"));
			string first = Text(s[1], "/Canvas/UI_Game/Text_SpellID");
			string second = Text(s[2], "/Canvas/UI_Game/Text_SpellID");
			Assert.Equal(Array.IndexOf(spells, first) + 1, Array.IndexOf(spells, second));
			Assert.True(Shown(s[2], "/ItemSpell_" + second + "(Clone)"));
			Assert.Equal(second, run.Pref("TestSpell"));
		}
			[Fact] // J58 and the rule: the revive price doubles with each revive
		public void J58_ReviveChargesTheReviveCoinsWhichDoubleEachTime()
		{
			int price = Param("ReviveCoins");
			// Screens: s[3] is the first finish, s[4] follows the revive, s[7] is the second
			// finish and s[10] the third. The prices shown are 1, 2 and 4 times ReviveCoins, and
			// coins drop by the price between finishes.
			var s = Screens(new GameRun { Seed = FixedSeed }.Play(Tutorial + Shot(Miss) + "wait 2\nshow\n" + Revive + "show\n" + Shot(Miss) + "wait 2\nshow\n" +
				Revive + Shot(Miss) + "wait 2\nshow\nquit\n"));
			Assert.Equal("REVIVE FOR  " + price, Text(s[3], ReviveFor));
			Assert.Equal(Number(s[3], Coins) - price, Number(s[4], Coins));
			Assert.False(Shown(s[4], ReviveFor));
			Assert.True(Shown(s[4], "/SceneGame/ItemPlayer/ItemChar_ron(Clone)"));
			Assert.Equal("REVIVE FOR  " + price * 2, Text(s[7], ReviveFor));
			Assert.Equal("REVIVE FOR  " + price * 4, Text(s[10], ReviveFor));
			Assert.Equal(Number(s[7], Coins) - price * 2, Number(s[10], Coins));
		}

		// Two revives spend the coins a new player has; the third revive costs more than is left.
		static readonly string Broke = Tutorial + Shot(Miss) + "wait 2\n" + Revive + Shot(Miss) + "wait 2\n" + Revive + Shot(Miss) + "wait 2\n";

		[Fact] // J59
		public void J59_WithoutEnoughCoinsReviveOffersCoinsForMoneyAndAnUnpaidStoreDoesNotRevive()
		{
			var run = new GameRun { Seed = FixedSeed };
			// s[^3] is the third finish, s[^2] follows pressing Revive, and s[^1] follows pressing
			// Buy in the coins panel.
			string output = run.Play(Broke + "show\ncall SceneFinish Trigger_ButtonClick_Revive\nwait 1\nshow\ncall PanelNotEnoughCoins Trigger_ButtonClick_Buy\nwait 2\nshow\nquit\n");
			var s = Screens(output);
			string panel = "/Canvas/SceneFinish/PanelNotEnoughCoins(Clone)";
			Assert.True(Number(s[^3], Coins) < Param("ReviveCoins") * 4);
			Assert.True(Shown(s[^2], panel));
			// Play leaves storePays false here, so the store reports this product as failed, no
			// coins are added and the price stays at four times ReviveCoins.
			Assert.Contains("Store com.prilaria.elfinsmh2.ads_rev_coins failed", output);
			Assert.Equal(Number(s[^3], Coins), Number(s[^1], Coins));
			Assert.Equal("REVIVE FOR  " + Param("ReviveCoins") * 4, Text(s[^1], ReviveFor));
		}

		[Fact] // J60
		public void J60_ShortOfCoinsForABoostInARunOffersCoinsForMoney()
		{
			// BoostView#0 (X2) is bought twice from the finish. The first buy starts its timer,
			// the second finds too few coins and opens the coins panel, whose Buy fails in the
			// store.
			string output = new GameRun { Seed = FixedSeed }.Play(Broke + "call SceneFinish Trigger_ButtonClick_Boost\nwait 1\n" +
				"call BoostView#0 Trigger_ButtonClick_BuyBoost\nwait 0.5\ncall BoostView#0 Trigger_ButtonClick_BuyBoost\nwait 1\nshow\n" +
				"call PanelNotEnoughCoinsForBoost Trigger_ButtonClick_Buy\nwait 2\nshow\nquit\n");
			var s = Screens(output);
			Assert.True(Shown(s[^2], "/Manager/CanvasPanels/Panel_NotEnoughCoinsForBoost"));
			Assert.Equal("1:00", Text(s[^2], "/Canvas/GO_Content/PanelBoostsInGame(Clone)/Container/BoostView_X2/Text_Time"));
			Assert.Contains("Store com.prilaria.elfinsmh2.boost_coins failed", output);
			Assert.Equal(Number(s[^2], Coins), Number(s[^1], Coins));
		}

		[Fact] // J61
		public void J61_ReplayStartsANewRun()
		{
			// s[5] is the finish after one head hit and a miss; s[6] follows Replay; s[7] and s[8]
			// are the new run's first shot.
			var s = Screens(new GameRun { Seed = FixedSeed }.Play(Tutorial + Shot(Head) + Shot(Miss) + "wait 2\nshow\n" +
				"call SceneFinish Trigger_ButtonClick_Replay\ncall SceneFinish Trigger_Animation_Hide\nwait 4\nshow\n" + Shot(Head) + "quit\n"));
			Assert.Equal("1", Text(s[5], Finish));
			Assert.False(Shown(s[6], Finish));
			Assert.Equal("Score: 0", Text(s[6], Score));
			Assert.Equal("Score: 1", Text(s[7], Score));
		}

		[Fact] // J62
		public void J62_HomeLoadsTheMenuOnTheHeroes()
		{
			// Home, then 8 s for the menu to load, so the last screen shows the heroes panel and
			// no game scene.
			var screen = Screens(new GameRun { Seed = FixedSeed }.Play(Tutorial + Shot(Miss) + "wait 2\ncall SceneFinish Trigger_ButtonClick_Home\nwait 8\nshow\nquit\n")).Last();
			Assert.True(Shown(screen, "/Canvas/PanelChars"));
			Assert.False(Shown(screen, "/SceneGame"));
		}

		[Fact] // J63
		public void J63_AfterALevelUpTheFinishShowsTheNewItemsWhoseButtonGoesToTheMenu()
		{
			int towers = (int)Data["Levels"][0]["towerCount"];
			var run = new GameRun { Seed = FixedSeed };
			string panel = "/Canvas/SceneFinish/PanelNewItems(Clone)";
			// With this seed, the Body hold after the level-up ends the run, so s[^2] is the
			// finish with the new items panel and s[^1] follows its button.
			var s = Screens(run.Play(Tutorial + Shots(Enumerable.Repeat(Head, towers).ToArray()) + Shot(Body) + "wait 2\nshow\n" +
				"call PanelNewItems Trigger_ButtonClick_ShowNewItems\nwait 8\nshow\nquit\n"));
			Assert.Equal("2", Text(s[^2], panel + "/Text_Level"));
			// The number of new items shown equals the number of ProductShownCount_ keys the
			// level-up saved.
			int fresh = run.PrefKeys().Count(k => k.StartsWith("ProductShownCount_"));
			Assert.Equal(fresh + " NEW ITEMS ARE AVAILABLE", Text(s[^2], panel + "/Text_NewItemsAvailable"));
			Assert.True(Shown(s[^1], "/Canvas/PanelChars"));
		}

		[Fact] // J64
		public void J64_TheWonChestOpensFromTheFinishAndReturnsToIt()
		{
			var run = new GameRun { Seed = FixedSeed };
			// s[^3] is the finish holding one won chest, s[^2] shows the open-chest panel, and
			// s[^1] follows Continue. Back at the finish, the chest is spent and WonChests is 0.
			var s = Screens(run.Play(Tutorial + Shots(Head, Head, Miss) + "wait 2\nshow\ncall PanelChestsButton Trigger_ButtonClick_OpenChest\nwait 2\nshow\n" +
				"call PanelOpenChestReal Trigger_ButtonClick_OpenChest\nwait 2\ncall PanelOpenChestReal Trigger_ButtonClick_OpenCard ItemCard#0\nwait 3\n" +
				"call PanelOpenChestReal Trigger_ButtonClick_Continue\nwait 2\nshow\nquit\n"));
			Assert.Equal("1x", Text(s[^3], "/Canvas/UI_Game/Panel_Chests/Text_Chests"));
			Assert.True(Shown(s[^2], "/Manager/CanvasPanels/Panel_OpenChest"));
			Assert.False(Shown(s[^1], "/Manager/CanvasPanels/Panel_OpenChest"));
			Assert.Equal("2", Text(s[^1], Finish));
			Assert.Equal("0x", Text(s[^1], "/Canvas/UI_Game/Panel_Chests/Text_Chests"));
			Assert.Equal("0", run.Pref("WonChests"));
		}

		[Fact] // J57
		public void J57_TheArcTestTurnsToTheSolvedAngleAndEachClickFiresABulletThatFliesByItsOwnStep()
		{
			// The scene: TestAngle at the origin (speed 15, gravity 9.8), its target at (10, 2). The
			// low arc: tan(a) = (s^2 - sqrt(s^4 - g (g x^2 + 2 y s^2))) / (g x).
			double sq = 15 * 15, a = Math.Atan2(sq - Math.Sqrt(sq * sq - 9.8 * (9.8 * 100 + 2 * 2 * sq)), 9.8 * 10);
			// Runs the TestAngle scene without a seed. It reads the shooter's angle, clicks and
			// reads the first bullet's position 1 s later, then clicks again and reads the new
			// bullet's position one frame later, while it is still at the origin.
			string output = new GameRun().Play("wait 0.1\ncall RectTransform#1 get_eulerAngles\nclick 540 960\nwait 1\n" +
				"call RectTransform#4 get_position\nclick 540 960\nwait 0.0167\ncall RectTransform#5 get_position\nquit\n", "TestAngle");
			// With speed 15, the square is 225 and the root is sqrt(225² - 9.8·1880), about
			// 179.45. That makes atan2(45.55, 98) about 24.9 degrees.
			Assert.Contains($"ok (0.00, 0.00, {a * 180 / Math.PI:F2})\n", output);
			// 59 steps after the frame that fires it, by TestBullet's Verlet step (gravity 3.5):
			// n v dt + n (n + 1) / 2 g dt^2.
			double dt = 1 / 60.0, n = 59;
			// 59 steps of 1/60 s put the first bullet at about (13.4, 4.5). The second bullet's
			// line must follow the first at once.
			Assert.Contains($"ok ({n * dt * 15 * Math.Cos(a):F2}, {n * dt * 15 * Math.Sin(a) - n * (n + 1) / 2 * 3.5 * dt * dt:F2}, 0.00)\n" +
				"call RectTransform.get_position: ok (0.00, 0.00, 0.00)\n", output);
		}

		[Fact] // J65
		public void J65_ShareOnlyRecordsAnAnalyticsEvent()
		{
			// The script ends on the finish screen after a miss; the screen before and the screen
			// after Share are then compared.
			string before = Tutorial + Shot(Miss) + "wait 2\nshow\n";
			string output = new GameRun { Seed = FixedSeed }.Play(before + "call SceneFinish Trigger_ButtonClick_Share\nwait 1\nshow\nquit\n");
			var s = Screens(output);
			Assert.Contains("call SceneFinish.Trigger_ButtonClick_Share: ok", output);
			// Share changes no SceneFinish object or text, and nothing in the output opens a URL.
			Assert.Equal(s[^2].Where(l => l.Contains("SceneFinish")), s[^1].Where(l => l.Contains("SceneFinish")));
			Assert.DoesNotContain("OpenURL", output);
		}

		// ------------------------------------------------------------------ the rules they rest on

		[Fact]
		public void HitCoinsGoByPlaceAndTheThirdHeadShotInARowPaysTheBonus()
		{
			// Inclusive ranges: the Max values are exclusive, so 1 is taken off each.
			int[] head = { Param("MinHeadShot"), Param("MaxHeadShot") - 1 }, body = { Param("MinBodyShot"), Param("MaxBodyShot") - 1 };
			var s = Screens(new GameRun { Seed = FixedSeed }.Play(Tutorial + Shots(Head, Head, Head, Body) + "quit\n"));
			// Paid(k) is the settled coins of shot k minus those before it: s[2+2k] - s[2k], so
			// Paid(0) is s[2] - s[0].
			int Paid(int shot) => Number(s[2 + 2 * shot], Coins) - Number(s[2 * shot], Coins);
			Assert.InRange(Paid(0), head[0], head[1]);
			Assert.Equal("HEADSHOT x2", Text(s[3], HeadShot));
			Assert.InRange(Paid(1), head[0], head[1]);
			// The BonusStartAt-th head shot: a head-rate amount times BonusMult^(n-2), rounded up; the
			// floating text shows the part above the base amount.
			Assert.Equal(3, Param("WinCoinsBonusStartAt"));
			Assert.Equal("HEADSHOT x3", Text(s[5], HeadShot));
			int bonus = Paid(2), extra = int.Parse(Text(s[5], BonusText).TrimStart('+'));
			// Checks bonus = ceil(base × BonusMult - 0.0001), where base = bonus - extra. With
			// base 10 and a multiplier of 1.5, 14.9999 rounds up to 15. The small subtraction
			// keeps a product a hair over a whole number from rounding one higher.
			Assert.Equal((int)Math.Ceiling((bonus - extra) * (double)Params["WinCoinsBonusMult"] - 1e-4), bonus);
			Assert.InRange(bonus - extra, head[0], head[1]);
			Assert.InRange(Paid(3), body[0], body[1]);
			// s[7] is the body shot's label screen, where no bonus text floats.
			Assert.False(Shown(s[7], BonusText));

			// A body hit ends the streak: the next head shot pays the plain head amount.
			var t = Screens(new GameRun { Seed = FixedSeed }.Play(Tutorial + Shots(Head, Head, Body, Head) + "quit\n"));
			// In this run the third shot is the body hit (t[6] - t[4]), and the fourth pays the
			// plain head range (t[8] - t[6]).
			Assert.InRange(Number(t[6], Coins) - Number(t[4], Coins), body[0], body[1]);
			Assert.InRange(Number(t[8], Coins) - Number(t[6], Coins), head[0], head[1]);
		}

		[Fact]
		public void TheX2BoostDoublesWhatAHitPays()
		{
			// X2 is bought and the panel closed; s[1] follows. Then a head hit (s[2], s[3]) and a
			// 0.02 s hold that hits the body (s[4], s[5]).
			var s = Screens(new GameRun { Seed = FixedSeed }.Play(Tutorial + OpenBoosts + "call BoostView#0 Trigger_ButtonClick_BuyBoost\nwait 0.3\n" +
				"call PanelBoostsInGame Trigger_ButtonClick_Close\nwait 1\nshow\n" + Shots(Head, 0.02) + "quit\n"));
			int head = Number(s[3], Coins) - Number(s[1], Coins), body = Number(s[5], Coins) - Number(s[3], Coins);
			Assert.Equal("HEADSHOT!", Text(s[2], HeadShot));
			Assert.True(head % 2 == 0 && body % 2 == 0);
			Assert.InRange(head / 2, Param("MinHeadShot"), Param("MaxHeadShot") - 1);
			Assert.InRange(body / 2, Param("MinBodyShot"), Param("MaxBodyShot") - 1);
			// About 7 s after the shop closes, the minute's clock has run those 7 s, and no more.
			Assert.Equal("0:52", Text(s[5], "/Canvas/UI_Game/Panel_Boosts/ItemBoost_X2/Text_Time"));
		}

		[Fact]
		public void TheTaskCountsOnlyItsOwnRivalAndStopsAtItsTotal()
		{
			// The task the game handed out (its rival is not among the first four): the count stays.
			var own = new GameRun { Seed = FixedSeed };
			// The task handed out on a fresh save keeps its count at 0 after four kills, because
			// its rival is not the one these shots kill.
			own.Play(Tutorial + Shots(Head, Head, Head, Head) + "quit\n");
			Assert.Equal("4", own.Pref("TotalKills"));
			Assert.Equal("0", own.Pref("Task_Quidditch_EnemyCount"));
			Assert.NotEqual("dementor", own.Pref("Task_Quidditch_EnemyID"));

			// A dementor task one kill short: two dementors fall, the count stops at the total and
			// only one task chest is won.
			var run = Saved();
			run.SavePref("Task_Quidditch_EnemyID", "dementor");
			// The total stays as saved, 5 as the texts show, and the count is set to 3.
			run.SavePref("Task_Quidditch_EnemyCount", 3);
			var s = Screens(run.Play(Tutorial + Shots(Head, Head, Head, Head) + "quit\n"));
			// Distinct non-null task texts across all screens, in the order they first appear;
			// after 5 / 5 no higher count follows.
			var counts = s.Select(x => Text(x, Task)).Where(x => x != null).Distinct().ToArray();
			Assert.Equal(new[] { "4 / 5", "5 / 5" }, counts);
			Assert.Equal("5", run.Pref("Task_Quidditch_EnemyCount"));
			Assert.Single(Enumerable.Range(0, run.PrefInt("WonChests")), i => run.Pref("WonChest_WonType_" + i) == "Task");
		}

		[Fact]
		public void APowerShotThatRunsOutBetweenItsTwoBulletsStillEndsTheVolley()
		{
			// The power shot's minute runs out 59.9 s after the panel closes: after this shot leaves
			// and before its extra bullet is due (0.32 s later). The volley is still the two counted.
			var s = Screens(new GameRun { Seed = FixedSeed }.Play(Tutorial + OpenBoosts + "call BoostView#3 Trigger_ButtonClick_BuyBoost\nwait 0.3\n" +
				"call PanelBoostsInGame Trigger_ButtonClick_Close\nwait 59.6\n" + Shots(Head, Head) + "quit\n"));
			Assert.Equal("HEADSHOT!", Text(s[1], HeadShot));
			// s[2] and s[4] are the two shots' settled screens: one point each.
			Assert.Equal("Score: 1", Text(s[2], Score));
			Assert.Equal("Score: 2", Text(s[4], Score));
		}

		[Fact]
		public void AHudFadeWithNoTimeEndsAtOnce()
		{
			string panel = "/Canvas/UI_Game/Panel_Score/canvasGroup";
			// FadeOut 0 hides the score panel's canvas group within the 0.1 s wait (s[1]), and
			// FadeIn 0 shows it again (s[2]).
			var s = Screens(new GameRun { Seed = FixedSeed }.Play(Tutorial + "call FadeAnimator FadeOut 0\nwait 0.1\nshow\ncall FadeAnimator FadeIn 0\nwait 0.1\nshow\nquit\n"));
			Assert.True(Shown(s[0], panel));
			Assert.False(Shown(s[1], panel));
			Assert.True(Shown(s[2], panel));
		}

		[Fact]
		public void FlippingThePlayerTwiceTurnsHimBack()
		{
			var screen = Screens(new GameRun { Seed = FixedSeed }.Play(Tutorial + "quit\n")).Last();
			// The RectTransform number is the player's position in the last screen's lines, so the
			// call reaches the object listed at that place.
			string scale = $"call RectTransform#{Array.IndexOf(screen, "/SceneGame/ItemPlayer/ItemChar_ron(Clone)")} get_localScale\n";
			// A second run with the same seed and script gives the same screen, so the number
			// found above still points at the player.
			string output = new GameRun { Seed = FixedSeed }.Play(Tutorial + scale + "call ItemPlayer Flip\n" + scale + "call ItemPlayer Flip\n" + scale + "quit\n");
			// Keeps the part of each get_localScale line after " ok ": the x scale flips sign and
			// the second flip restores it.
			Assert.Equal(new[] { "(1.00, 1.00, 1.00)", "(-1.00, 1.00, 1.00)", "(1.00, 1.00, 1.00)" },
				Lines(output, "get_localScale").Select(l => l.Split(" ok ")[1]));
		}
	}
}
