/*
 * Drives the game through Program.Command, catches everything it prints in a StringWriter, and
 * asserts on those lines, on object state and on saved PlayerPrefs. The constructor points the
 * console at that writer, gives each test a new prefs file, resets the static restart count and
 * restarts the engine at Splash. Menu and Game reach the later scenes only by waiting and
 * clicking, so they depend on the splash and load delays that the first tests pin down. The tests
 * share static state, so they run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scenes as the start builds them, through the same frame step and commands, from an
// empty PlayerPrefs store.
public class JobTests {
	/// <summary>
	/// Holds all output since the test began; Run keeps only what its own commands added.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public JobTests() {
		Console.SetOut(output);
		PlayerPrefs.path = Path.GetTempFileName();
		// This static count outlives the previous test's objects, so it is zeroed by hand.
		GameManager.fullscreenadCount = 0;
		// Begin also drops any objects the previous test kept.
		Engine.Begin(Program.Scenes);
	}

	// Runs the commands and returns what they printed.
	string Run(params string[] commands) {
		int start = output.ToString().Length;
		foreach (var command in commands) Program.Command(command);
		return output.ToString().Substring(start);
	}

	/// <summary>
	/// 4.1 s is 205 frames, just past the splash, which the first test shows ends between 3.9 and
	/// 4.1 s.
	/// </summary>
	string Menu() { return Run("wait 4.1"); }
	/// <summary>
	/// The click loads the game scene between .16 and .2 s later, as the banner test shows.
	/// </summary>
	string Game() { return Run("wait 4.1", "click LoadMainGameScene", "wait .2"); }
	/// <summary>
	/// Finds only active objects; a missing one makes GetComponent throw on null.
	/// </summary>
	static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	static int Count(string printed, string part) { return printed.Split('\n').Count(l => l.Contains(part)); }

	[Fact]
	public void SplashStartsAdsSpinsLogoFadesAndOpensMenu() {
		string splash = Run("wait 2.9");
		Assert.Contains("ads: started", splash);
		Assert.True(Find<Transform>("Logo").eulerAngles.z > 200);
		Assert.DoesNotContain("show FadeOut", splash);
		Assert.Contains("show FadeOut", Run("wait .2"));
		Assert.DoesNotContain("scene MainMenu", Run("wait .8"));
		Assert.Contains("scene MainMenu", Run("wait .2"));
	}

	[Fact]
	public void MenuTogglesShowSavedChoiceAndSaveFlips() {
		PlayerPrefs.SetInt("music", 1);
		// In these assertions, a saved music value of 1 goes with stopped music and a checked
		// toggle. Flipping the toggle plays the music and saves 0.
		Assert.Contains("stop Music Manager", Menu());
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.True(Find<Toggle>("MusicToggle").isOn);
		Assert.False(Find<Toggle>("VolumeToggle").isOn);
		Assert.Contains("play Music Manager", Run("toggle music"));
		Assert.Contains("volume 0", Run("toggle sound"));
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
	}

	[Fact]
	public void MenuZigzagSpawnsFlipsAndGoes() {
		Assert.Equal(1, Count(Menu(), "new ZZ"));
		var zigzag = Find<Rigidbody2D>("ZZ");
		float x = zigzag.velocity.x;
		// The zigzag keeps its sideways speed for .5 s, has reversed it by .6 s and has it back by
		// .8 s.
		Run("wait .5");
		Assert.Equal(x, zigzag.velocity.x);
		Run("wait .1");
		Assert.Equal(-x, zigzag.velocity.x);
		Run("wait .2");
		Assert.Equal(x, zigzag.velocity.x);
		string later = Run("wait 4.5");
		Assert.Equal(1, Count(later, "new ZZ"));
		Assert.Contains("gone ZZ", later);
	}

	[Fact]
	public void PlayLoadsGameSceneWithBannerShortlyAfterClick() {
		Assert.Contains("ads: banner hidden", Menu());
		Assert.DoesNotContain("scene", Run("click LoadMainGameScene", "wait .16"));
		string loaded = Run("wait .04");
		Assert.Contains("scene MainGameScene", loaded);
		Assert.Contains("ads: banner shown at the bottom", loaded);
	}

	[Fact]
	public void RunStartsOnFirstTapFlipsOnEachTapAndCountsTime() {
		Game();
		var player = Find<Rigidbody2D>("Player");
		Vector3 start = player.transform.position;
		Run("wait 1");
		Assert.Equal(start.y, player.transform.position.y);
		Assert.Equal("0s", Find<Text>("ScoreText").text);
		string tapped = Run("tap");
		Assert.Contains("hide Tutorial", tapped);
		Assert.Contains("play PlayerMoveSound", tapped);
		Run("wait .2");
		Assert.True(player.velocity.x < 0 && player.transform.position.y > start.y);
		Run("key space", "wait .2");
		Assert.True(player.velocity.x > 0);
		// One frame for the tap, ten for wait .2, one for the key and ten more make 22 frames of
		// 0.02 s, which gives 0.44 s.
		Assert.Equal("0.44s", Find<Text>("ScoreText").text);
		// The camera stays 2 units above the player, checked to three decimal places.
		Assert.Equal(player.transform.position.y + 2, Camera.main.transform.position.y, 3);
	}

	[Fact]
	public void BlocksSpawnSlideExpireAndClearAfterGameOver() {
		Game();
		// A zero size takes the player out of the collision boxes, so blocks cannot end this run.
		GameObject.Find("Player").size = new Vector2();
		Assert.DoesNotContain("new G_", Run("tap", "wait .2", "tap", "wait .2"));
		string blocks = "";
		for (int i = 0; i < 24; i++) {
			blocks += Run("tap", "wait .4");
			// After the ninth round no block moves sideways yet; by the end at least one does.
			if (i == 8) Assert.DoesNotContain(GameObject.all, g => g.tag == "blocks" && g.GetComponent<Rigidbody2D>().velocity.x != 0);
		}
		Assert.Contains(GameObject.all, g => g.tag == "blocks" && g.GetComponent<Rigidbody2D>().velocity.x != 0);
		Assert.InRange(Count(blocks, "new G_"), 20, 21);
		Assert.InRange(Count(blocks, "gone G_"), 3, 4);
		string end = Run("wait 2");
		// Banner hidden marks the end of the run, and no block may be made after it.
		Assert.DoesNotContain("new G_", end.Substring(end.IndexOf("ads: banner hidden")));
		Assert.DoesNotContain(GameObject.all, g => g.tag == "blocks");
	}

	[Fact]
	public void CrashEndsRunWithOneSoundAndShowsResultsLater() {
		Game();
		Run("tap", "wait .2");
		var player = GameObject.Find("Player");
		var block = Find<BlocksGenerator>("BlocksGenerator").G_Red;
		// Two blocks on the player give two overlaps in the same frame, yet only one collide sound
		// may play.
		UnityEngine.Object.Instantiate(block, player.transform.position, Quaternion.identity);
		UnityEngine.Object.Instantiate(block, player.transform.position, Quaternion.identity);
		string crash = Run("wait .2");
		Assert.Equal(1, Count(crash, "play CollideSound"));
		Assert.Contains("ads: banner hidden", crash);
		Assert.Contains("new Deadeffects", crash);
		Assert.True(player.transform.eulerAngles.z > 0 && player.GetComponent<Rigidbody2D>().velocity.y < 6);
		// The results holder stays hidden for 1.2 s after the crash wait and shows within the next
		// .2 s.
		Assert.DoesNotContain("show ObjectsHolder", Run("wait 1.2"));
		Assert.Contains("show ObjectsHolder", Run("wait .2"));
		string score = Find<Text>("ScoreText").text;
		Assert.Equal(score, Find<Text>("ScoreBoardText").text);
		Assert.Equal(score, Find<Text>("BestScoreText").text);
		Assert.Equal(float.Parse(score.TrimEnd('s')), PlayerPrefs.GetFloat("BestScore", 0));
	}

	[Fact]
	public void BestScoreIsSavedOnlyWhenBeaten() {
		// Saved before the scene loads, so the game reads 99 as the best score.
		PlayerPrefs.SetFloat("BestScore", 99);
		Game();
		Run("tap", "wait 2.2");
		Assert.Equal("99s", Find<Text>("BestScoreText").text);
		Assert.Equal(99, PlayerPrefs.GetFloat("BestScore", 0));
		PlayerPrefs.SetFloat("BestScore", .1f);
		// RestartLevel reloads the scene within .3 s, and the new run waits for a tap.
		Run("click RestartLevel", "wait .3", "tap", "wait 2.2");
		Assert.Equal(Find<Text>("ScoreText").text, Find<Text>("BestScoreText").text);
		Assert.Equal(float.Parse(Find<Text>("ScoreText").text.TrimEnd('s')), PlayerPrefs.GetFloat("BestScore", 0));
	}

	[Fact]
	public void LeavingEitherSideOfTheScreenEndsRun() {
		Game();
		Assert.Contains("ads: banner hidden", Run("tap", "wait .6"));
		// After one tap the player moves at x 2, and after two taps at -2; either way the run ends
		// once the player leaves the screen.
		Assert.Equal(2, Find<Rigidbody2D>("Player").velocity.x);
		Run("click RestartLevel", "wait .3");
		Assert.DoesNotContain("ads: banner hidden", Run("tap", "wait .1", "tap", "wait .4"));
		Assert.Contains("ads: banner hidden", Run("wait .4"));
		Assert.Equal(-2, Find<Rigidbody2D>("Player").velocity.x);
	}

	[Fact]
	public void SeventhCountedRestartShowsInterstitialAndAdFreeRestartsAreUsedFirst() {
		PlayerPrefs.SetInt("AdlessRewardQuote", 2);
		Game();
		// Select is lazy, so the nine restarts run only when Assert.Equal walks the sequence, in
		// order. With the two ad-free restarts used first, only the ninth restart, the seventh
		// counted one, shows the ad.
		var interstitials = Enumerable.Range(0, 9).Select(i => Run("click RestartLevel", "wait .3").Contains("ads: interstitial shown"));
		Assert.Equal(Enumerable.Range(0, 9).Select(i => i == 8), interstitials);
		Assert.Equal(0, PlayerPrefs.GetInt("AdlessRewardQuote"));
		// The count is back at zero after the interstitial.
		Assert.Equal(0, GameManager.fullscreenadCount);
	}

	[Fact]
	public void HomeReturnsToMenuAndStartsRestartCountAgain() {
		Game();
		Run("click RestartLevel", "wait .3");
		Assert.Equal(1, GameManager.fullscreenadCount);
		Assert.Contains("scene MainMenu", Run("click LoadHomeScene", "wait .3"));
		Assert.Equal(0, GameManager.fullscreenadCount);
	}

	[Fact]
	public void LeaderboardSignsInShowsAndPostsBestScoreInHundredths() {
		PlayerPrefs.SetFloat("BestScore", 12.34f);
		// Sign-in comes within a second after the menu opens, not with it.
		Assert.DoesNotContain("signed in", Menu());
		string signIn = Run("wait 1");
		Assert.Contains("games service activated", signIn);
		Assert.Contains("signed in", signIn);
		Assert.Contains("leaderboard", Run("click ShowLeaderboard", "wait .2"));
		string posted = Run("click PostToLB");
		// 12.34 s is posted as 1234 hundredths.
		Assert.Contains("score 1234 reported", posted);
		Assert.Matches("leaderboard: .*1234", posted);
	}

	[Fact]
	public void ShareSendsBestScoreAndRatingLinksOpenStorePages() {
		PlayerPrefs.SetFloat("BestScore", 12.34f);
		Menu();
		Assert.Contains("Highscore 12.34 ", Run("click ShareEveryWhere"));
		string rating = Run("click Rating"), other = Run("click BouncyFlyerShare");
		Assert.Contains("open http", rating);
		Assert.Contains("open http", other);
		Assert.NotEqual(rating, other);
	}

	[Fact]
	public void BackKeyQuits() {
		Game();
		Assert.Contains("quit", Run("key escape"));
		Assert.True(Engine.quit);
	}

	[Fact]
	public void MusicGoesOnAcrossScenesAndCopiesAreDestroyed() {
		Game();
		// Three scenes each built a Music Manager: the music plays once and the two later copies
		// are destroyed, leaving one.
		Assert.Equal(1, Count(output.ToString(), "play Music Manager"));
		Assert.Equal(2, Count(output.ToString(), "gone Music Manager"));
		Assert.Single(GameObject.all, g => g.name == "Music Manager");
	}

	[Fact]
	public void EveryClickPlaysClickSound() {
		Menu();
		Assert.Contains("play Click", Run("click Rating"));
	}

	[Fact]
	public void RewardVideoGrantsAdFreeRestartsAndShowsDialog() {
		Game();
		Run("tap", "wait 2.2");
		string watched = Run("click RewardVideo");
		Assert.Contains("ads: rewarded video shown", watched);
		Assert.Contains("show VideoReward", watched);
		Assert.Contains("hide VideoReward", Run("click HideRewardDialog"));
		int quota = PlayerPrefs.GetInt("AdlessRewardQuote");
		Assert.True(quota > 1);
		Run("click RestartLevel", "wait .3", "click RestartLevel", "wait .3");
		// Each of the two restarts spends one ad-free restart and adds nothing to the ad count.
		Assert.Equal(quota - 2, PlayerPrefs.GetInt("AdlessRewardQuote"));
		Assert.Equal(0, GameManager.fullscreenadCount);
	}
}
