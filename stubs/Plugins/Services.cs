// Stand-in for the billing, game services and Facebook plug-ins: unpaid and signed out unless a test's own call says otherwise.
using System.Collections.Generic;
using UnityEngine;

public class UM_InAppProduct
{
	public string LocalizedPrice;
}

public static class UM_InAppPurchaseManager
{
	static readonly List<string> owned = new List<string>();

	/// <summary>Stand-in only: a test marks a product as paid for (or not).</summary>
	public static void MarkOwned(string productId, bool isOwned = true) { owned.Remove(productId); if (isOwned) owned.Add(productId); }

	public static void Connect() { Host.Log.Add("billing: connected"); }

	/// <summary>Succeeds only for a product marked owned.</summary>
	public static bool Purchase(string productId)
	{
		bool paid = owned.Contains(productId);
		Host.Log.Add("billing: purchase " + productId + (paid ? " done" : " failed"));
		return paid;
	}

	public static List<string> Restore()
	{
		Host.Log.Add("billing: restore found " + owned.Count);
		return new List<string>(owned);
	}

	/// <summary>No store here, so there is no product info.</summary>
	public static UM_InAppProduct GetProductById(string productId) { return null; }
}

public static class UM_GameServiceManager
{
	/// <summary>Stand-in only: a test allows sign-in; refused otherwise.</summary>
	public static bool AllowSignIn;
	public static bool IsConnected { get; private set; }

	public static bool Connect(bool askedByPlayer)
	{
		IsConnected = AllowSignIn;
		Host.Log.Add("game services: sign-in " + (IsConnected ? "done" : "refused"));
		return IsConnected;
	}

	public static void Disconnect() { IsConnected = false; Host.Log.Add("game services: signed out"); }
	public static bool SubmitScore(string leaderboardId, long score) { return Submit("score " + leaderboardId + " " + score); }
	public static bool UnlockAchievement(string achievementId) { return Submit("achievement " + achievementId); }
	public static void ShowAchievementsUI() { if (IsConnected) Host.Log.Add("game services: achievements shown"); }
	public static void ShowLeaderBoardUI(string leaderboardId) { if (IsConnected) Host.Log.Add("game services: leaderboard " + leaderboardId + " shown"); }

	static bool Submit(string what)
	{
		if (!IsConnected) return false;
		Host.Log.Add("game services: " + what);
		return true;
	}
}

public static class FB
{
	/// <summary>Stand-in only: a test allows login; refused otherwise.</summary>
	public static bool AllowLogin;
	public static bool IsLoggedIn { get; private set; }

	public static bool LogIn()
	{
		IsLoggedIn = AllowLogin;
		Host.Log.Add("facebook: login " + (IsLoggedIn ? "done" : "refused"));
		return IsLoggedIn;
	}

	public static bool ShareLink(string url, string title)
	{
		if (!IsLoggedIn) return false;
		Host.Log.Add("facebook: shared " + title + " " + url);
		return true;
	}
}
