// Stand-in for Unity's Social API and its Game Center platform (a sign-in service, not rebuilt): no player is signed in here.
using System;

namespace UnityEngine
{
	public static partial class Social
	{
		public static SocialPlatforms.ILocalUser localUser { get; } = new SocialPlatforms.LocalUser();

		// Nothing can be reported without a signed-in player: each report answers failure.
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { callback(false); }
		public static void ReportScore(long score, string board, Action<bool> callback) { callback(false); }
		public static void ShowAchievementsUI() { }
		public static void ShowLeaderboardUI() { }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public partial interface ILocalUser
	{
		bool authenticated { get; }
		string id { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	internal partial class LocalUser : ILocalUser
	{
		public bool authenticated { get { return false; } }
		public string id { get { return "0"; } }
		public string userName { get { return "Lerpz"; } }

		// The sign-in service cannot be reached: authentication always fails.
		public void Authenticate(Action<bool> callback) { callback(false); }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	public partial class GameCenterPlatform
	{
	}
}
