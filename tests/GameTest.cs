using System;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts with empty PlayerPrefs (in a file of the test run's own) and an
/// empty world whose levels the example's scenes build. The score server stand-in runs in-process
/// and the standard proxy setting points the code's score URLs at it.
/// </summary>
public abstract class GameTest
{
	protected const float Frame = 1 / 30f;

	static GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS", Path.Combine(Path.GetTempPath(), "playerprefs-tests-" + Environment.ProcessId + ".txt"));
		Microsoft.AspNetCore.Builder.WebApplication server = ScoreServer.Build("http://127.0.0.1:0");
		server.StartAsync().Wait();
		Environment.SetEnvironmentVariable("http_proxy", server.Urls.First());
	}

	protected GameTest()
	{
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		Input.acceleration = Vector3.zero;
		Host.Axes.Clear();
		Host.LevelLoader = Scenes.Load;
		Host.Clear();
	}

	protected static void Run(float seconds)
	{
		for (float t = 0; t < seconds; t += Frame) Host.Step(Frame);
	}

	/// <summary>Steps frames until done holds, waiting in real time for the score server's answers.</summary>
	protected static void RunUntil(Func<bool> done, float timeoutSeconds = 10)
	{
		DateTime until = DateTime.Now.AddSeconds(timeoutSeconds);
		while (!done())
		{
			Assert.True(DateTime.Now < until, "timed out");
			Host.Step(Frame);
			Thread.Sleep(2);
		}
	}
}
