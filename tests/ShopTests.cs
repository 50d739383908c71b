using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading;
using Xunit;
using static Tests.GameRun;

namespace Tests
{
	/// The menu shop (JOBS.md J28–J39): heroes, wands, spells and locations picked, bought with
	/// coins or crystals, and crystals exchanged for missing coins. Prices and the exchange rate come
	/// from the shipped Assets/Resources/Data/Data.txt.
	public class ShopTests
	{
		// Cards as the scrolls list them (data order; the first eight heroes are in view).
		const string Luna = "ScrollItemChar#1", Horace = "ScrollItemChar#2", Dumbledore = "ScrollItemChar#4",
			Dobby = "ScrollItemChar#5", Minerva = "ScrollItemChar#6";

		static readonly JsonNode Data = JsonNode.Parse(File.ReadAllText(Resource("Data/Data.txt")));
		static int Rate => Data["OneCrystalInCoins"].GetValue<int>();

		static string Resource(string name)
		{
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			{
				string path = Path.Combine(dir.FullName, "Assets", "Resources", name);
				if (File.Exists(path)) return path;
			}
			throw new FileNotFoundException(name);
		}

		// A price in the shipped data: list "Chars"/"Wands"/"Spells"/"Locations", the item's id.
		static int Price(string list, string id, bool crystals = false)
		{
			string key = list.Substring(0, list.Length - 1).ToLowerInvariant() + "ID";
			JsonNode item = Data[list].AsArray().First(x => (string)x[key] == id);
			return item[crystals ? "priceInCristals" : "priceInCoins"].GetValue<int>();
		}

		static string Click(string card) => "call " + card + " OnPointerClick null\nwait 1\n";

		// What was printed up to the first `marker` after the first shown object.
		static string Before(string output, string marker)
		{
			int show = output.IndexOf("\n/");
			int at = output.IndexOf(marker, show < 0 ? 0 : show);
			return at < 0 ? output : output.Substring(0, at);
		}

		static int Coins(string output) => int.Parse(Text(output, "Text_CoinsValue"));
		static int Crystals(string output) => int.Parse(Text(output, "Text_CrystalsValue"));

		// After the quiz; returns the coins the game starts the player with, read from the screen.
		static int Start(GameRun run, string more = "")
		{
			string output = run.Play(QuizToMenu + "show\n" + more + "quit\n");
			return int.Parse(Text(Before(output, "call "), "Text_CoinsValue"));
		}

		// Crystals won (a chest, the bank) as the game saves them (DataPlayer.AddCrystals): the
		// prefs and dt1.dat, which the next launch reads.
		static void SaveCrystals(GameRun run, int crystals)
		{
			run.SavePref("PlayerCrystals", crystals);
			string dat = Path.Combine(run.DataPath, "dt1.dat");
			JsonNode d = JsonNode.Parse(File.ReadAllText(dat));
			d["encCrystals"] = crystals;
			File.WriteAllText(dat, d.ToJsonString());
		}

		// ------------------------------------------------------------------ one test a job

		[Fact]
		public void J28a_PickingAnOpenedHeroMakesItCurrentAndLoadsItsModel()
		{
			var run = new GameRun();
			string output = run.Play(QuizToMenu + Click(Dumbledore) + "show\nquit\n");
			Assert.Equal("dumbledore", run.Pref("CurrentChar"));
			Assert.Contains("/GO_CharSpawnPoint/ItemChar_dumbledore(Clone)", output);
			Assert.DoesNotContain("ItemChar_ron(Clone)", output.Substring(output.LastIndexOf("call ScrollItemChar")));
		}

		[Fact]
		public void J28b_BuyingAHeroWithCoinsOpensItAndMakesItCurrent()
		{
			var run = new GameRun();
			string output = run.Play(QuizToMenu + "show\n" + Click(Luna) + "call PanelChars Trigger_ButtonClick_BuyWithCoins\nwait 1\nshow\nquit\n");
			int start = int.Parse(Text(output.Substring(0, output.IndexOf("call ScrollItemChar")), "Text_CoinsValue"));
			Assert.Equal(start - Price("Chars", "luna"), Coins(output));
			Assert.Equal((start - Price("Chars", "luna")).ToString(), run.Pref("PlayerCoins"));
			Assert.Equal("Opened", run.Pref("Char_luna"));
			Assert.Equal("luna", run.Pref("CurrentChar"));
			Assert.Contains("/GO_BuyButtons/GO_Play", output.Substring(output.LastIndexOf("call PanelChars")));
		}

		[Fact]
		public void J28c_BuyingAHeroWithCrystalsOpensItAndMakesItCurrent()
		{
			var run = new GameRun();
			int start = Start(run);
			SaveCrystals(run, 30);
			string output = run.Play(Launch + Click(Luna) + "call PanelChars Trigger_ButtonClick_BuyWithCrystals\nwait 1\nshow\nquit\n");
			Assert.Equal(30 - Price("Chars", "luna", crystals: true), Crystals(output));
			Assert.Equal(start, Coins(output));
			Assert.Equal("Opened", run.Pref("Char_luna"));
			Assert.Equal("luna", run.Pref("CurrentChar"));
		}

		[Fact]
		public void J29_RatingTheGameOpensTheRateRewardHeroOnceTheRateTimeHasPassed()
		{
			string folder = Directory.CreateTempSubdirectory("server-").FullName;
			File.WriteAllText(Path.Combine(folder, "settings.json"), "{\"version\": 2, \"data\": {\"canShowRate\": true}}");
			int seconds = JsonNode.Parse(File.ReadAllText(Resource("RewardsData.txt")))["Android"]["data"].AsArray()
				.First(r => (string)r["rewardType"] == "RATE")["param"].GetValue<int>();
			string rate = "call PanelChars Trigger_ButtonClick_RateGame\nwait 1\ncall PopUpRate Trigger_ButtonClick_Rate\npause\n";
			var run = new GameRun();
			Start(run);
			string url = GameRun.StartServer(folder);
			try
			{
				// Coming back at once grants nothing; coming back after the RATE row's seconds does.
				string output = run.Play(Launch + Click(Dobby) + "show\n" + rate + "resume\nwait 1\nshow\n" +
					rate + "sleep " + (seconds + 1) + "\nresume\nwait 1\nshow\nquit\n", server: url);
				Assert.Equal("1", run.Pref("canShowRate"));
				string first = output.Substring(0, output.IndexOf("call PanelChars"));
				Assert.Contains("/GO_BuyButtons/Button_RateGame", first);
				Assert.Contains("OpenURL https://www.studio.example/games/wizard-duel/rate", output);
				string early = output.Substring(output.IndexOf("call PopUpRate"), output.LastIndexOf("call PanelChars") - output.IndexOf("call PopUpRate"));
				Assert.Contains("/GO_BuyButtons/Button_RateGame", early);
				Assert.Equal("Opened", run.Pref("Char_dobby"));
				Assert.Equal("dobby", run.Pref("CurrentChar"));
				Assert.Contains("/GO_BuyButtons/GO_Play", output.Substring(output.LastIndexOf("call PopUpRate")));
			}
			finally
			{
				GameRun.StopServer();
			}
		}

		[Fact]
		public void J32_PickingAnOpenedWandEquipsItForTheCurrentHeroOnly()
		{
			var run = new GameRun();
			// Dumbledore takes ron's (opened) wand; ron keeps his own.
			run.Play(QuizToMenu + Click(Dumbledore) + "call PanelChars Trigger_ButtonClick_OpenPanelWands\nwait 2\n" + Click("ScrollItemWand#3") + "quit\n");
			Assert.Equal("ron", run.Pref("CurrentWand_dumbledore"));
			Assert.Equal("ron", run.Pref("CurrentWand_ron"));
		}

		[Fact]
		public void J33_BuyingAWandWithCoinsEquipsItOnTheCurrentHero()
		{
			var run = new GameRun();
			int start = Start(run);
			string output = run.Play(Launch + "call PanelChars Trigger_ButtonClick_OpenPanelWands\nwait 2\n" + Click("ScrollItemWand#0") +
				"call PanelWands Trigger_ButtonClick_BuyWithCoins\nwait 1\nshow\nquit\n");
			Assert.Equal(start - Price("Wands", "dumbledore"), Coins(output));
			Assert.Equal("Opened", run.Pref("Wand_dumbledore"));
			Assert.Equal("dumbledore", run.Pref("CurrentWand_ron"));
			Assert.Contains("/GO_WandSpawnPoint/Wand_dumbledore(Clone)", output);
		}

		[Fact]
		public void J35_PickingAnOpenedSpellMakesItCurrent()
		{
			var run = new GameRun();
			// s05 bought first (J36), then the opened s04 picked back.
			run.Play(QuizToMenu + "call PanelChars Trigger_ButtonClick_OpenPanelSpells\nwait 2\n" + Click("ScrollItemSpell#1") +
				"call PanelSpells Trigger_ButtonClick_BuyWithCoins\nwait 1\n" + Click("ScrollItemSpell#0") + "quit\n");
			Assert.Equal("Opened", run.Pref("Spell_s05"));
			Assert.Equal("s04", run.Pref("CurrentSpell"));
		}

		[Fact]
		public void J36_BuyingASpellWithCoinsMakesItCurrent()
		{
			var run = new GameRun();
			int start = Start(run);
			string output = run.Play(Launch + "call PanelChars Trigger_ButtonClick_OpenPanelSpells\nwait 2\n" + Click("ScrollItemSpell#1") +
				"call PanelSpells Trigger_ButtonClick_BuyWithCoins\nwait 1\nshow\nquit\n");
			Assert.Equal(start - Price("Spells", "s05"), Coins(output));
			Assert.Equal("Opened", run.Pref("Spell_s05"));
			Assert.Equal("s05", run.Pref("CurrentSpell"));
			Assert.Contains("/GO_SpellSpawnPoint/spell_core_s05(Clone)", output);
		}

		const string Locations = "call PanelTab Trigger_ButtonClick_SelectTab ButtonTab#2\nwait 3\n";
		const string Next = "call PanelLocations Trigger_ButtonClick_SnapToNextLocationWithTasks\nwait 2\n";
		const string Prev = "call PanelLocations Trigger_ButtonClick_SnapToPrevLocationWithTasks\nwait 2\n";

		// A finger dragging the locations by `items` places (420 px each; positive towards the later
		// ones) across the middle of the screen, held still before it lifts so that it does not fling.
		static string Drag(int items) => $"down {540 + 210 * items} 960\nmove {540 - 210 * items} 960 1\nwait 0.3\nup\nwait 1.5\n";
		// The alpha of the locations' buy buttons (the second CanvasGroup on the menu).
		const string ButtonsAlpha = "call CanvasGroup#1 get_alpha\n";

		[Fact]
		public void J37a_DraggingToAnOpenedLocationMakesItCurrentAndToAClosedOneOnlySelectsIt()
		{
			var run = new GameRun();
			// Cursed Forest bought first (J37b), then dragged away from and back to; a drag on to the
			// closed Misty Swamp leaves it current and brings back its buy buttons.
			run.Play(QuizToMenu + Locations + Next + "call PanelLocations Trigger_ButtonClick_BuyWithCoins\nwait 1\n" + Drag(-1) + "quit\n");
			Assert.Equal("Quidditch", run.Pref("CurrentLocation"));
			string output = run.Play(Launch + Locations + Drag(1) + Drag(1) + "show\n" + ButtonsAlpha + "call PanelLocations Trigger_ButtonClick_BuyWithCrystals\nwait 0.1\nshow\nquit\n");
			Assert.Equal("Evil", run.Pref("CurrentLocation"));
			Assert.Equal("Closed", run.Pref("Location_Jungle"));
			Assert.Equal(Price("Locations", "Jungle").ToString(), Text(output, "GO_BuyWithCoins/Text"));
			Assert.Contains("get_alpha: ok 1\n", output);
			Assert.Contains("NOT ENOUGH CRYSTALS!", run.Output);
		}

		[Fact]
		public void J37b_BuyingALocationWithCoinsOpensItAndMakesItCurrent()
		{
			var run = new GameRun();
			int start = Start(run);
			string output = run.Play(Launch + Locations + Next + "call PanelLocations Trigger_ButtonClick_BuyWithCoins\nwait 1\nshow\nquit\n");
			Assert.Equal(start - Price("Locations", "Evil"), Coins(output));
			Assert.Equal("Opened", run.Pref("Location_Evil"));
			Assert.Equal("Evil", run.Pref("CurrentLocation"));
		}

		[Fact]
		public void J37c_TheTaskNotifiersSnapToThePreviousAndNextLocationWithATask()
		{
			var run = new GameRun();
			// The tap snaps to Cursed Forest and brings back its buy buttons; the notifiers follow.
			string output = run.Play(QuizToMenu + Locations + "show\n" + Next + "wait 1\nshow\n" + ButtonsAlpha +
				"call PanelLocations Trigger_ButtonClick_BuyWithCoins\nwait 1\n" + Prev + "quit\n");
			Assert.True(Shown(Screens(output)[0], "/Canvas/PanelLocations/GO_NotifierRight"));
			Assert.Equal(Price("Locations", "Evil").ToString(), Text(Screens(output)[1], "GO_BuyWithCoins/Text"));
			Assert.True(Shown(Screens(output)[1], "/Canvas/PanelLocations/GO_NotifierLeft"));
			Assert.False(Shown(Screens(output)[1], "/Canvas/PanelLocations/GO_NotifierRight"));
			Assert.Contains("get_alpha: ok 1\n", output);
			Assert.Equal("Opened", run.Pref("Location_Evil"));
			Assert.Equal("Quidditch", run.Pref("CurrentLocation"));
			run.Play(Launch + Locations + Next + "quit\n");
			Assert.Equal("Evil", run.Pref("CurrentLocation"));
		}

		[Fact]
		public void J39_TheExchangeSpendsWholeCrystalsForTheMissingCoinsAndFinishesTheBuy()
		{
			var run = new GameRun();
			// Luna, then a wand for her, bought with the start coins.
			int start = Start(run, Click(Luna) + "call PanelChars Trigger_ButtonClick_BuyWithCoins\nwait 1\n" +
				"call PanelChars Trigger_ButtonClick_OpenPanelWands\nwait 2\n" + Click("ScrollItemWand#0") +
				"call PanelWands Trigger_ButtonClick_BuyWithCoins\nwait 1\ncall PanelWands Trigger_ButtonClick_GoBack\nwait 2\n");
			int coins = start - Price("Chars", "luna") - Price("Wands", "dumbledore");
			int missing = Price("Chars", "horace") - coins;
			int crystals = (missing + Rate - 1) / Rate;
			const string buy = "call PanelChars Trigger_ButtonClick_BuyWithCoins\nwait 1\nshow\n";

			// One crystal short of the missing coins: no exchange, the not-enough alert.
			SaveCrystals(run, crystals - 1);
			string output = run.Play(Launch + Click(Horace) + buy + "quit\n");
			Assert.DoesNotContain("Panel_BuyMissingCoins", output);
			Assert.Contains("\"NOT ENOUGH COINS!\"", output);
			Assert.Equal("Closed", run.Pref("Char_horace"));

			// Enough: the popup offers the crystals rounded up and their worth in coins.
			SaveCrystals(run, crystals);
			output = run.Play(Launch + Click(Horace) + buy + "call PanelBuyMissingCoins Trigger_ButtonClick_BuyMissingCoins\nwait 1\nshow\nquit\n");
			Assert.Equal(crystals.ToString(), Text(output.Substring(0, output.IndexOf("call PanelBuyMissingCoins")), "Text_Crystals"));
			Assert.Equal((crystals * Rate).ToString(), Text(output, "Text_Coins"));
			Assert.Equal(coins + crystals * Rate - Price("Chars", "horace"), Coins(output));
			Assert.Equal(0, Crystals(output));
			Assert.Equal("Opened", run.Pref("Char_horace"));
			Assert.Equal("horace", run.Pref("CurrentChar"));
		}

		// ------------------------------------------------------------------ the rules they rest on

		[Fact]
		public void WithoutCoinsOrCrystalsTheAlertShowsAndNothingChanges()
		{
			var run = new GameRun();
			int start = Start(run, Click(Luna) + "call PanelChars Trigger_ButtonClick_BuyWithCoins\nwait 1\n");
			string output = run.Play(Launch + Click(Horace) + "call PanelChars Trigger_ButtonClick_BuyWithCoins\nwait 0.1\nshow\n" +
				"call PanelChars Trigger_ButtonClick_BuyWithCrystals\nwait 0.1\nshow\nquit\n");
			string coinsTry = output.Substring(0, output.LastIndexOf("call PanelChars"));
			Assert.Equal("NOT ENOUGH COINS!", Text(coinsTry, "GO_NotEnoughCurrency/Text"));
			Assert.Equal("NOT ENOUGH CRYSTALS!", Text(output, "GO_NotEnoughCurrency/Text"));
			Assert.DoesNotContain("Panel_BuyMissingCoins", output);
			Assert.Equal(start - Price("Chars", "luna"), Coins(output));
			Assert.Equal(0, Crystals(output));
			Assert.Equal("Closed", run.Pref("Char_horace"));
			Assert.Equal("luna", run.Pref("CurrentChar"));
		}

		[Fact]
		public void ItemsAboveThePlayerLevelAreSoldForCrystalsOnly()
		{
			// Player level 1: a level 1 hero offers both prices; dobby (level 3, no rate offer), the
			// hermione wand (level 2) and Fairy Ward (level 2) only "UNLOCK NOW <crystals>".
			var run = new GameRun();
			string output = run.Play(QuizToMenu + Click(Luna) + "show\n" + Click(Dobby) + "show\n" +
				"call PanelChars Trigger_ButtonClick_OpenPanelWands\nwait 2\n" + Click("ScrollItemWand#1") + "show\n" +
				"call PanelWands Trigger_ButtonClick_GoBack\nwait 2\ncall PanelChars Trigger_ButtonClick_OpenPanelSpells\nwait 2\n" +
				Click("ScrollItemSpell#2") + "show\nquit\n");
			string[] screens = output.Split("call ScrollItem");
			Assert.Equal(Price("Chars", "luna").ToString(), Text(screens[1], "GO_BuyWithCoins/Text"));
			Assert.Equal(Price("Chars", "luna", true).ToString(), Text(screens[1], "GO_BuyWithCrystals/Text"));
			Assert.Equal("UNLOCK NOW " + Price("Chars", "dobby", true), Text(screens[2], "GO_BuyWithCrystalsOnly/Text"));
			Assert.DoesNotContain("GO_BuyWithCoins", screens[2]);
			Assert.Equal("UNLOCK NOW " + Price("Wands", "hermione", true), Text(screens[3], "GO_BuyWithCrystalsOnly/Text"));
			Assert.DoesNotContain("GO_BuyWithCoins", screens[3]);
			Assert.Equal("UNLOCK NOW " + Price("Spells", "s16", true), Text(screens[4], "GO_BuyWithCrystalsOnly/Text"));
			Assert.DoesNotContain("GO_BuyWithCoins", screens[4]);
		}

		[Fact]
		public void AFlungLocationGlidesOnAndSnapsAndAShortDragLeavesTheButtonsAsTheyWere()
		{
			// Level 1: the fling (900 px in 0.3 s) glides past the finger and snaps to a location more
			// than two levels above, sold for crystals only; a 60 px drag snaps back without fading.
			string output = new GameRun().Play(QuizToMenu + Locations + "down 1000 960\nmove 100 960 0.3\nup\nwait 4\nshow\n" +
				"down 540 960\nmove 600 960 0.2\nup\nwait 0.1\n" + ButtonsAlpha + "wait 3\nshow\nquit\n");
			var locations = Data["Locations"].AsArray();
			string unlock = Text(Screens(output)[0], "GO_BuyWithCrystalsOnly/Text");
			JsonNode shown = locations.Single(l => "UNLOCK NOW " + l["priceInCristals"] == unlock);
			// Without the glide the finger's 900 px would end on Misty Swamp (level 3).
			Assert.True(shown["level"].GetValue<int>() - 1 > 2, unlock);
			Assert.False(Shown(Screens(output)[0], "GO_BuyWithCoins"));
			Assert.Contains("get_alpha: ok 1\n", output);
			Assert.Equal(unlock, Text(Screens(output)[1], "GO_BuyWithCrystalsOnly/Text"));
		}

		[Fact]
		public void ClosedItemsMoreThanTwoLevelsAboveThePlayerCannotBeSelected()
		{
			// Level 1: minerva (level 4), the hagrid wand (level 6) and Cold Death (level 4) stay
			// unselected; the hero shown and the buttons stay those of the card picked before.
			var run = new GameRun();
			string output = run.Play(QuizToMenu + Click(Luna) + Click(Minerva) + "show\n" +
				"call PanelChars Trigger_ButtonClick_OpenPanelWands\nwait 2\n" + Click("ScrollItemWand#4") + "show\n" +
				"call PanelWands Trigger_ButtonClick_GoBack\nwait 2\ncall PanelChars Trigger_ButtonClick_OpenPanelSpells\nwait 2\n" +
				Click("ScrollItemSpell#3") + "show\nquit\n");
			string[] screens = output.Split("call ScrollItem");
			Assert.Contains("ItemChar_luna(Clone)", screens[2]);
			Assert.DoesNotContain("ItemChar_minerva", output);
			Assert.Equal(Price("Chars", "luna").ToString(), Text(screens[2], "GO_BuyWithCoins/Text"));
			Assert.Contains("Wand_ron(Clone)", screens[3]);
			Assert.DoesNotContain("Wand_hagrid(Clone)", screens[3]);
			Assert.Contains("spell_core_s04(Clone)", screens[4]);
			Assert.DoesNotContain("spell_core_s06(Clone)", screens[4]);
			Assert.Equal("ron", run.Pref("CurrentChar"));
		}

		[Fact]
		public void CrystalPurchasesOpenAndEquipWandsSpellsAndLocations()
		{
			var run = new GameRun();
			Start(run);
			SaveCrystals(run, 40);
			string output = run.Play(Launch + "call PanelChars Trigger_ButtonClick_OpenPanelWands\nwait 2\n" + Click("ScrollItemWand#0") +
				"call PanelWands Trigger_ButtonClick_BuyWithCrystals\nwait 1\ncall PanelWands Trigger_ButtonClick_GoBack\nwait 2\n" +
				"call PanelChars Trigger_ButtonClick_OpenPanelSpells\nwait 2\n" + Click("ScrollItemSpell#1") +
				"call PanelSpells Trigger_ButtonClick_BuyWithCrystals\nwait 1\n" + Locations + Next +
				"call PanelLocations Trigger_ButtonClick_BuyWithCrystals\nwait 1\nshow\nquit\n");
			Assert.Equal(40 - Price("Wands", "dumbledore", true) - Price("Spells", "s05", true) - Price("Locations", "Evil", true), Crystals(output));
			Assert.Equal("dumbledore", run.Pref("CurrentWand_ron"));
			Assert.Equal("s05", run.Pref("CurrentSpell"));
			Assert.Equal("Evil", run.Pref("CurrentLocation"));
		}
	}
}
