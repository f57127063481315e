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
	readonly StringWriter output = new StringWriter();

	public JobTests() {
		Console.SetOut(output);
		PlayerPrefs.path = Path.GetTempFileName();
		GameManager.fullscreenadCount = 0;
		Engine.Begin(Program.Scenes);
	}

	// Runs the commands and returns what they printed.
	string Run(params string[] commands) {
		int start = output.ToString().Length;
		foreach (var command in commands) Program.Command(command);
		return output.ToString().Substring(start);
	}

	string Menu() { return Run("wait 4.1"); }
	string Game() { return Run("wait 4.1", "click LoadMainGameScene", "wait .2"); }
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
}
