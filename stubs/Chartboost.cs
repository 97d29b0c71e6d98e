// Stand-in for the Chartboost ad SDK (Chartboost.CBBinding), an ad service that can't be had here:
// it caches and shows placeholder interstitials, printing what it shows; no ad is fetched.
using System;
using System.Collections.Generic;

namespace Chartboost
{
	public class CBBinding
	{
		private static HashSet<string> cached = new HashSet<string>();
		private static string showing;

		/// <summary>
		/// The stand-in needs no app id or signature.
		/// </summary>
		public static void init(string appId, string appSignature)
		{
		}

		public static void cacheInterstitial(string location)
		{
			cached.Add(location);
		}

		/// <summary>
		/// Shows a cached interstitial only; showing uses it up.
		/// </summary>
		public static void showInterstitial(string location)
		{
			if (cached.Remove(location))
			{
				showing = location;
				Console.WriteLine("Chartboost: showing interstitial " + location);
			}
		}

		/// <summary>
		/// Closes a showing interstitial and tells whether there was one.
		/// </summary>
		public static bool onBackPressed()
		{
			if (showing == null)
			{
				return false;
			}
			Console.WriteLine("Chartboost: closed interstitial " + showing);
			showing = null;
			return true;
		}

		/// <summary>
		/// Nothing plays in the stand-in, so there is nothing to pause.
		/// </summary>
		public static void pause(bool paused)
		{
		}

		public static void destroy()
		{
			cached.Clear();
			showing = null;
		}
	}
}
