/*
 * Reports gameplay events to Google Play Games: a score to one leaderboard, and one-step
 * increments to incremental achievements. The four grouping methods for headshots, item use, leg
 * shots and kills each send one event to five tiered achievements, so every tier advances
 * together. The shield, ice and health methods each advance a single achievement. Every increment
 * first checks Social.localUser.authenticated and otherwise does nothing, so events sent before
 * sign-in are dropped, not queued. The cast of Social.Active to PlayGamesPlatform needs Play Games
 * to be the active social platform, or it throws.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class PlayServicesScript : MonoBehaviour
{
	/// <summary>
	/// Achievement identifiers passed unchanged to IncrementAchievement; the code sends one step
	/// per event and never sends the tier's target count itself.
	/// </summary>
	static string legHit50Times = "ACHIEVEMENT_ID_50_LEG_HITS";
	static string legHit100Times = "ACHIEVEMENT_ID_100_LEG_HITS";
	static string legHit250Times = "ACHIEVEMENT_ID_250_LEG_HITS";
	static string legHit500Times = "ACHIEVEMENT_ID_500_LEG_HITS";
	static string legHit1000Times = "ACHIEVEMENT_ID_1000_LEG_HITS";

	static string headshot50 = "ACHIEVEMENT_ID_50_HEADSHOTS";
	static string headshot100 = "ACHIEVEMENT_ID_100_HEADSHOTS";
	static string headshot250 = "ACHIEVEMENT_ID_250_HEADSHOTS";
	static string headshot500 = "ACHIEVEMENT_ID_500_HEADSHOTS";
	static string headshot1000 = "ACHIEVEMENT_ID_1000_HEADSHOTS";

	static string use10Items = "ACHIEVEMENT_ID_USE_10_ITEMS";
	static string use50Items = "ACHIEVEMENT_ID_USE_50_ITEMS";
	static string use100Items = "ACHIEVEMENT_ID_USE_100_ITEMS";
	static string use250Items = "ACHIEVEMENT_ID_USE_250_ITEMS";
	static string use500Items = "ACHIEVEMENT_ID_USE_500_ITEMS";

	static string kill50Enemies = "ACHIEVEMENT_ID_KILL_50_ENEMIES";
	static string kill100Enemies = "ACHIEVEMENT_ID_KILL_100_ENEMIES";
	static string kill250Enemies = "ACHIEVEMENT_ID_KILL_250_ENEMIES";
	static string kill500Enemies = "ACHIEVEMENT_ID_KILL_500_ENEMIES";
	static string kill1000Enemies = "ACHIEVEMENT_ID_KILL_1000_ENEMIES";

	static string useShield100Times = "ACHIEVEMENT_ID_USE_SHIELD_100_TIMES";
	static string useIce100Times = "ACHIEVEMENT_ID_USE_ICE_100_TIMES";
	static string useHealth100Times = "ACHIEVEMENT_ID_USE_HEALTH_100_TIMES";

	/// <summary>
	/// Public and read at call time, so changing it redirects later ReportScore calls to another
	/// leaderboard.
	/// </summary>
	public static string leaderboradID = "LEADERBOARD_ID_EASY_MODE";



	public static void ReportScore(int scoreToReport)
	{
		// Unlike the increment methods this call has no authentication guard, and the empty
		// callback discards whether the report succeeded.
		Social.ReportScore(scoreToReport, leaderboradID, (bool success) =>
													  {
													  });
	}


	/// <summary>
	/// One headshot becomes five service calls, one per tier, so the 50 and 1000 tiers both gain
	/// exactly one step.
	/// </summary>
	public static void IncrementHeadshots()
	{
		IncrementHeadshot50Times();
		IncrementHeadshot100Times();
		IncrementHeadshot250Times();
		IncrementHeadshot500Times();
		IncrementHeadshot1000Times();
	}

	/// <summary>
	/// Same fan-out for item use: one use adds one step to each of the five item tiers.
	/// </summary>
	public static void IncrementUsedItems()
	{
		IncrementUseItmes10Times();
		IncrementUseItmes50Times();
		IncrementUseItmes100Times();
		IncrementUseItmes250Times();
		IncrementUseItmes500Times();
	}

	/// <summary>
	/// Same fan-out for leg hits; the five Report methods it calls are also public and can be
	/// called one at a time.
	/// </summary>
	public static void IncrementLegShots()
	{
		Report50LegHits();
		Report100LegHits();
		Report250LegHits();
		Report500LegHits();
		Report1000LegHits();
	}

	/// <summary>
	/// Same fan-out for kills; each Kill method it calls is public as well.
	/// </summary>
	public static void IncrementEnemieKills()
	{
		Kill50Enemies();
		Kill100Enemies();
		Kill250Enemies();
		Kill500Enemies();
		Kill1000Enemies();
	}

	/// <summary>
	/// Each tier method repeats this pattern: guard on authentication, cast the active platform,
	/// add one step, ignore the result.
	/// </summary>
	public static void Report50LegHits()
	{
		// When the player is not signed in, the step is lost rather than stored for later.
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(legHit50Times, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	public static void Report100LegHits()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(legHit100Times, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	public static void Report250LegHits()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(legHit250Times, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	public static void Report500LegHits()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(legHit500Times, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	public static void Report1000LegHits()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(legHit1000Times, 1,
												 (bool success) =>
												 {
												 });
		}

	}


	/// <summary>
	/// The headshot tier helpers are private, so inside this class only IncrementHeadshots reaches
	/// them.
	/// </summary>
	static void IncrementHeadshot50Times()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(headshot50, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	static void IncrementHeadshot100Times()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(headshot100, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	static void IncrementHeadshot250Times()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(headshot250, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	static void IncrementHeadshot500Times()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(headshot500, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	static void IncrementHeadshot1000Times()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(headshot1000, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	/// <summary>
	/// The item-use tier helpers are private and reached only through IncrementUsedItems.
	/// </summary>
	static void IncrementUseItmes10Times()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(use10Items, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	static void IncrementUseItmes50Times()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(use50Items, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	static void IncrementUseItmes100Times()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(use100Items, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	static void IncrementUseItmes250Times()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(use250Items, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	static void IncrementUseItmes500Times()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(use500Items, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	/// <summary>
	/// Adds one step to the 50-kill tier; IncrementEnemieKills calls it together with the other
	/// four tiers.
	/// </summary>
	public static void Kill50Enemies()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(kill50Enemies, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	public static void Kill100Enemies()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(kill100Enemies, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	public static void Kill250Enemies()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(kill250Enemies, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	public static void Kill500Enemies()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(kill500Enemies, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	/// <summary>
	/// A single untiered achievement: the caller makes one call per shield use, with no fan-out.
	/// </summary>
	public static void IncrementUseShield100Times()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(useShield100Times, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	public static void Kill1000Enemies()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(kill1000Enemies, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	/// <summary>
	/// Single ice achievement, advanced one step per call.
	/// </summary>
	public static void IncrementIce100Times()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(useIce100Times, 1,
												 (bool success) =>
												 {
												 });
		}

	}

	/// <summary>
	/// Single health achievement, advanced one step per call.
	/// </summary>
	public static void IncrementHealth100Times()
	{
		if (Social.localUser.authenticated)
		{
			((GooglePlayGames.PlayGamesPlatform) Social.Active).IncrementAchievement(useHealth100Times, 1,
												 (bool success) =>
												 {
												 });
		}

	}

}
