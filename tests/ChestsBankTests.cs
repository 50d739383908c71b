/*
 * Drives the game through scripted runs of a GameRun, each a string of console commands (call a
 * panel trigger, wait, show, quit), then checks the printed screen text and the saved prefs. The
 * tests cover menu boosts, won and bought chests, bank purchases through a store that fails or
 * pays, free coin rewards, the weekend offer and how balances load. Helpers build command strings
 * and read expected values from the game's data files, so the asserts follow the data rather than
 * fixed numbers. Several tests chain Play calls on one GameRun, so prefs saved by one run are read
 * by the next; tests that need a store server start one and stop it in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using static Tests.GameRun;

namespace Tests
{
	/// Menu boosts (J40, J41), won chests (J43), the bank (J44–J47) and the weekend offer (J24).
	public class ChestsBankTests
	{
		/// <summary>
		/// Tab 0 of PanelTab is the boosts menu; the wait lets the panel settle before the next
		/// command. The bank is tab 3 and the chests on sale are tab 4.
		/// </summary>
		const string BoostsTab = "call PanelTab Trigger_ButtonClick_SelectTab ButtonTab#0\nwait 2\n";
		const string BankTab = "call PanelTab Trigger_ButtonClick_SelectTab ButtonTab#3\nwait 2\n";
		/// <summary>
		/// Holds the last purchase message ("Processing...", "No internet connection.", success or
		/// failure), which the store tests read after each buy.
		/// </summary>
		const string Status = "/Manager/CanvasPanels/Panel_InAppPurchaseStatus/Text_Status";
		/// <summary>
		/// The top bar values; ShownInt pulls the number out of their text.
		/// </summary>
		const string Coins = "/Canvas/PanelUpper/Text_CoinsValue";
		const string Crystals = "/Canvas/PanelUpper/Text_CrystalsValue";
		/// <summary>
		/// Ends in a slash so a card path such as "ItemCard0/Text_PriceName" can be appended
		/// directly.
		/// </summary>
		const string Cards = "/Manager/CanvasPanels/Panel_OpenChest/GO_Container/GO_ChestCards/";

		/// <summary>
		/// Parsed once, on first use of the class, from the build output folder; boost prices,
		/// chest rewards, coin packs and the crystal rate are all read from it, so a change to the
		/// data moves the expected values with it.
		/// </summary>
		static readonly JsonElement Data = JsonDocument.Parse(File.ReadAllText(
			Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "Data", "Data.txt"))).RootElement;

		// A player who has done the quiz and sits in the menu; the chests they open draw as the tests expect.
		static GameRun NewPlayer()
		{
			// The fixed seed makes every chest draw repeat, which the tests rely on, for example
			// card 1 of characters2 holding coins.
			var run = new GameRun { Seed = FixedSeed };
			// The first run goes through the quiz and quits, leaving saved prefs; every later Play
			// starts from Launch and reads them.
			run.Play(QuizToMenu + "quit\n");
			return run;
		}

		// Saves won chests as a finished game saves them (kind Buy), in this order; the last opens first.
		static void SaveWonChests(GameRun run, params string[] chestIds)
		{
			// Appends after the chests already saved, so they keep indices 0 to count-1. Example:
			// with WonChests 0 and ids "PURPLE", "PURPLE", indices 0 and 1 are written and
			// WonChests becomes 2.
			int count = run.PrefInt("WonChests");
			foreach (string id in chestIds)
			{
				run.SavePref("WonChest_WonType_" + count, "Buy");
				// The post-increment writes the ID under the same index as the type line above,
				// then moves to the next index.
				run.SavePref("WonChest_ChestID_" + count++, id);
			}
			run.SavePref("WonChests", count);
		}

		// Opens the shown chest, picks card n, and prints the cards.
		static string OpenCard(int n) => "call PanelOpenChestReal Trigger_ButtonClick_OpenChest\nwait 2\n"
			+ "call PanelOpenChestReal Trigger_ButtonClick_OpenCard ItemCard#" + n + "\nwait 3\nshow\n";

		/// <summary>
		/// Takes the first run of digits, with an optional minus sign, in the text at the path;
		/// "250" gives 250, and any digits after a separator are ignored.
		/// </summary>
		static int ShownInt(string output, string path) => int.Parse(Regex.Match(Text(output, path), "-?\\d+").Value);

		static string BoostView(string id) => "/Canvas/PanelBoostsMenu/BoostView_" + id + "/";

		/// <summary>
		/// First throws if no boost has this id, so a renamed boost fails the test at lookup.
		/// </summary>
		static int BoostPrice(string id) => Data.GetProperty("Boosts").EnumerateArray()
			.First(b => b.GetProperty("boostID").GetString() == id).GetProperty("priceInCoins").GetInt32();

		/// <summary>
		/// Each reward read by the tests carries rewardType, min and max, and hero rewards a
		/// valueID.
		/// </summary>
		static JsonElement ChestRewards(string chestId) => Data.GetProperty("Chests").EnumerateArray()
			.First(c => c.GetProperty("chestID").GetString() == chestId).GetProperty("rewards");

		/// <summary>
		/// Invariant culture, so a saved value such as "599.5" parses the same on any machine.
		/// </summary>
		static float PrefFloat(GameRun run, string key) => float.Parse(run.Pref(key), System.Globalization.CultureInfo.InvariantCulture);

		// A player with the coins of a won chest (characters2 holds only coins and gems).
		static GameRun PlayerWithChestCoins()
		{
			var run = NewPlayer();
			SaveWonChests(run, "characters2");
			// Opens the saved characters2 chest, picks card 1 and collects it; with the fixed seed
			// that card holds coins.
			run.Play(Launch + "call PanelsManager OpenLastChest\nwait 2\n" + OpenCard(1) + "call PanelOpenChestReal Trigger_ButtonClick_Collect\nwait 3\nshow\nquit\n");
			// Guards the seed and the data: the offer script pays for nine BIGWAND minutes, and
			// too few coins would fail later with a less clear message.
			Assert.True(ShownInt(run.Output, Coins) >= 9 * BoostPrice("BIGWAND"), run.Output);
			return run;
		}

		// Free minute, then nine bought ones: past 540 s, the eleventh tap offers the permanent boost.
		static string BigwandToPermanentOffer() => BoostsTab
			+ string.Concat(Enumerable.Repeat("call BoostView#1 Trigger_ButtonClick_BuyBoost\n", 11)) + "wait 1\nshow\n";

		// ---------------------------------------------------------------- J40, J41: boosts

		[Fact]
		public void BoostFreeMinuteThenOneBoughtWithCoinsThenNotEnoughCoins()
		{
			var run = NewPlayer();
			// Three taps on the X2 view with no wait: the first is the free minute, the second
			// costs coins and the third finds too few coins.
			string output = run.Play(Launch + BoostsTab + "show\n" + string.Concat(Enumerable.Repeat("call BoostView Trigger_ButtonClick_BuyBoost\n", 3)) + "show\nquit\n");
			// The balance is read from the text printed before the first tap.
			int before = ShownInt(output.Substring(0, output.IndexOf("call BoostView")), Coins);
			// One free minute plus one bought minute gives 2:00.
			Assert.Equal("2:00", Text(output, BoostView("X2") + "Text_Time"));
			Assert.Equal(before - BoostPrice("X2"), ShownInt(output, Coins));
			// Only the output after the last tap shows the view after the free minute is spent.
			string after = output.Substring(output.LastIndexOf("call BoostView"));
			Assert.True(Shown(after, BoostView("X2") + "GO_Paid") && !Shown(after, BoostView("X2") + "GO_Free"), output);
			Assert.Equal("NOT ENOUGH COINS!", Text(output, "/Canvas/PanelTab/GO_NotEnoughCurrency/Text"));
			// -1 in BoostFirst_X2 marks the free minute as used.
			Assert.Equal(-1, run.PrefInt("BoostFirst_X2"));
		}

		[Fact]
		public void PermanentBoostGoesToTheStoreAndUnpaidStaysTimed()
		{
			var run = PlayerWithChestCoins();
			// The local server makes the store reachable, so the purchase fails with "Purchase
			// failed" instead of "No internet connection."; finally stops it so no other test sees
			// it.
			string server = GameRun.StartServer(Path.Combine(run.DataPath, "server"));
			try
			{
				string output = run.Play(Launch + BigwandToPermanentOffer() + "call PanelPermanentBoost Trigger_ButtonClick_BuyPermanentBoost\nwait 1\nshow\nquit\n", server: server);
				Assert.True(Shown(output, "/Manager/CanvasPanels/Panel_PermanentBoost"), output);
				Assert.Contains("Store com.prilaria.elfinsmh2.permaboost_bigwand failed", output);
				Assert.Equal("Purchase failed. Please try again.", Text(output, Status));
			}
			finally { GameRun.StopServer(); }
			// An empty pref means the permanent boost was not granted, and the boost keeps its
			// consumable view.
			Assert.Equal("", run.Pref("BoostPermanent_BIGWAND"));
			Assert.True(Shown(run.Output, BoostView("BIGWAND") + "GO_Consumable"), run.Output);
		}

		[Fact]
		public void PermanentBoostWithoutNetworkShowsNoConnectionAndPaidBecomesPermanent()
		{
			var run = PlayerWithChestCoins();
			// Without a server the store is unreachable and the status says so.
			string unpaid = run.Play(Launch + BigwandToPermanentOffer() + "call PanelPermanentBoost Trigger_ButtonClick_BuyPermanentBoost\nwait 1\nshow\nquit\n");
			Assert.Equal("No internet connection.", Text(unpaid, Status));
			Assert.Equal("", run.Pref("BoostPermanent_BIGWAND"));

			// The granting path: the store pays (past 540 s still, the boost kept its time).
			string paid = run.Play(Launch + BoostsTab + "call BoostView#1 Trigger_ButtonClick_BuyBoost\nwait 1\n"
				+ "call PanelPermanentBoost Trigger_ButtonClick_BuyPermanentBoost\nwait 1\nshow\nquit\n", storePays: true);
			Assert.Contains("Store com.prilaria.elfinsmh2.permaboost_bigwand paid", paid);
			Assert.Equal("Purchase successful!", Text(paid, Status));
			// 1 in BoostPermanent_BIGWAND marks the boost permanent, and the view swaps
			// GO_Consumable for GO_Permanent.
			Assert.Equal(1, run.PrefInt("BoostPermanent_BIGWAND"));
			Assert.True(Shown(paid, BoostView("BIGWAND") + "GO_Permanent") && !Shown(paid, BoostView("BIGWAND") + "GO_Consumable"), paid);
		}

		[Fact]
		public void FreeBoostIsUsedOnceAndBoostTimeIsCappedAtTenMinutes()
		{
			// The free minute is gone after a relaunch: the next tap costs coins.
			var run = NewPlayer();
			// Per the asserts, view 3 is POWERSHOT; this first tap spends its free minute and quit
			// saves that.
			run.Play(Launch + BoostsTab + "call BoostView#3 Trigger_ButtonClick_BuyBoost\nquit\n");
			string again = run.Play(Launch + BoostsTab + "show\ncall BoostView#3 Trigger_ButtonClick_BuyBoost\nshow\nquit\n");
			// The paid view is already shown before the tap, read from the text before the first
			// call.
			Assert.True(Shown(again.Substring(0, again.IndexOf("call BoostView")), BoostView("POWERSHOT") + "GO_Paid"), again);
			int before = ShownInt(again.Substring(0, again.IndexOf("call BoostView")), Coins);
			Assert.Equal(before - BoostPrice("POWERSHOT"), ShownInt(again, Coins));

			// Bought minutes stop at 10:00: the tap past 9 minutes offers the permanent boost and
			// takes no coins.
			var rich = PlayerWithChestCoins();
			// The balance left after collecting the chest, taken from the output of that run.
			int coins = ShownInt(rich.Output, Coins);
			string top = rich.Play(Launch + BigwandToPermanentOffer() + "quit\n");
			Assert.Equal("10:00", Text(top, BoostView("BIGWAND") + "Text_Time"));
			// Eleven taps but nine charged: the first is free and the last opens the permanent
			// offer instead of buying.
			Assert.Equal(coins - 9 * BoostPrice("BIGWAND"), ShownInt(top, Coins));

			// A chest's boost seconds on top of the time left are cut to 600 s.
			rich = PlayerWithChestCoins();
			// One free and five bought minutes leave about 360 s in Boost_X2, stored in seconds.
			rich.Play(Launch + BoostsTab + string.Concat(Enumerable.Repeat("call BoostView#0 Trigger_ButtonClick_BuyBoost\n", 6)) + "quit\n");
			float x2 = PrefFloat(rich, "Boost_X2");
			SaveWonChests(rich, "characterswands");
			// Card 0 of characterswands is an X2 boost with the fixed seed; Continue collects it
			// on top of the time left.
			string opened = rich.Play(Launch + "call PanelsManager OpenLastChest\nwait 2\n" + OpenCard(0) + "call PanelOpenChestReal Trigger_ButtonClick_Continue\nwait 1\nquit\n");
			Assert.Equal("Boost X2", Text(opened, Cards + "ItemCard0/Text_PriceName"));
			// Subtracting 15 keeps the check true even if some seconds ran down before the card
			// was added, so the sum really passes the 600 s cap.
			Assert.True(x2 - 15 + ShownInt(opened, Cards + "ItemCard0/Text_PriceValue") > 600, opened);
			float capped = PrefFloat(rich, "Boost_X2");
			// The saved time is at most 600 s and within 5 s of it, allowing for time running
			// between the grant and the save.
			Assert.True(capped <= 600f && capped > 595f, "Boost_X2 " + capped);
		}

		// ---------------------------------------------------------------- J43: won chests

		[Fact]
		public void WonChestOpensDrawsAndCollectedCoinsAreAdded()
		{
			var run = NewPlayer();
			SaveWonChests(run, "characters2");
			// The first show prints the balance before the chest opens.
			string output = run.Play(Launch + "show\ncall PanelsManager OpenLastChest\nwait 2\n" + OpenCard(1)
				+ "call PanelOpenChestReal Trigger_ButtonClick_Collect\nwait 3\nshow\nquit\n");
			int before = ShownInt(output.Substring(0, output.IndexOf("call PanelsManager")), Coins);
			Assert.Equal("COINS", Text(output, Cards + "ItemCard1/Text_PriceName"));
			int won = ShownInt(output, Cards + "ItemCard1/Text_PriceValue");
			Assert.Equal(before + won, ShownInt(output, Coins));
			Assert.Equal(before + won, run.PrefInt("PlayerCoins"));
			// Collecting removes the chest: the count drops to 0 and its ID key is cleared.
			Assert.Equal(0, run.PrefInt("WonChests"));
			Assert.Equal("", run.Pref("WonChest_ChestID_0"));
			// After the last call the chest panel is closed and the heroes panel is back.
			Assert.False(Shown(output.Substring(output.LastIndexOf("call PanelOpenChestReal")), "/Manager/CanvasPanels/Panel_OpenChest"));
			Assert.True(Shown(output.Substring(output.LastIndexOf("call PanelOpenChestReal")), "/Canvas/PanelChars"), output);
		}

		[Fact]
		public void ChestDrawsWeightedPrizesInTheDataRangesAndTheNextChestOpens()
		{
			// Two purple chests: gems are collected once each, the second opens after the first.
			var run = NewPlayer();
			SaveWonChests(run, "PURPLE", "PURPLE");
			string output = run.Play(Launch + "call PanelsManager OpenLastChest\nwait 2\n" + OpenCard(0)
				+ "call PanelOpenChestReal Trigger_ButtonClick_Continue\nwait 2\n" + OpenCard(0)
				+ "call PanelOpenChestReal Trigger_ButtonClick_Continue\nwait 3\nshow\nquit\n");
			// Splits at each logged OpenCard call and drops the text before the first, so each
			// piece holds the screen printed after one card pick; two pieces mean both chests
			// opened.
			var shows = output.Split("call PanelOpenChestReal.Trigger_ButtonClick_OpenCard: ok").Skip(1).ToArray();
			Assert.Equal(2, shows.Length);
			var rewards = ChestRewards("PURPLE");
			int gems = 0;
			foreach (string shown in shows)
				for (int card = 0; card < 3; card++)
				{
					// Every card holds a prize of the chest's data, its value in that prize's range.
					string name = Text(shown, Cards + "ItemCard" + card + "/Text_PriceName") ?? "";
					string value = Text(shown, Cards + "ItemCard" + card + "/Text_PriceValue");
					// Maps a card's name to the data's rewardType: "Boost X2" drops its
					// six-character prefix and becomes "Boost_X2"; any other name gives null.
					string type = name == "GEMS" ? "RandCrystals" : name == "COINS" ? "RandCoins" : name.StartsWith("Boost ") ? "Boost_" + name.Substring(6) : null;
					if (type == null) continue; // a hero, wand or spell card
					// Only the first run of digits counts, so a value with a suffix still parses.
					int v = int.Parse(Regex.Match(value, "\\d+").Value);
					Assert.Contains(rewards.EnumerateArray(), r => r.GetProperty("rewardType").GetString() == type
						&& v >= r.GetProperty("min").GetInt32() && v <= r.GetProperty("max").GetInt32());
					// Only card 0 is picked and then collected by Continue, so only its gems reach
					// the balance, which starts at 0 for a new player.
					if (card == 0 && type == "RandCrystals") gems += v;
				}
			Assert.Equal(gems, ShownInt(output, Crystals));
			Assert.Equal(0, run.PrefInt("WonChests"));

			// A chest of heroes: Select opens the drawn hero and makes it the current one.
			var heroes = NewPlayer();
			// spells2 holds heroes; Select opens the drawn hero instead of collecting.
			SaveWonChests(heroes, "spells2");
			string hero = heroes.Play(Launch + "call PanelsManager OpenLastChest\nwait 2\n" + OpenCard(0)
				+ "call PanelOpenChestReal Trigger_ButtonClick_Select\nwait 3\nquit\n");
			Assert.Equal("Character", Text(hero, Cards + "ItemCard0/Text_PriceName"));
			string drawn = heroes.Pref("CurrentChar");
			// The current hero must be one of the chest's valueIDs and be saved as opened.
			Assert.Contains(ChestRewards("spells2").EnumerateArray(), r => r.GetProperty("valueID").GetString() == drawn);
			Assert.Equal("Opened", heroes.Pref("Char_" + drawn));
		}

		// ---------------------------------------------------------------- J44–J47: the bank

		[Fact]
		public void BankGemPackShowsStorePricesAndGoesToTheStoreUnpaid()
		{
			var run = NewPlayer();
			// Per the asserts, product 2 is the GEMS3 item; the show right after the tap catches
			// "Processing...", the show after the wait the final status.
			string output = run.Play(Launch + BankTab + "call PanelShop Trigger_ButtonClick_BuyProduct ShopItemInAppProduct#2\nshow\nwait 1\nshow\nquit\n");
			Assert.Equal("$2.99", Text(output, "/Canvas/PanelShop/Gems/ShopItem_ITEM_GEMS3/Text_Price"));
			// The show output prints a path, a space and the quoted text, so this finds the
			// Processing status line.
			int processing = output.IndexOf(Status + " \"Processing...\"");
			Assert.True(processing > 0, output);
			// The store's failure is logged after Processing, proving the buy went to the store.
			Assert.True(output.IndexOf("Store com.prilaria.elfinsmh2.gem_pack3 failed") > processing, output);
			Assert.Equal("No internet connection.", Text(output, Status));
			Assert.Equal(0, run.PrefInt("PlayerCrystals"));
		}

		[Fact]
		public void BankPaidGemPackGrantsItsGems()
		{
			var run = NewPlayer();
			string output = run.Play(Launch + BankTab + "call PanelShop Trigger_ButtonClick_BuyProduct ShopItemInAppProduct#2\nwait 1\nshow\nquit\n", storePays: true);
			Assert.Equal("Purchase successful!", Text(output, Status));
			// A new player has 0 crystals, so the balance equals the item's shown gem count.
			Assert.Equal(ShownInt(output, "/Canvas/PanelShop/Gems/ShopItem_ITEM_GEMS3/Text_Crystals"), run.PrefInt("PlayerCrystals"));
		}

		[Fact]
		public void BankRemoveAdsGoesToTheStoreAndPaidRemovesAdsWithItsGemsAndCoins()
		{
			var run = NewPlayer();
			string unpaid = run.Play(Launch + BankTab + "call PanelShop Trigger_ButtonClick_BuyRemoveAds\nwait 1\nshow\nquit\n");
			Assert.Contains("Store com.prilaria.elfinsmh2.gems_ads_coins failed", unpaid);
			Assert.Equal("No internet connection.", Text(unpaid, Status));
			// Ads stay on: only a paid purchase sets adsOn to -1.
			Assert.NotEqual(-1, run.PrefInt("adsOn"));

			// The balance after the unpaid run, which the paid run adds the pack's coins to.
			int coins = ShownInt(unpaid, Coins);
			string paid = run.Play(Launch + BankTab + "call PanelShop Trigger_ButtonClick_BuyRemoveAds\nwait 1\nshow\nquit\n", storePays: true);
			Assert.Equal("Purchase successful!", Text(paid, Status));
			Assert.Equal(-1, run.PrefInt("adsOn"));
			// Crystals start at 0, so the saved balance equals the pack's shown gems.
			Assert.Equal(ShownInt(paid, "/Canvas/PanelShop/Text_Crystals"), run.PrefInt("PlayerCrystals"));
			Assert.Equal(coins + ShownInt(paid, "/Canvas/PanelShop/Text_Coins"), run.PrefInt("PlayerCoins"));
		}

		[Fact]
		public void BankTradesGemsForACoinPackOrSaysNotEnough()
		{
			var run = NewPlayer();
			// A new player has no crystals, so the first coin pack shows the alert.
			string poor = run.Play(Launch + BankTab + "call PanelShop Trigger_ButtonClick_BuyCoins ShopItemCoins#0\nwait 1\nshow\nquit\n");
			Assert.Equal("NOT ENOUGH CRYSTALS!", Text(poor, "/Canvas/PanelTab/GO_NotEnoughCurrency/Text"));

			// Gems won in two chests pay for the first pack.
			SaveWonChests(run, "PURPLE", "PURPLE");
			run.Play(Launch + "call PanelsManager OpenLastChest\nwait 2\n" + OpenCard(0) + "call PanelOpenChestReal Trigger_ButtonClick_Continue\nwait 2\n"
				+ OpenCard(0) + "call PanelOpenChestReal Trigger_ButtonClick_Continue\nwait 3\nquit\n");
			int gems = run.PrefInt("PlayerCrystals"), coins = run.PrefInt("PlayerCoins");
			var pack = Data.GetProperty("ShopCoins")[0];
			// Guards the seed: the two chests' gems must cover the pack's crystal price.
			Assert.True(gems >= pack.GetProperty("crystals").GetInt32(), "gems " + gems);
			string output = run.Play(Launch + BankTab + "call PanelShop Trigger_ButtonClick_BuyCoins ShopItemCoins#0\nwait 1\nshow\nquit\n");
			// The pack adds its coins and takes its crystals, both read from the first ShopCoins
			// entry, which item 0 shows.
			Assert.Equal(coins + pack.GetProperty("coins").GetInt32(), ShownInt(output, Coins));
			Assert.Equal(gems - pack.GetProperty("crystals").GetInt32(), ShownInt(output, Crystals));
			Assert.Equal("Purchase successful!", Text(output, Status));
		}


		/// <summary>
		/// Reads RewardsData.txt on every call and returns the Android row with this rewardID;
		/// First throws if the row is absent.
		/// </summary>
		static JsonElement Row(string rewardId) => JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", "RewardsData.txt")))
			.RootElement.GetProperty("Android").GetProperty("data").EnumerateArray().First(r => r.GetProperty("rewardID").GetString() == rewardId);

		/// <summary>
		/// The website row's param is the number of seconds the player must stay away.
		/// </summary>
		static int RowParam() => Row("website").GetProperty("param").GetInt32();

		[Fact]
		public void EarnFreeCoinsRowPaysItsCoinsAfterTheTimeAway()
		{
			var run = NewPlayer();
			// Pause, sleep and resume stand for leaving the app; sleeping param plus 0.5 s passes
			// the required time.
			string output = run.Play(Launch + BankTab + "call PanelShop Trigger_ButtonClick_EarnFreeCoins\nwait 1\nshow\n"
				+ "call PanelRewards Trigger_ButtonClick_Reward 0\npause\nsleep " + (RowParam() + 0.5) + "\nresume\nwait 1\nshow\nquit\n");
			// Row names are collected from the text printed before the first reward tap; the regex
			// keeps the quoted text.
			var rows = GameRun.Lines(output.Substring(0, output.IndexOf("call PanelRewards")), "/Canvas_Rewards(Clone)/Content/RowReward(Clone)/Text_Name").ToArray();
			Assert.Equal(new[] { "Visit our channel", "Share on Facebook", "Share on Twitter" }, rows.Select(r => Regex.Match(r, "\"(.*)\"").Groups[1].Value));
			// The channel row opens its link before the player leaves.
			Assert.Contains("OpenURL https://www.studio.example/links/channel", output);
			int before = ShownInt(output.Substring(0, output.IndexOf("call PanelRewards")), Coins);
			int reward = ShownInt(output, "/Canvas_Rewards(Clone)/Content/RowReward(Clone)/Text_Coins");
			Assert.Equal(before + reward, run.PrefInt("PlayerCoins"));
			// 1 in FreeReward_website marks the row as paid, so it pays once.
			Assert.Equal(1, run.PrefInt("FreeReward_website"));
		}

		[Fact]
		public void EarnFreeCoinsRowPaysOnceAndNotBeforeItsTime()
		{
			var run = NewPlayer();
			int param = Row("share_facebook").GetProperty("param").GetInt32();
			// Share row: the Android share intent; back at once, nothing is paid.
			string output = run.Play(Launch + BankTab + "call PanelShop Trigger_ButtonClick_EarnFreeCoins\nwait 1\n"
				+ "call PanelRewards Trigger_ButtonClick_Reward 1\npause\nresume\nwait 1\nquit\n");
			Assert.Contains("Android android.content.Intent.ACTION_SEND", output);
			// 0 means the row was not paid; the balance here is the baseline for the rest.
			Assert.Equal(0, run.PrefInt("FreeReward_share_facebook"));
			int start = run.PrefInt("PlayerCoins");

			// The same row, away long enough twice: paid the first time only.
			run.Play(Launch + BankTab + "call PanelShop Trigger_ButtonClick_EarnFreeCoins\nwait 1\n"
				+ "call PanelRewards Trigger_ButtonClick_Reward 1\npause\nsleep " + (param + 0.5) + "\nresume\nwait 1\n"
				+ "call PanelRewards Trigger_ButtonClick_Reward 1\npause\nsleep " + (param + 0.5) + "\nresume\nwait 1\nquit\n");
			int paid = run.PrefInt("PlayerCoins") - start;
			Assert.Equal(Row("share_facebook").GetProperty("coins").GetInt32(), paid);
			Assert.Equal(1, run.PrefInt("FreeReward_share_facebook"));
			// A further run opening the rewards pays nothing more.
			run.Play(Launch + BankTab + "call PanelShop Trigger_ButtonClick_EarnFreeCoins\nwait 1\nshow\nquit\n");
			Assert.Equal(start + paid, run.PrefInt("PlayerCoins"));
		}

		// ---------------------------------------------------------------- J24: weekend offer

		[Fact]
		public void WeekendOfferOnSaturdayDownloadsItsBannerAndGoesToTheStoreNoneOnWeekdays()
		{
			// No fixed seed; PlayAt sets the clock so the weekday decides the offer.
			var run = new GameRun();
			string server = GameRun.StartServer(Path.Combine(run.DataPath, "server"));
			try
			{
				string saturday = run.PlayAt("2026-12-12 12:00:00", QuizToMenu + "show\ncall PanelsManager Trigger_ButtonClick_OpenSpecialOfferPanel\nwait 2\nshow\n"
					+ "call PanelSpecialOffer Trigger_ButtonClick_BuySpecialOffer\nwait 1\nshow\nquit\n", server);
				// The banner download and the offer panel must run without an exception printed.
				Assert.DoesNotContain("Exception", saturday);
				Assert.True(Shown(saturday.Substring(0, saturday.IndexOf("call PanelsManager")), "/Canvas/GO_SpecialOffer"), saturday);
				string offer = run.Pref("SpecialOfferID");
				// The picked offer is saved so the next day can show the same one.
				Assert.StartsWith("PACK_SPECIAL", offer);
				Assert.True(Shown(saturday, "/Canvas/PanelSpecialOffer/Button_Buy"), saturday); // shown once the banner is loaded
				// The store price is printed as a dollar amount with two decimals.
				Assert.Matches("^\\$\\d+\\.\\d\\d$", Text(saturday, "/Canvas/PanelSpecialOffer/Text_Price"));
				// With the server up the store reports failure, as in the boost test.
				Assert.Matches("Store com\\.prilaria\\.elfinsmh2\\.special_\\S+ failed", saturday);
				Assert.Equal("Purchase failed. Please try again.", Text(saturday, Status));

				// Sunday keeps Saturday's pick; a Thursday shows none.
				string sunday = run.PlayAt("2026-12-13 12:00:00", Launch + "show\nquit\n", server);
				Assert.True(Shown(sunday, "/Canvas/GO_SpecialOffer"), sunday);
				// The next day keeps the saved pick.
				Assert.Equal(offer, run.Pref("SpecialOfferID"));
				string thursday = run.PlayAt("2026-12-17 12:00:00", Launch + "show\nquit\n", server);
				// The top bar shows the menu loaded, so the missing offer is a real absence.
				Assert.True(Shown(thursday, "/Canvas/PanelUpper"), thursday);
				Assert.False(Shown(thursday, "/Canvas/GO_SpecialOffer"), thursday);
			}
			finally { GameRun.StopServer(); }
		}

		// ---------------------------------------------------------------- J42: chests on sale

		const string ChestsTab = "call PanelTab Trigger_ButtonClick_SelectTab ButtonTab#4\nwait 2\n";

		/// <summary>
		/// Index i selects the same chest as Chest(i), its place in the data's Chests array.
		/// </summary>
		static string PickChest(int i) => "call PanelChests Trigger_ButtonClick_SelectChest " + i + "\nwait 1\nshow\n";

		static JsonElement Chest(int i) => Data.GetProperty("Chests")[i];

		[Fact]
		public void ChestsTabShowsThePickedChestAndBuysItWithCoinsNotWithTooFewCrystals()
		{
			var run = NewPlayer();
			// Chest 6 is bought with crystals the player lacks, then chest 0 with coins, then its
			// card 0 is opened.
			string output = run.Play(Launch + ChestsTab + "show\n" + PickChest(6) + "call PanelChests Trigger_ButtonClick_BuyWithCrystals\nwait 0.1\nshow\n"
				+ PickChest(0) + "call PanelChests Trigger_ButtonClick_BuyWithCoins\nwait 2\nshow\n" + OpenCard(0) + "quit\n");
			// One block per show: the tab, chest 6, the failed crystal buy, chest 0, the opened
			// chest and the drawn cards.
			string[][] screens = Screens(output);
			// ShownInt reads one string, so the block's lines are joined.
			int coins = ShownInt(string.Join("\n", screens[0]), Coins);
			// Each pick shows its name, its prices and one card a reward type, in the data's order.
			foreach (var (screen, chest) in new[] { (screens[1], Chest(6)), (screens[3], Chest(0)) })
			{
				Assert.Equal(chest.GetProperty("name").GetString(), Text(screen, "PanelChests/Text_Name"));
				Assert.Equal(chest.GetProperty("priceInCoins").ToString(), Text(screen, "PanelChests/Text_BuyWithCoinsPrice"));
				Assert.Equal(chest.GetProperty("priceInCristals").ToString(), Text(screen, "PanelChests/Text_BuyWithCrystalsPrice"));
				var types = chest.GetProperty("rewards").EnumerateArray().Select(r => r.GetProperty("rewardType").GetString()).Distinct();
				// One card per distinct reward type, in data order: RandCoins shows as COINS,
				// RandCrystals as GEMS and "Boost_X2" as "X2" after its six-character prefix.
				Assert.Equal(types.Select(t => t == "RandCoins" ? "COINS" : t == "RandCrystals" ? "GEMS" : t.Substring(6)), Texts(screen, "ChestRewardCard(Clone)/Text_Name"));
			}
			// No crystals: the alert, and nothing is taken or opened.
			Assert.Equal("NOT ENOUGH CRYSTALS!", Text(screens[2], "/Canvas/PanelTab/GO_NotEnoughCurrency/Text"));
			// The failed buy takes no coins and opens no chest.
			Assert.Equal(coins, ShownInt(string.Join("\n", screens[2]), Coins));
			Assert.False(Shown(screens[2], "/Manager/CanvasPanels/Panel_OpenChest"));

			// Coins: the price is taken and the chest opens with prizes drawn from its own rewards.
			Assert.True(Shown(screens[4], "/Manager/CanvasPanels/Panel_OpenChest"), output);
			// The coin price is taken from the balance before the chest opened.
			Assert.Equal(coins - Chest(0).GetProperty("priceInCoins").GetInt32(), run.PrefInt("PlayerCoins"));
			string drawn = output.Substring(output.LastIndexOf("call PanelOpenChestReal"));
			for (int card = 0; card < 3; card++)
			{
				string name = Text(drawn, Cards + "ItemCard" + card + "/Text_PriceName");
				int v = ShownInt(drawn, Cards + "ItemCard" + card + "/Text_PriceValue");
				// Assumes chest 0 holds only coins, gems and boosts; any other name maps to a
				// Boost_ type the data lacks and fails the check.
				string type = name == "GEMS" ? "RandCrystals" : name == "COINS" ? "RandCoins" : "Boost_" + name.Substring(6);
				Assert.Contains(Chest(0).GetProperty("rewards").EnumerateArray(), r => r.GetProperty("rewardType").GetString() == type
					&& v >= r.GetProperty("min").GetInt32() && v <= r.GetProperty("max").GetInt32());
			}
		}

		[Fact]
		public void ChestShortOfCoinsIsBoughtAfterTheCrystalExchange()
		{
			// One coin short of the gold chest, with one crystal (without dt1.dat the game reads the prefs).
			var run = NewPlayer();
			// The gold chest's coin price and the coins one crystal buys.
			int price = Chest(1).GetProperty("priceInCoins").GetInt32(), rate = Data.GetProperty("OneCrystalInCoins").GetInt32();
			File.Delete(Path.Combine(run.DataPath, "dt1.dat"));
			// One coin short of the price, with one crystal for the exchange.
			run.SavePref("PlayerCoins", price - 1);
			run.SavePref("PlayerCrystals", 1);
			string output = run.Play(Launch + ChestsTab + PickChest(1) + "call PanelChests Trigger_ButtonClick_BuyWithCoins\nwait 1\nshow\n"
				+ "call PanelBuyMissingCoins Trigger_ButtonClick_BuyMissingCoins\nwait 2\nshow\nquit\n");
			string popup = output.Substring(0, output.IndexOf("call PanelBuyMissingCoins"));
			Assert.Equal("1", Text(popup, "Panel_BuyMissingCoins/Text_Crystals"));
			// The popup offers the single crystal for one rate's worth of coins.
			Assert.Equal(rate.ToString(), Text(popup, "Panel_BuyMissingCoins/Text_Coins"));
			// The chest opens only after the exchange, not at the first buy.
			Assert.False(Shown(popup, "/Manager/CanvasPanels/Panel_OpenChest"), popup);
			Assert.True(Shown(output.Substring(popup.Length), "/Manager/CanvasPanels/Panel_OpenChest"), output);
			// The balance goes price-1, plus rate, minus price, leaving rate-1; with price 1000
			// and rate 100 that is 99.
			Assert.Equal(rate - 1, run.PrefInt("PlayerCoins"));
			Assert.Equal(0, run.PrefInt("PlayerCrystals"));
			// The bought chest is saved as won chest 0, which the open reads.
			Assert.Equal(Chest(1).GetProperty("chestID").GetString(), run.Pref("WonChest_ChestID_0"));
		}

		[Fact]
		public void AnEmptyBalanceFileIsReadAsTheSavedBalances()
		{
			// An interrupted write left dt1.dat empty: the game reads the prefs, as without the file.
			var run = NewPlayer();
			// An empty balance file must fall back to the prefs, not to zero balances.
			File.WriteAllText(Path.Combine(run.DataPath, "dt1.dat"), "");
			run.SavePref("PlayerCrystals", 7);
			string output = run.Play(Launch + "show\nquit\n");
			Assert.Equal(run.PrefInt("PlayerCoins"), ShownInt(output, Coins));
			// The crystals shown are the 7 saved in the prefs.
			Assert.Equal(7, ShownInt(output, Crystals));
		}
	}
}
