// Stand-ins for the outside services that are not served here. They show nothing and print what they would
// do: the ad SDK (HeyzapAds, HZBannerAd, HZInterstitialAd, HZIncentivizedAd), the games service (SocialWrapper,
// and Social in the engine's namespace: signs the player in, keeps reported scores in memory), the phone's
// share sheet (Share).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine {
	public static class Social {
		public static LocalUser localUser = new LocalUser();
		public static List<string> scores = new List<string>();

		public static void ReportScore(long score, string board, Action<bool> callback) {
			Console.WriteLine("score " + score + " reported to " + board);
			scores.Add(board + " " + score);
			callback(true);
		}
	}

	public class LocalUser {
		public void Authenticate(Action<bool> callback) {
			Console.WriteLine("signed in");
			callback(true);
		}
	}
}

public class SocialWrapper {
	public static void Activate() { Console.WriteLine("games service activated"); }
	public static void ShowLeaderboardUI() { Console.WriteLine("leaderboard: " + string.Join(", ", Social.scores)); }
}

public class HeyzapAds {
	public const int FLAG_NO_OPTIONS = 0;
	public static void start(string publisherId, int flags) { Console.WriteLine("ads: started"); }
}

public class HZBannerAd {
	public const string POSITION_BOTTOM = "bottom";
	public static void show(string position) { Console.WriteLine("ads: banner shown at the " + position); }
	public static void hide() { Console.WriteLine("ads: banner hidden"); }
}

public class HZInterstitialAd {
	public static void show(string tag) { Console.WriteLine("ads: interstitial shown"); }
}

public class HZIncentivizedAd {
	public static void fetch(string tag) { Console.WriteLine("ads: rewarded video fetched"); }

	public static void show(string tag, Action<bool> completed) {
		Console.WriteLine("ads: rewarded video shown, watched to the end");
		completed(true);
	}
}

public class Share {
	public static void CallShare(string title, string subject, string text) { Console.WriteLine("share (" + title + ") " + subject + ": " + text.Replace("\n", " ")); }
}
