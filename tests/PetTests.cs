/*
 * Sets saved gauges and dates in PlayerPrefs before a launch, then checks what the game shows and
 * saves. The expected numbers follow a food gauge that loses 25 a day and gains 10 a meal up to
 * 100, and water dirt that reaches 50 in 3.5 days, shown as the alpha of water_dirt.
 */
using UnityEngine;
using Xunit;

/// <summary>Feeding, hunger and death, water, the name; and the gauges' rules.</summary>
public class PetTests : GameTest
{
	[Fact]
	public void FoodIsEatenAndTheGaugeRisesByTenToAtMostAHundred()
	{
		Returning(1);
		PlayerPrefs.SetInt("hungryParam", 85);
		Launch(DEFAULT);
		FoodManager foodManager = Object.FindObjectOfType<FoodManager>();
		Tap("food");
		Assert.True(foodManager.IsFoodExist());
		// Four seconds of frames let the food be eaten: 85 + 10 = 95, and a second meal stops at
		// 100.
		Frames(4);
		Assert.False(foodManager.IsFoodExist());
		Assert.Contains("food_text: 95%", Screen());
		Tap("food");
		Frames(4);
		Assert.Contains("food_text: 100%", Screen());
	}

	[Fact]
	public void TheFoodGaugeFallsAQuarterADay()
	{
		Returning(1);
		PlayerPrefs.SetInt("hungryParam", 70);
		// One day since the last hunger update: 70 − 25 = 45.
		SaveDate("lastHungryParamUpdateDate", 1);
		Launch(DEFAULT);
		Assert.Contains("food_text: 45%", Screen());
	}

	[Fact]
	public void TheFirstDeathIsSparedAndTheNextStartsANewJellyfish()
	{
		Returning(10);
		// 10 − 25 after a day falls below zero; this first death is spared and the gauge refilled.
		// Setting 0 while the game runs then brings a real death, and ok starts a new jellyfish.
		PlayerPrefs.SetInt("hungryParam", 10);
		SaveDate("lastHungryParamUpdateDate", 1);
		Launch(DEFAULT);
		Frames(1.5f);
		Assert.Contains("food_text: 100%", Screen());
		Assert.Equal(AppManager.STATE.NORMAL, Object.FindObjectOfType<AppManager>().state);

		PlayerPrefs.SetInt("hungryParam", 0);
		Frames(1.5f);
		Assert.DoesNotContain("food_text", Screen());
		Assert.Contains("dialog_title: 水母死掉了……", Screen());
		Tap("ok");
		Frames(0.3f);
		Assert.Contains("day_text: Day 1\n", Screen());
		Assert.Contains("food_text: 100%", Screen());
	}

	[Fact]
	public void TheWaterIsHalfDirtyInHalfAWeek()
	{
		Returning(4);
		SaveDate("lastWaterQualityUpdateDate", 3.5);
		Launch(DEFAULT);
		Assert.Equal(50, PlayerPrefs.GetInt("waterQuality"));
		Assert.Contains("water_dirt: RGBA(0.450, 0.500, 0.200, 0.500)", Screen());
	}

	[Fact]
	public void ALaunchWithEmptyWaterIsADeath()
	{
		Returning(10);
		// Unlike the hunger test, the death count is already 1, and 8 days fully dirties the water
		// (alpha 1.000), so the launch itself ends in death; the extra frame lets the dialog
		// appear.
		PlayerPrefs.SetInt("DIE_COUNT_SAVE_KEY", 1);
		SaveDate("lastWaterQualityUpdateDate", 8);
		Launch(DEFAULT);
		Engine.Frame(0.02f);
		Assert.Contains("dialog_title: 水母死掉了……", Screen());
		Assert.Contains("water_dirt: RGBA(0.450, 0.500, 0.200, 1.000)", Screen());
	}

	[Fact]
	public void ANameTypedInThePanelIsKeptWithoutNewlinesAndCancelKeepsTheOld()
	{
		Returning(1);
		Launch(DEFAULT);
		Tap("ok");
		Tap("menu");
		Tap("name");
		Assert.Contains("input: 水母", Screen());
		// The typed line holds a backslash-n escape between Kura and ge; the kept name must come
		// out as Kurage.
		Tap("type Kura\\nge");
		Tap("ok");
		Player player = Object.FindObjectOfType<Player>();
		Assert.Equal("Kurage", player.GetPlayerName());
		Tap("pause");
		Assert.Contains("Kurage想吃东西。", output.ToString());

		Frames(0.5f);
		Tap("menu");
		Tap("name");
		Tap("type Other");
		Tap("cancel");
		Assert.Equal("Kurage", player.GetPlayerName());
	}
}
