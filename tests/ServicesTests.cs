/*
 * Tests the background services: content data and remote settings, ads with the free chest timer,
 * the store, notifications, social and plugin calls, boost timers, the debug log and the
 * first-launch skin. Scenarios are built from shared command prefixes (FirstLaunch, Menu, Tap,
 * ToGame) and run through a local Play wrapper that also fails on anything written to standard
 * error. Server-backed tests write settings.json into a temporary folder with WriteSettings and
 * stop the server in finally. Clock-dependent tests fix the launch time with PlayAt and plant
 * stored timestamps with SavePref before launching.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;
using static Tests.GameRun;

namespace Tests
{
	/// Background services (JOBS.md J2–J18): game content, remote settings, ads and the free chest,
	/// store, notifications, social and plugin, boost timers, analytics, debug log, first-launch skin.
	public class ServicesTests
	{
		/// <summary>
		/// The shipped data is read from the project tree found by Root, not from the build output.
		/// </summary>
		static readonly string DataFile = Path.Combine(Root(), "Assets", "Resources", "Data", "Data.txt");
		static readonly JsonNode Data = JsonNode.Parse(File.ReadAllText(DataFile));
		/// <summary>
		/// The gift steps as whole seconds; the tests wait past them and compare them with
		/// countdown texts.
		/// </summary>
		static readonly int[] AdTimes = Data["AdTimes"].AsArray().Select(t => (int)t).ToArray();

		// First launch: the quiz leads to the menu, the gift button appears 3 s later.
		static readonly string FirstLaunch = QuizToMenu + "wait 3\n";
		// A later launch: the splash leads straight to the menu, the gift button appears 3 s later.
		const string Menu = Splash + "wait 6\n";
		/// <summary>
		/// Taps the gift button and allows 2 s for the chest or video to follow.
		/// </summary>
		const string Tap = "call ButtonAds Trigger_ButtonClick_ShowVideo\nwait 2\n";
		/// <summary>
		/// Opens the locations tab (ButtonTab#2) and starts a game, leaving 4 s for the scene to
		/// load.
		/// </summary>
		const string ToGame = "call PanelTab Trigger_ButtonClick_SelectTab ButtonTab#2\nwait 2\ncall PanelLocations Trigger_ButtonClick_PlayOrDefend\nwait 4\n";

		// ---------------------------------------------------------------- jobs

		[Fact]
		public void J2_J3_FirstLaunchCopiesTheDataAndHandsOutTasks()
		{
			var run = new GameRun();
			// A bare launch without the quiz is enough for the data copy and the first tasks.
			Play(run, "wait 3\nquit\n");
			// Compared after Trim, so only leading and trailing whitespace may differ.
			Assert.Equal(File.ReadAllText(DataFile).Trim(), File.ReadAllText(Path.Combine(run.DataPath, "DataGame.txt")).Trim());
			Assert.Equal((string)Data["Version"].ToString(), run.Pref("DataVersion"));
			string first = (string)Data["Main"]["OpenedLocations"][0];
			Assert.Equal("Opened", run.Pref("Location_" + first));
			// The first opened location from the data gets task 1, and its enemy id must exist
			// somewhere in the shipped data.
			Assert.Equal("1", run.Pref("Task_" + first));
			Assert.Contains(run.Pref("Task_" + first + "_EnemyID"), File.ReadAllText(DataFile));
		}

		[Fact]
		public void J4_RemoteSettingsAreStoredAndNewerDataIsUsedOnTheNextLaunch()
		{
			var run = new GameRun();
			string folder = Directory.CreateTempSubdirectory("server-").FullName;
			// Settings version 3, othersState 2, data version 15.
			WriteSettings(folder, 3, 2, 15);
			try
			{
				Play(run, "wait 3\nquit\n", server: GameRun.StartServer(folder));
			}
			finally { GameRun.StopServer(); }
			// The settings values are stored as prefs; true becomes "1", and 30 and 90 are
			// WriteSettings' default intervals.
			Assert.Equal(new[] { "1", "1", "1", "30", "90", "3", "2" }, new[] { "canShowRate", "InterstitialAdsAssignedValue",
				"InterstitialAds", "InterstitialAdsIntervalTime1", "InterstitialAdsIntervalTime2", "version", "othersState" }.Select(run.Pref));
			// The newer data is written to the copy at once, but DataVersion keeps its earlier
			// value until a launch reads the copy.
			Assert.Equal("15", (string)JsonNode.Parse(File.ReadAllText(Path.Combine(run.DataPath, "DataGame.txt")))["Version"].ToString());
			Assert.Equal("14", run.Pref("DataVersion"));

			// Next launch, with no server: the game reads the new copy and runs on to the menu.
			string output = Play(run, FirstLaunch + "show\nquit\n");
			Assert.Equal("15", run.Pref("DataVersion"));
			Assert.Equal("3", run.Pref("version"));
			Assert.Contains("/Canvas/PanelTab/ButtonTab_HEROES", output);
		}

		[Fact]
		public void J5_J6_FreeGiftThenRewardedVideoWinChestsAndTheTimerCountsDownFromAdTimes()
		{
			var run = new GameRun();
			// Screens: before any tap, after the first tap, and after a second tap made once
			// AdTimes[0] + 1 s have passed.
			string output = Play(run, FirstLaunch + "show\n" + Tap + "show\nwait " + (AdTimes[0] + 1) + "\n" + Tap + "show\nquit\n");
			var shows = Screens(output);
			// The first gift is free, so the button reads OPEN with no countdown.
			Assert.Equal("OPEN", Text(shows[0], "ButtonAds/GO_Content/Text_Time"));
			Assert.Contains("/Manager/CanvasPanels/Panel_OpenChest", string.Join("\n", shows[1]));
			// Only the second tap plays a video; the first opens the chest directly.
			Assert.Equal(1, Lines(output, "Ads show REWARDED_VIDEO"));
			Assert.Contains("CHESTS LEFT: 1", string.Join("\n", shows[2]));
			// Two chests were won in total, and the one won from the ad comes from ChestsForAds.
			Assert.Equal("2", run.Pref("WonChests"));
			var adChests = Data["ChestsForAds"].AsArray().Select(c => (string)c["chestID"]).ToList();
			Assert.Contains(run.Pref("WonChest_ChestID_1"), adChests);
			// IndexTime advanced by one step after the video gift.
			Assert.Equal("1", run.Pref("IndexTime"));

			// Relaunch: the next gift counts down from AdTimes[1], less the few real seconds gone.
			output = Play(run, Menu + "show\nwait 10\nshow\nquit\n");
			shows = Screens(output);
			int left = Seconds(Text(shows[0], "Text_Time"));
			// The launch takes a few real seconds, so up to 30 s off AdTimes[1] is allowed.
			Assert.InRange(left, AdTimes[1] - 30, AdTimes[1]);
			// A 10 s wait must move the countdown by 10 s, give or take 1.
			Assert.InRange(Seconds(Text(shows[1], "Text_Time")), left - 11, left - 9);
		}

		[Fact]
		public void J7_BannerShowsInGameHidesInMenuAndInterstitialIsRefusedByDefault()
		{
			var run = new GameRun();
			string output = Play(run, FirstLaunch + "call ManagerAds ShowInterstitial\n" + ToGame +
				"call SceneGame GameOver\nwait 3\ncall SceneFinish Trigger_ButtonClick_Home\nwait 4\nquit\n");
			// With default settings (no server), interstitials are off, so the call returns False.
			Assert.Contains("call ManagerAds.ShowInterstitial: ok False", output);
			int shown = output.IndexOf("Ads show BANNER_BOTTOM");
			// The banner shows only after the game is started, and hides only after the home
			// button returns to the menu.
			Assert.True(shown > output.IndexOf("PlayOrDefend"));
			Assert.True(output.IndexOf("Ads hide BANNER_BOTTOM") > shown);
		}

		[Fact]
		public void J8_J9_J10_StoreFillsPricesAnUnpaidPurchaseGrantsNothingAndRestoreAnswersFalse()
		{
			var run = new GameRun();
			string output;
			try
			{
				// The server folder is empty, and the store refuses payment, since storePays
				// defaults to false.
				output = Play(run, FirstLaunch + "call PanelTab Trigger_ButtonClick_SelectTab ButtonTab#3\nwait 3\nshow\n" +
					"call PanelShop Trigger_ButtonClick_BuyProduct ShopItemInAppProduct#1\nwait 2\n" +
					"call PanelSettings Trigger_ButtonClick_RestorePurchases\nwait 1\nshow\nquit\n", server: GameRun.StartServer(Temp()));
			}
			finally { GameRun.StopServer(); }
			var shows = Screens(output);
			for (int i = 1; i <= 6; i++)
				Assert.Matches(@"^\$\d+\.\d\d$", Text(shows[0], "ShopItem_ITEM_GEMS" + i + "/Text_Price"));
			Assert.Matches(@"^\$\d+\.\d\d$", Text(shows[0], "PanelShop/Text_Price"));
			Assert.Contains("Store com.prilaria.elfinsmh2.gem_pack2 failed", output);
			Assert.DoesNotContain(" paid", output);
			Assert.Equal("Purchase failed. Please try again.", Text(shows[1], "Text_Status"));
			Assert.Equal("0", Text(shows[1], "Text_CrystalsValue"));
			// No purchase succeeded, so the in-app flag stays empty.
			Assert.Equal("", run.Pref("HasAtLeastOneInApp"));
		}

		[Fact]
		public void J9_PaidPurchasesGrantWhatEachProductsTableEntrySays()
		{
			var run = new GameRun();
			string buy = "call ManagerPurchase BuyProduct {0}\nwait 1\n";
			string output;
			try
			{
				// Screens: 0 is the bank before buying, 1 after the gem pack, 2 after remove-ads,
				// and 3 after the five packs bought by product id.
				output = Play(run, FirstLaunch + "call PanelTab Trigger_ButtonClick_SelectTab ButtonTab#3\nwait 3\nshow\n" +
					"call PanelShop Trigger_ButtonClick_BuyProduct ShopItemInAppProduct#1\nwait 2\nshow\n" +
					"call PanelShop Trigger_ButtonClick_BuyRemoveAds\nwait 2\nshow\n" +
					string.Concat(new[] { "PACK_SPECIAL_ALLLOCATIONS", "PACK_SPECIAL_ALLCHARS", "PACK_SPECIAL_ALLSPELLS",
						"PACK_SPECIAL_HRQDCH", "REVIVE_PURCHASECOINS" }.Select(p => string.Format(buy, p))) +
					"show\n" + ToGame + "quit\n",
					storePays: true, server: GameRun.StartServer(Temp()));
			}
			finally { GameRun.StopServer(); }
			var shows = Screens(output);
			// Takes the first run of digits in a text, so labels around the number are ignored.
			int Number(int show, string path) => int.Parse(Regex.Match(Text(shows[show], path), @"\d+").Value);
			int coins0 = Number(0, "Text_CoinsValue");
			// The crystal balance after the gem pack equals the crystals that pack's item lists
			// (starting from 0).
			Assert.Equal(Number(0, "ShopItem_ITEM_GEMS2/Text_Crystals"), Number(1, "Text_CrystalsValue"));
			// Remove ads: its crystals and coins as the bank shows them, and ads off for good.
			Assert.Equal(Number(1, "Text_CrystalsValue") + Number(0, "PanelShop/Text_Crystals"), Number(2, "Text_CrystalsValue"));
			Assert.Equal(coins0 + Number(0, "PanelShop/Text_Coins"), Number(2, "Text_CoinsValue"));
			Assert.Equal("-1", run.Pref("adsOn"));
			// All locations, chars, spells, the quidditch char, and the 800 coins of REVIVE_PURCHASECOINS.
			foreach (string kind in new[] { "Location", "Char", "Spell" })
				Assert.All(run.PrefKeys(kind + "_"), k => Assert.Equal("Opened", run.Pref(k)));
			Assert.Equal("Opened", run.Pref("Char_harryquidditch"));
			// REVIVE_PURCHASECOINS adds 800 coins on top of the balance after remove-ads.
			Assert.Equal(Number(2, "Text_CoinsValue") + 800, Number(3, "Text_CoinsValue"));
			Assert.Equal("1", run.Pref("HasAtLeastOneInApp"));
			Assert.Equal("1", run.Pref("com.prilaria.elfinsmh2.special_all_chars"));
			// Every purchase was paid; no banner shows in the game once ads are removed.
			Assert.Equal(7, Lines(output, " paid"));
			Assert.Equal(0, Lines(output, "Ads show BANNER"));
		}

		[Fact]
		public void J11_J12_J13_J17_LaunchActivatesFacebookSchedulesTheChestNotificationAndSavesTheSkin()
		{
			var run = new GameRun();
			// A plain first launch through the quiz; no server, so canShowRate stays 0.
			string output = Play(run, FirstLaunch + "quit\n");
			Assert.Contains("Facebook ActivateApp", output);
			// The free-chest reminder is scheduled one day ahead.
			Assert.Contains("Notification 1 in 1.00:00:00 \"Free chest available!\": Open it now!", output);
			Assert.Equal("DetectorMain", run.Pref("CurrentSelectedSkin"));
			Assert.Equal("0", run.Pref("canShowRate"));
			// No analytics line is printed.
			Assert.DoesNotContain("GameAnalytics", output);
		}

		[Fact]
		public void J13_J15_SocialHandlersAndPluginHelpersReachTheirUrlOrAndroidCall()
		{
			var run = new GameRun();
			// Each social handler is called with null. The pause/resume pair follows the share
			// call.
			string output = Play(run, "wait 2\n" + string.Concat(new[] { "RateGame", "SubscribeYoutube", "JoinCommunity",
				"LikeFacebookPage", "FollowOnTwitter", "ShareTweet" }.Select(m => "call ManagerSocial " + m + " null\n")) +
				"call ManagerSocial ShareFacebook\npause\nresume\n" +
				"call ManagerPlugin CreateWebView Help https://www.studio.example/help\ncall ManagerPlugin Vibrate\n" +
				"call ManagerPlugin Alert Hello\ncall ManagerPlugin FlashLightOn true\ncall ManagerPlugin FlashLightOn false\nquit\n");
			Assert.Contains("OpenURL market://details?id=com.prilaria.elfinsmh2", output);
			// Five of these calls open a URL and two go out as the Android share intent.
			Assert.Equal(5, Regex.Matches(output, @"OpenURL \S+").Count);
			Assert.Equal(2, Lines(output, "Android prilaria.ge.unityhelperplagin.CommonHelper.IntentShare("));
			Assert.Contains("Android prilaria.ge.unityhelperplagin.CommonHelper.CreateWebView(\"Help\", \"https://www.studio.example/help\")", output);
			Assert.Contains("Android prilaria.ge.unityhelperplagin.CameraHelper.Vibrate()", output);
			Assert.Contains("Android prilaria.ge.unityhelperplagin.CommonHelper.Alert(\"Hello\")", output);
			Assert.Contains("Android getParameters.setFlashMode(\"torch\")", output);
			Assert.Contains("Android open.release()", output);
			// Every call line must report ok; any other result fails the test.
			Assert.DoesNotMatch(@"call \S+: (?!ok)", output);
		}

		[Fact]
		public void J14_ABoostsTimeRunsDownAndIsSavedAcrossALaunch()
		{
			var run = new GameRun();
			// Boost tab, then the first boost; 20 s running, 10 s paused, then 5 s more before
			// quitting.
			Play(run, FirstLaunch + "call PanelTab Trigger_ButtonClick_SelectTab ButtonTab#0\nwait 2\ncall BoostView Trigger_ButtonClick_BuyBoost\nwait 20\npause\nwait 10\nresume\nwait 5\nquit\n");
			// The free first boost adds one minute; 35 simulated seconds have gone.
			Assert.InRange(float.Parse(run.Pref("Boost_X2"), System.Globalization.CultureInfo.InvariantCulture), 24.9f, 25.1f);
			Play(run, "wait 5\nquit\n");
			// The stored time keeps running down on the next launch: 5 s more gives about 20 s.
			Assert.InRange(float.Parse(run.Pref("Boost_X2"), System.Globalization.CultureInfo.InvariantCulture), 19.8f, 20.1f);
		}

		[Fact]
		public void J18_DebugLogStaysEmptyWhileMessagingIsOff()
		{
			var run = new GameRun();
			// With messaging off, neither message nor error adds a row or the show button, yet the
			// calls still succeed.
			string output = Play(run, "wait 2\ncall ManagerMessage Message hello\ncall ManagerMessage Error oops\nshow\nquit\n");
			Assert.Contains("call ManagerMessage.Message: ok", output);
			Assert.DoesNotContain("prefabMessageRow(Clone)", output);
			Assert.DoesNotContain("Button_Show", output);
		}

		// ---------------------------------------------------------------- rules

		[Fact]
		public void RemoteDataReplacesTheCopyOnlyWhenItsVersionIsHigherAndOthersStateOnlyWithANewerVersion()
		{
			var run = new GameRun();
			string folder = Temp();
			string copy = Path.Combine(run.DataPath, "DataGame.txt");
			try
			{
				string server = GameRun.StartServer(folder);
				// Data versions 14 and 13 are not above the shipped one, so the copy stays
				// identical to the shipped file.
				foreach (int version in new[] { 14, 13 })
				{
					WriteSettings(folder, 3, 2, version);
					Play(run, "wait 3\nquit\n", server: server);
					Assert.Equal(File.ReadAllText(DataFile).Trim(), File.ReadAllText(copy).Trim());
				}
				// Same settings version: othersState is kept although the interval settings apply.
				WriteSettings(folder, 3, 7, 15, interval1: 45);
				Play(run, "wait 3\nquit\n", server: server);
				Assert.Equal("15", (string)JsonNode.Parse(File.ReadAllText(copy))["Version"].ToString());
				Assert.Equal("2", run.Pref("othersState"));
				Assert.Equal("45", run.Pref("InterstitialAdsIntervalTime1"));
				// Settings version 4 is newer, so othersState 7 applies. Data version 14 is lower
				// than the copy's 15, so the copy is kept.
				WriteSettings(folder, 4, 7, 14);
				Play(run, "wait 3\nquit\n", server: server);
				Assert.Equal("7", run.Pref("othersState"));
				Assert.Equal("15", (string)JsonNode.Parse(File.ReadAllText(copy))["Version"].ToString());
				// A minor version step is newer too.
				WriteSettings(folder, 4, 7, 15.5);
				Play(run, "wait 3\nquit\n", server: server);
				Assert.Equal("15.5", (string)JsonNode.Parse(File.ReadAllText(copy))["Version"].ToString());
				// The server switches interstitials off again, and an interval of 0 is stored too.
				WriteSettings(folder, 4, 7, 14, interval1: 0, interstitials: false);
				Play(run, "wait 3\nquit\n", server: server);
				Assert.Equal(("0", "0"), (run.Pref("InterstitialAds"), run.Pref("InterstitialAdsIntervalTime1")));
			}
			finally { GameRun.StopServer(); }
		}

		[Fact]
		public void TheDailyResetLeavesALocationWithoutATaskWhenNoneFitsThePlayersLevel()
		{
			// A level-1 player with Snow opened (bought with crystals): Snow has no level-1 task. The
			// last check was the day before, so the launch at noon resets the tasks.
			var run = new GameRun();
			Play(run, FirstLaunch + "quit\n");
			// Prefs are planted between launches. The timestamp is in seconds since 1970, one day
			// before the next launch.
			run.SavePref("Location_Snow", "Opened");
			run.SavePref("LastTimeStemp", (int)(new DateTime(2026, 12, 11, 12, 0, 0) - new DateTime(1970, 1, 1)).TotalSeconds);
			// PlayAt fixes the launch clock at noon the next day, past the daily reset.
			string output = run.PlayAt("2026-12-12 12:00:00", Menu + "show\nquit\n");
			Assert.DoesNotContain("Exception", output);
			Assert.Contains("/Canvas/PanelTab/ButtonTab_HEROES", output);
			// The reset finds no task for Snow at level 1 and leaves it at 0 without throwing.
			Assert.Equal(0, run.PrefInt("Task_Snow"));
			Assert.Equal("1", run.Pref("Task_" + (string)Data["Main"]["OpenedLocations"][0]));
			// The new timestamp is compared in 100 s buckets, so the launch's few seconds do not
			// matter.
			Assert.Equal((int)(new DateTime(2026, 12, 12, 12, 0, 0) - new DateTime(1970, 1, 1)).TotalSeconds / 100, run.PrefInt("LastTimeStemp") / 100);
		}

		[Fact]
		public void GiftTimerStepsThroughAdTimesThenIsNotAvailableUntil4OClockTheNextDay()
		{
			var run = new GameRun();
			const string noon = "2026-12-10 12:00:00";
			// 04:00 UTC of the launch day in epoch seconds; at12 adds 8 hours to give noon.
			int at4 = (int)(new DateTime(2026, 12, 10, 4, 0, 0, DateTimeKind.Utc) - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
			int at12 = at4 + 8 * 3600;
			// The free first gift is taken on the first launch, so later taps go to the video
			// steps.
			run.PlayAt(noon, FirstLaunch + Tap + "quit\n");
			Assert.Equal("1", run.Pref("FirstGiftTaken"));

			// 10 s after the free gift the first video gift counts down from AdTimes[0] (shown after
			// 9 s of menu time and the launch's few real seconds).
			run.SavePref("LastGiftTimeStemp", at12 - 10);
			// Text works on the whole output here, since the launch prints one screen.
			int left = Seconds(Text(run.PlayAt(noon, Menu + "show\nquit\n"), "Text_Time"));
			// Planted 10 s ago, and the screen comes after 9 s of menu time plus up to 5 s of real
			// launch time. For example, if AdTimes[0] were 300, left must lie between 276 and 281.
			Assert.InRange(left, AdTimes[0] - 10 - 9 - 5, AdTimes[0] - 10 - 9);

			// Each step opens once its AdTimes entry has passed; the video moves on to the next one.
			for (int i = 0; i < AdTimes.Length; i++)
			{
				// Planting the last gift just over AdTimes[i] ago makes step i open now; the tap
				// then moves IndexTime to i + 1.
				run.SavePref("LastGiftTimeStemp", at12 - AdTimes[i] - 1);
				string output = run.PlayAt(noon, Menu + "show\n" + Tap + "quit\n");
				Assert.Equal("OPEN", Text(output, "Text_Time"));
				Assert.Contains("Ads show REWARDED_VIDEO", output);
				Assert.Equal((i + 1).ToString(), run.Pref("IndexTime"));
			}

			// After the last step: not available for the rest of the day.
			string after = run.PlayAt(noon, Menu + "show\n" + Tap + "quit\n");
			Assert.Equal("NOT AVAILABLE", Text(after, "Text_Time"));
			Assert.DoesNotContain("Ads show REWARDED_VIDEO", after);

			// The next day, still so before 04:00; from 04:00 the steps start again at AdTimes[0].
			Assert.Equal("NOT AVAILABLE", Text(run.PlayAt("2026-12-11 03:30:00", Menu + "show\nquit\n"), "Text_Time"));
			// The 04:00 boundary restarts the steps, so IndexTime is back to 0.
			Assert.Equal("OPEN", Text(run.PlayAt("2026-12-11 04:30:00", Menu + "show\nquit\n"), "Text_Time"));
			Assert.Equal("0", run.Pref("IndexTime"));
		}

		[Fact]
		public void InterstitialWaitsInterval1OnTheFirstCheckThenInterval2SinceTheLastOneShown()
		{
			var run = new GameRun();
			string folder = Temp();
			// Interval 1 is 3 s and interval 2 is 6 s; othersState 0 and data version 14 leave the
			// rest as shipped.
			WriteSettings(folder, 3, 0, 14, interval1: 3, interval2: 6);
			string output;
			try
			{
				string ask = "call ManagerAds ShowInterstitial\n";
				// sleep spaces the checks in real time, which the expected timings below count in.
				output = run.Play("sleep 0.3\nwait 3\n" + ask + "sleep 4\n" + ask + "sleep 3.5\n" + ask + ask + "quit\n",
					server: GameRun.StartServer(folder));
			}
			finally { GameRun.StopServer(); }
			// Real seconds since launch: ~0.5 refused (interval 1); ~4.5 refused, as the second check
			// already waits interval 2; ~8 shown; at once after that refused again.
			Assert.Equal(new[] { "False", "False", "True", "False" },
				Regex.Matches(output, @"ShowInterstitial: ok (\w+)").Select(m => m.Groups[1].Value));
			// Only the third check actually shows an interstitial.
			Assert.Equal(1, Lines(output, "Ads show INTERSTITIAL"));
		}

		// ---------------------------------------------------------------- helpers

		/// Plays and fails on anything the engine wrote to standard error (caught exceptions).
		static string Play(GameRun run, string commands, bool storePays = false, string server = null)
		{
			// Standard error is captured for the length of the run and restored before asserting.
			// The assertion is in finally, so it runs even when Play throws, and later code gets
			// the original writer back.
			var err = new StringWriter();
			var old = Console.Error;
			Console.SetError(err);
			try { return run.Play(commands, storePays: storePays, server: server); }
			finally
			{
				Console.SetError(old);
				Assert.Equal("", err.ToString());
			}
		}

		/// settings.json for the studio server: the settings and a GameData copy of the shipped data.
		static void WriteSettings(string folder, int version, int othersState, double dataVersion, int interval1 = 30, int interval2 = 90, bool interstitials = true)
		{
			var gameData = JsonNode.Parse(File.ReadAllText(DataFile));
			// The GameData entry is the shipped data with only its Version replaced.
			gameData["Version"] = dataVersion;
			// The defaults 30 and 90 are the intervals the J4 test expects to find stored.
			var settings = new JsonObject
			{
				["version"] = version,
				["data"] = new JsonObject
				{
					["canShowRate"] = true, ["othersState"] = othersState, ["InterstitialAds"] = interstitials,
					["InterstitialAdsIntervalTime1"] = interval1, ["InterstitialAdsIntervalTime2"] = interval2, ["GameData"] = gameData,
				},
			};
			File.WriteAllText(Path.Combine(folder, "settings.json"), settings.ToJsonString());
		}

		/// <summary>
		/// Counts the output lines that contain the given text.
		/// </summary>
		static int Lines(string output, string contains) => GameRun.Lines(output, contains).Count();

		/// <summary>
		/// Accepts only hh:mm:ss countdown texts; OPEN or NOT AVAILABLE would throw.
		/// </summary>
		static int Seconds(string hhmmss) => (int)TimeSpan.ParseExact(hhmmss, @"hh\:mm\:ss", null).TotalSeconds;

		/// <summary>
		/// A fresh, empty folder for the server on each call.
		/// </summary>
		static string Temp() => Directory.CreateTempSubdirectory("server-").FullName;

		static string Root()
		{
			var dir = new DirectoryInfo(AppContext.BaseDirectory);
			while (!File.Exists(Path.Combine(dir.FullName, "Game.csproj"))) dir = dir.Parent;
			return dir.FullName;
		}

	}
}
