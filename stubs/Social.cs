// Stand-in for Unity's Social API on Game Center (namespace UnityEngine), a sign-in and leaderboard
// service that can't be had here: the local player signs in at once, and each board keeps the
// highest score reported to it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class LocalUser
	{
		public virtual void Authenticate(Action<bool> callback)
		{
			callback(true);
		}
	}

	public static class Social
	{
		public static LocalUser localUser = new LocalUser();
		private static Dictionary<string, long> boards = new Dictionary<string, long>();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			long best;
			boards.TryGetValue(board, out best);
			boards[board] = Math.Max(best, score);
			callback(true);
		}

		public static void ShowLeaderboardUI()
		{
			foreach (KeyValuePair<string, long> board in boards)
			{
				Console.WriteLine("Leaderboard " + board.Key + ": " + board.Value);
			}
		}
	}
}
