using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>What the buttons do, and the branches they rest on.</summary>
public class ButtonTests : GameTest
{
	int Count(string text)
	{
		// Counts over everything printed since this test began; escaping keeps punctuation in the
		// text literal.
		return Regex.Matches(output.ToString(), Regex.Escape(text)).Count;
	}

	void LaunchAfter(double days)
	{
		Returning(days);
		Launch(DEFAULT);
		Tap("ok");
	}

	void ChangeWater()
	{
		Tap("water");
		// The extra 0.02 s frame after the tap is when, as the first test shows, the cleaned-water
		// dialog is on screen for ok to close.
		Engine.Frame(0.02f);
		Tap("ok");
	}

	[Fact]
	public void WaterChangeCleansTheWaterAndThenShowsAnInterstitial()
	{
		// Seeding the stub's System.Random makes the run repeat. With the water 3.5 days old,
		// cleaning must bring the dirt alpha back to 0.
		Random.InitState(1);
		Returning(3);
		SaveDate("lastWaterQualityUpdateDate", 3.5);
		Launch(DEFAULT);
		Tap("ok");
		Tap("water");
		Engine.Frame(0.02f);
		Assert.Contains("dialog_title: 水干净了！", Screen());
		Assert.Contains("water_dirt: RGBA(0.450, 0.500, 0.200, 0.000)", Screen());
		Tap("ok");
		Assert.NotNull(GameObject.Find("ad_load_canvas(Clone)"));
		Assert.Equal(1, Count("Ad: interstitial"));
	}

	[Fact]
	public void TheReviewPromptComesFromDaySevenHalfTheTimeUntilAnswered()
	{
		Random.InitState(2);
		// Six days back is Day 7. With seed 2 the first change ends in an interstitial and the
		// second in the review prompt; after no sets reviewFlag, two more changes bring the count
		// to three, so the change that showed the prompt showed no interstitial.
		LaunchAfter(6);
		ChangeWater();
		Assert.Equal(1, Count("Ad: interstitial"));
		ChangeWater();
		Assert.Contains("dialog_title: Thank you for playing!", Screen());
		Tap("no");
		Assert.Equal(1, PlayerPrefs.GetInt("reviewFlag"));
		ChangeWater();
		ChangeWater();
		Assert.Equal(3, Count("Ad: interstitial"));
	}

	[Fact]
	public void PictureHidesTheButtonsAndSharesTheNameAndBothStoreLinks()
	{
		PlayerPrefs.SetString("playerName", "Kurage");
		LaunchAfter(1);
		Tap("picture");
		// The buttons vanish at once for the picture and come back after one more frame; the share
		// text carries the saved name and both store links.
		Assert.Empty(Buttons());
		Engine.Frame(0.02f);
		Assert.Contains("water", Buttons());
		string shared = output.ToString();
		Assert.Contains("See my Kurage\n[iPhone] https://itunes.apple.com/app/id", shared);
		Assert.Contains("[Android] https://play.google.com/store/apps/details?id=com.example.jellyfish", shared);
	}

	[Fact]
	public void APoolLevelShowsTheJellyfishSmallerAndNoLeavesIt()
	{
		LaunchAfter(365);
		Tap("pool");
		Tap("no");
		Assert.Equal(0, PlayerPrefs.GetInt("poolLv"));
		Tap("pool");
		Tap("yes");
		// 3.5 s of 0.1 s frames lets the pool change play out before the level and scale are read.
		Frames(3.5f);
		Assert.Equal(1, PlayerPrefs.GetInt("poolLv"));
		// Scale grows 0.014 a day from 0.2, matching the 20 mm and 1.4 mm a day of BootTests: 0.2
		// + 365 × 0.014 = 5.31, halved at pool level 1 to 2.655, checked to three decimals.
		Assert.Equal((0.2f + 365 * 0.014) / 2, Object.FindObjectOfType<Player>().transform.localScale.y, 3);
		Assert.Equal(AppManager.STATE.NORMAL, Object.FindObjectOfType<AppManager>().state);
	}

	[Fact]
	public void PoolResetGoesBackToLevelZero()
	{
		// At 10 days the pool button is not offered, but level 2 still shows pool_reset; yes must
		// take the level back to 0.
		PlayerPrefs.SetInt("poolLv", 2);
		LaunchAfter(10);
		Tap("pool_reset");
		Tap("yes");
		Frames(3.5f);
		Assert.Equal(0, PlayerPrefs.GetInt("poolLv"));
		Assert.DoesNotContain("pool_reset", Buttons());
	}

	[Fact]
	public void ResetStartsANewJellyfishAndKeepsTheDeviceIdentifier()
	{
		// Each of these is set away from its starting value so the reset is seen clearing it,
		// while the device identifier must survive it.
		PlayerPrefs.SetString("DeviceUniqueIdentifier", "device-1");
		PlayerPrefs.SetString("playerName", "Kurage");
		PlayerPrefs.SetInt("poolLv", 1);
		SaveDate("lastHungryParamUpdateDate", 1);
		LaunchAfter(10);
		Tap("menu");
		Tap("reset");
		Tap("yes");
		Frames(0.3f);
		Assert.Contains("day_text: Day 1\n", Screen());
		Assert.Contains("food_text: 100%", Screen());
		Assert.Equal(0, PlayerPrefs.GetInt("poolLv"));
		Assert.Equal("水母", Object.FindObjectOfType<Player>().GetPlayerName());
		Assert.Equal("device-1", PlayerPrefs.GetString("DeviceUniqueIdentifier"));
	}

	[Fact]
	public void WatchHidesTheTextsAndButtonsUntilWatchEnd()
	{
		LaunchAfter(1);
		Tap("watch");
		// Watching leaves watch_end as the only button and hides the banner; ending it shows the
		// banner a second time, after the launch's showing, with one interstitial.
		Assert.Equal(new[] { "watch_end" }, Buttons());
		Assert.DoesNotContain("day_text", Screen());
		Assert.Contains("Ad: banner hidden", output.ToString());
		Tap("watch_end");
		Assert.Contains("day_text", Screen());
		Assert.DoesNotContain("watch_end", Buttons());
		Assert.Equal(2, Count("Ad: banner shown"));
		Assert.Equal(1, Count("Ad: interstitial"));
	}

	[Fact]
	public void TheMenuClosesOnceItsTweenHasPlayed()
	{
		LaunchAfter(1);
		Tap("menu");
		Assert.Contains("uTweenAlpha menu: Forward in 0.3s", output.ToString());
		Tap("menu_close");
		Assert.Contains("uTweenAlpha menu: Reverse in 0.3s", output.ToString());
		Assert.Contains("menu_close", Buttons());
		// menu_close stays until the 0.3 s reverse tween has had time to play; 0.4 s of frames
		// covers it.
		Frames(0.4f);
		Assert.DoesNotContain("menu_close", Buttons());
		Assert.Equal(1, Count("Ad: interstitial"));
	}

	[Fact]
	public void LinksOpenTheirAddresses()
	{
		LaunchAfter(1);
		Tap("menu");
		foreach (string link in new[] { "other_apps", "policy", "review", "join_qq" }) {
			Tap(link);
		}
		string opened = output.ToString();
		Assert.Contains("OpenURL: " + Define.OTHER_APPS_URL, opened);
		Assert.Contains("OpenURL: " + Define.POLICY_URL, opened);
		Assert.Contains("OpenURL: " + Define.AN_STORE_URL, opened);
		Assert.Contains("GWCoreUtils: join the QQ group", opened);
	}

	[Fact]
	public void SoundMutesAndStopsTheBgm()
	{
		LaunchAfter(1);
		Tap("menu");
		Tap("sound");
		// After the first tap the label reads Sound ON while no BGM plays.
		Assert.Contains("sound: Sound ON", Screen());
		Assert.Null(AudioManager.Instance.playingBgm);
		Tap("sound");
		Assert.Contains("sound: Sound OFF", Screen());
	}

	[Fact]
	public void BgmStepsOneTwoOffAndBackToOne()
	{
		LaunchAfter(1);
		Tap("menu");
		Tap("bgm");
		// BGM starts at 1, so taps step 2, OFF, then 1 again, each label matching what
		// AudioManager plays.
		Assert.Contains("bgm: BGM:2", Screen());
		Assert.Equal("bgm2", AudioManager.Instance.playingBgm);
		Tap("bgm");
		Assert.Contains("bgm: BGM:OFF", Screen());
		Assert.Null(AudioManager.Instance.playingBgm);
		Tap("bgm");
		Assert.Contains("bgm: BGM:1", Screen());
		Assert.Equal("bgm1", AudioManager.Instance.playingBgm);
	}

	[Fact]
	public void LightStepsOneTwoOffAndBackToOneWithOneLightOn()
	{
		LaunchAfter(1);
		LightChanger lightChanger = Object.FindObjectOfType<LightChanger>();
		foreach (string expected in new[] { "2", "OFF", "1" }) {
			Tap("light");
			Assert.Contains("light: 灯光:" + expected + "\n", Screen());
			// Exactly one of the three lights is on: label 1 is index 0, label 2 is index 1, and
			// OFF leaves index 2 on.
			int on = expected == "OFF" ? 2 : int.Parse(expected) - 1;
			Assert.Equal(Enumerable.Range(0, 3).Select(i => i == on), lightChanger.lightObjectList.Select(o => o.activeSelf));
		}
	}

	[Fact]
	public void QuitRegistersTheNotificationsAndCloses()
	{
		LaunchAfter(1);
		Tap("menu");
		Tap("quit");
		Tap("yes");
		// In the stub, Application.Quit sets Engine.quit and saves PlayerPrefs first.
		Assert.True(Engine.quit);
		Assert.Contains("Notification 0 in ", output.ToString());
	}

	[Fact]
	public void PauseRegistersTheFoodWaterDayMarkAndWeeklyNotifications()
	{
		// Five days back is Day 6. At 86400 s a day, 69120, 155520 and 224640 s are 0.8, 1.8 and
		// 2.6 days; 302400 s is the 3.5 days that make the water half dirty in PetTests; 345600 s
		// is 4 days, reaching Day 10.
		LaunchAfter(5);
		Tap("pause");
		string registered = output.ToString();
		Assert.Contains("in 69120s: 水母想吃东西。", registered);
		Assert.Contains("in 155520s: 水母非常想吃东西。", registered);
		Assert.Contains("in 224640s: 请立刻喂食！　水母快要死了！", registered);
		Assert.Contains("in 302400s: 水有些脏了。", registered);
		Assert.Contains("in 574560s: 请快点换水！　水母快要死了！", registered);
		Assert.Contains("in 345600s: 今天是水母来到这里10天的纪念日。", registered);
		// The weekly notifications are counted by their shared closing words: nine of them.
		Assert.Equal(9, Count("的事，也希望你偶尔能想起来……"));
	}

	[Theory]
	[InlineData(25, "in 345600s: 今天是水母来到这里1个月的纪念日。")]
	[InlineData(360, "in 345600s: 今天是水母来到这里1年的纪念日。")]
	[InlineData(395, "in 345600s: 今天是水母来到这里400天的纪念日。")]
	[InlineData(1, null)]
	public void TheDayMarkIsTheNextSpecialDayOrHundredWithinAWeek(int days, string expected)
	{
		// Each case puts the mark 4 days (345600 s) after the pause: 25 days back is Day 26, so
		// Day 30 is a month; 360 gives Day 365, a year; 395 gives Day 400. One day back is Day 2,
		// and no mark is expected.
		LaunchAfter(days);
		Tap("pause");
		if (expected == null) {
			Assert.DoesNotContain("纪念日", output.ToString());
		} else {
			Assert.Contains(expected, output.ToString());
		}
	}
}
