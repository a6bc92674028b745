using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>Boot, a new jellyfish, coming back, growth.</summary>
public class BootTests : GameTest
{
	[Fact]
	public void FirstLaunchGoesToPushAndLaterOnesToDefault()
	{
		// The second launch goes to default only because of what the first one saved, since the
		// constructor clears PlayerPrefs just once per test.
		Launch(FIRST);
		Assert.Equal("push", Application.loadedLevelName);
		Assert.Contains("Analytics: Init", output.ToString());
		Launch(FIRST);
		Assert.Equal("default", Application.loadedLevelName);
	}

	[Fact]
	public void ANewJellyfishStartsAtDayOneWithTheTutorial()
	{
		Launch(PUSH);
		string screen = Screen();
		Assert.Contains("day_text: Day 1\n", screen);
		Assert.Contains("size_text: 20.000000mm", screen);
		Assert.Contains("food_text: 70%", screen);
		Assert.Contains("water_dirt: RGBA(0.450, 0.500, 0.200, 0.000)", screen);
		Assert.Equal("bgm1", AudioManager.Instance.playingBgm);
		Assert.Contains("Ad: banner shown", output.ToString());
		Assert.Contains("dialog_title: 饲养属于你的水母吧！", screen);
		Tap("ok");
		Assert.Contains("dialog_title: 这就给它喂食吧。", Screen());
		Tap("ok");
		Assert.DoesNotContain("dialog", Screen());
		Assert.Equal(PlayerType.Jellyfish, Object.FindObjectOfType<Player>().GetPlayerType());
	}

	[Fact]
	public void ComingBackSaysHowMuchItGrewAndResumeResizes()
	{
		// The first launch is a day back, so the coming-back dialog should report 1.4 mm of
		// growth.
		Returning(1);
		Launch(DEFAULT);
		AssertSize("dialog_body: 水母 长大了 ", 1.4);
		Assert.Contains("Analytics: /Boot/Day2", output.ToString());
		WaitFor(() => output.ToString().Contains("Ad: dialog ad"));
		Tap("pause");
		// Moving the first launch to two days back while paused stands for time passing, which
		// resume must pick up: 20 + 2 × 1.4 = 22.8 mm on Day 3.
		SaveDate("firstSaveDate", 2);
		Tap("resume");
		Assert.Contains("day_text: Day 3", Screen());
		AssertSize("size_text: ", 22.8);
	}

	[Fact]
	public void SizeAndDayFollowTheTimeSinceTheFirstLaunch()
	{
		// 100 days back gives Day 101 and 20 + 100 × 1.4 = 160 mm, too early for the pool button
		// that 365 days brings.
		Returning(100);
		Launch(DEFAULT);
		Assert.Contains("day_text: Day 101", Screen());
		AssertSize("size_text: ", 160);
		Assert.DoesNotContain("pool", Buttons());
		Returning(365);
		Launch(DEFAULT);
		Assert.Contains("pool", Buttons());
		Assert.DoesNotContain("pool_reset", Buttons());
		// PlayerPrefs persist between launches within one test, so this only raises the pool
		// level; the pool button then gives way to pool_reset.
		PlayerPrefs.SetInt("poolLv", 1);
		Launch(DEFAULT);
		Assert.Equal(new[] { "pool_reset" }, Buttons().Where(b => b.StartsWith("pool")));
	}

	/// <summary>The shown size in mm, from the exact value up to the growth of the moment the scene takes to load.</summary>
	static void AssertSize(string label, double mm)
	{
		// The upper bound allows for growth while the scene loads: at 1.4 mm a day, 0.000003 mm is
		// about 0.19 s. The number parses with the invariant culture that GameTest sets.
		Match shown = Regex.Match(Screen(), Regex.Escape(label) + @"([\d.]+)mm");
		Assert.InRange(double.Parse(shown.Groups[1].Value), mm, mm + 0.000003);
	}
}
