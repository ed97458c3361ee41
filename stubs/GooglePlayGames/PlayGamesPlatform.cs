// Stand-in of the Google Play Games sign-in and leaderboard service, not the service: a local
// player signs in, and the best score reported to each leaderboard is kept in memory.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		public static readonly PlayGamesPlatform Instance = new PlayGamesPlatform();

		/// <summary>Set only by a test, to make sign-in fail.</summary>
		public bool refuseSignIn;
		internal bool signedIn;
		readonly Dictionary<string, long> best = new Dictionary<string, long>();

		public ILocalUser localUser => new PlayGamesLocalUser(this);

		public static PlayGamesPlatform Activate() => (PlayGamesPlatform)(Social.Active = Instance);

		/// <summary>Keeps the board's best score; nothing is kept while signed out.</summary>
		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (signedIn)
				best[board] = Math.Max(score, best.GetValueOrDefault(board));
			callback(signedIn);
		}

		public void ShowLeaderboardUI(string board) => Console.WriteLine("leaderboard " + board + ": " + best.GetValueOrDefault(board));
	}
}

namespace GooglePlayGames.BasicApi
{
	public class PlayGamesLocalUser : ILocalUser
	{
		readonly PlayGamesPlatform platform;

		public PlayGamesLocalUser(PlayGamesPlatform platform) => this.platform = platform;

		public void Authenticate(Action<bool> callback) => callback(platform.signedIn = !platform.refuseSignIn);
	}
}
