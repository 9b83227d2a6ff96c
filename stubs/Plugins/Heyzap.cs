// Stand-in for the Heyzap ads plug-in: a fetch loads a blank ad, Show plays it at once through the listener.
using System;
using UnityEngine;

namespace Heyzap
{
	public class HeyzapAds
	{
		public const int FLAG_NO_OPTIONS = 0;

		public static void Start(string publisherId, int options) { Debug.Log("Heyzap started (" + publisherId + ")"); }

		// Plays one blank ad: the display events in order, then the ad is used up.
		internal static void Play(string kind, Action<string> emit, bool incentivized)
		{
			Host.Log.Add("ad shown: " + kind);
			if (emit == null) return;
			emit("show");
			emit("audio_starting");
			emit("audio_finished");
			if (incentivized) emit("incentivized_result_complete");
			emit("hide");
		}
	}

	public class HZIncentivizedAd
	{
		public delegate void AdDisplayListener(string adState, string adTag);
		static bool loaded;
		static AdDisplayListener listener;

		/// <summary>
		/// Fetch marks an ad ready at once, where the real SDK loads it over the network. Show then
		/// sends every display event synchronously, before it returns.
		/// </summary>
		public static void Fetch() { loaded = true; }
		public static bool IsAvailable() { return loaded; }
		public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

		public static void Show()
		{
			if (!loaded) return;
			loaded = false;
			AdDisplayListener l = listener;
			HeyzapAds.Play("incentivized", l == null ? (Action<string>)null : s => l(s, "default"), true);
		}
	}

	public class HZInterstitialAd
	{
		static bool loaded;
		static readonly System.Collections.Generic.HashSet<string> chartboostLoaded = new System.Collections.Generic.HashSet<string>();

		public static void Fetch() { loaded = true; }
		public static bool IsAvailable() { return loaded; }

		public static void Show()
		{
			if (!loaded) return;
			loaded = false;
			HeyzapAds.Play("interstitial", null, false);
		}

		public static void ChartboostFetchForLocation(string location) { chartboostLoaded.Add(location); }
		public static bool ChartboostIsAvailableForLocation(string location) { return chartboostLoaded.Contains(location); }

		public static void ChartboostShowForLocation(string location)
		{
			if (chartboostLoaded.Remove(location)) HeyzapAds.Play("interstitial at " + location, null, false);
		}
	}
}
