/*
 * Exercises the online features against a score server over HTTP, from two sides. Ask reads and
 * seeds server state directly through its PHP scripts. The game is driven through Host by typing
 * fields, pressing GUI buttons and starting HighScores_js coroutines, and it is observed through
 * GUI status strings and the board TextMeshes. Player names and score tables get random suffixes
 * from Unique, so tests sharing the server do not meet each other's data. Answers arrive
 * asynchronously, so every check after a request waits with RunUntil, PlayUntil or Shown.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>The online part against the score server: boards, accounts, upgrades, high scores, table tools, race scores.</summary>
public class OnlineTests : GameTest
{
	/// <summary>
	/// One client is shared by every test and every call.
	/// </summary>
	static readonly HttpClient server = new HttpClient();
	HighScores_js scores;

	/// <summary>
	/// Result blocks the test until the reply arrives. A failed request throws from here, wrapped
	/// in an AggregateException.
	/// </summary>
	static string Ask(string query) { return server.GetStringAsync("http://scores.example/php/" + query).Result; }

	static string Upgrade(string name, string upgrade) { return Ask("getUpgrade.php?name=" + name + "&upgradeName=" + upgrade); }

	/// <summary>
	/// Appends the first 8 hex digits of a new GUID, so "o2" becomes a 10-character name.
	/// </summary>
	static string Unique(string prefix) { return prefix + Guid.NewGuid().ToString("N").Substring(0, 8); }

	static string Board(string name) { return GameObject.Find("HSController/" + name).GetComponent<TextMesh>().text; }

	static void AssertBoardShows(int track, string name, string time)
	{
		// Boards are newline-separated lists, and the row of the name in the Names board indexes
		// the Times board. If a name appears twice, only its first row is checked.
		int row = Array.IndexOf(Board("Names" + track).Split('\n'), name);
		Assert.True(row >= 0, name + " missing from board " + track);
		Assert.Equal(time, Board("Times" + track).Split('\n')[row]);
	}

	/// <summary>Plays frames at the phone's pace, 1/30 s of real time each, where the code waits a fixed time for answers.</summary>
	static void PlayUntil(Func<bool> done)
	{
		// Gives up after 300 frames, about 10 s of real time, and then fails with "timed out".
		for (int frame = 0; !done() && frame < 300; frame++)
		{
			Host.Step(Frame);
			Thread.Sleep(33);
		}
		Assert.True(done(), "timed out");
	}

	static void Shown(string status) { RunUntil(() => Host.GuiShown.Contains(status)); }

	/// <summary>Loads the menu with a score table of this test's own and runs its first frame.</summary>
	string Menu()
	{
		Host.LoadLevel(0);
		scores = GameObject.Find("HighScores").GetComponent<HighScores_js>();
		// The table is chosen before the first frame, so the scene's first requests already use
		// it.
		string table = scores.difficultyModes[0].databaseName = Unique("T");
		Host.Step(Frame);
		return table;
	}

	static void Login(string name, string password)
	{
		Host.Type("Enter User Name", name);
		Host.Type("Enter Password", password);
		// The fields are found by their placeholder labels, and the button sends both registration
		// and login.
		Host.Press("Register / Send");
	}

	void Send(string name, int score)
	{
		// Uses the first difficulty mode, password "pw" and an empty third string, and passes
		// every mode along.
		scores.StartCoroutine(scores.SendHighScores(scores.difficultyModes[0], name, "pw", "", score, scores.difficultyModes));
	}

	void Tool(string button, string status)
	{
		Host.Press(button);
		// EditorTools is called directly after the press so that it sees the pressed button in
		// this frame.
		scores.EditorTools();
		Host.Step(Frame);
		Shown(status);
	}

	[Fact]
	public void BoardsShowEachTracksResults()
	{
		string name = Unique("o1");
		for (int track = 0; track < 4; track++)
			Ask("addscore.php?name=" + name + "&score=00:0" + track + ":17&track=" + track);
		Host.LoadLevel(0);
		RunUntil(() => Enumerable.Range(0, 4).All(track => Board("Times" + track) != ""));
		for (int track = 0; track < 4; track++)
			AssertBoardShows(track, name, "00:0" + track + ":17");
	}

	[Fact]
	public void FailedBoardFetchLeavesTheBoard()
	{
		Host.LoadLevel(0);
		HSController boards = GameObject.Find("HSController").GetComponent<HSController>();
		// Only board 1's names URL points at a missing script. The times board still loads, while
		// the names keep "old".
		boards.highscoreUrl1Name = "http://scores.example/php/missing.php";
		boards.Names1.GetComponent<TextMesh>().text = boards.Times1.GetComponent<TextMesh>().text = "old";
		RunUntil(() => Board("Times1") != "old");
		Assert.Equal("old", Board("Names1"));
	}

	[Fact]
	public void RegisteringCreatesUpgradesAndCurrency()
	{
		string name = Unique("o2");
		// A local upgrade made before registering is uploaded with the starting currency of 3000.
		PlayerPrefs.SetInt("MissileLifespan", 3);
		Menu();
		Login(name, "pw");
		Shown("Registration Complete");
		Assert.Equal(name, PlayerPrefs.GetString("registeredName"));
		Assert.Equal(3000, PlayerPrefs.GetInt("Currency"));
		RunUntil(() => Upgrade(name, "MissileLifespan") == "3" && Upgrade(name, "Currency") == "3000");
		// Registering again with the same password answers "Logged In" instead of creating a
		// second account.
		Assert.Equal("Logged In", Ask("RegisterUser.php?name=" + name + "&password=pw"));
	}

	[Fact]
	public void LoggingInFetchesUpgradesAndLoggingOutClearsThem()
	{
		string name = Unique("o2");
		Ask("RegisterUser.php?name=" + name + "&password=pw");
		Ask("addUpgrade.php?userName=" + name + "&upgradeName=MissileLifespan&level=7");
		Menu();
		HighScores_js before = scores;
		Login(name, "pw");
		Shown("Log In Complete");
		// One frame longer than the wait before the reload, taken before the answers come: a slow network.
		Host.Step(1.1f);
		// Unity's == makes a destroyed component equal null, so this waits until the login has
		// reloaded the menu.
		PlayUntil(() => before == null);
		Assert.Equal(7, PlayerPrefs.GetInt("MissileLifespan"));
		Assert.Equal(name, PlayerPrefs.GetString("registeredName"));
		Host.Step(Frame);
		Host.Press("Log Out");
		Host.Step(Frame);
		// Logging out clears the name and resets the fetched upgrade to 0 in the same frame.
		Assert.Equal("", PlayerPrefs.GetString("registeredName"));
		Assert.Equal(0, PlayerPrefs.GetInt("MissileLifespan"));
	}

	[Theory]
	[InlineData("averyveryverylongname", "Name Too Long")]
	[InlineData("BigShitRacer", "Chosen Name Is Offensive")]
	[InlineData("o2taken", "Name In Use / Wrong Password")]
	public void RegistrationRefusesLongOffensiveOrWrongPassword(string name, string status)
	{
		// Each row tries password "wrong", so the account made here with "right" produces the
		// in-use or wrong-password case.
		Ask("RegisterUser.php?name=o2taken&password=right");
		Menu();
		Login(name, "wrong");
		Shown(status);
		Assert.Equal("", PlayerPrefs.GetString("registeredName"));
		Assert.Equal(0, PlayerPrefs.GetInt("Currency"));
	}

	[Fact]
	public void SavedUpgradesComeBackFromTheServer()
	{
		string name = Unique("o3");
		PlayerPrefs.SetString("registeredName", name);
		PlayerPrefs.SetInt("MissileLifespan", 5);
		PlayerPrefs.SetInt("HighestLevel", 2);
		Menu();
		scores.saveUpgrades();
		RunUntil(() => Upgrade(name, "MissileLifespan") == "5" && Upgrade(name, "HighestLevel") == "2");
		// After local prefs are wiped and only the name is restored, getUpgrades must bring both
		// values back from the server.
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetString("registeredName", name);
		scores.StartCoroutine(scores.getUpgrades());
		PlayUntil(() => PlayerPrefs.GetInt("MissileLifespan") == 5 && PlayerPrefs.GetInt("HighestLevel") == 2);
	}

	[Fact]
	public void HighScoreRegistersThenReachesTheTable()
	{
		string table = Menu(), name = Unique("o4");
		scores.trackType = TrackingType.TrackProgress;
		// The Easy pref equals the sent score, 500.
		PlayerPrefs.SetInt("Easy", 500);
		Send(name, 500);
		Shown("Registered & Easy Score Submitted");
		Assert.Equal(name, PlayerPrefs.GetString("registeredName"));
		// The score submission also created an account with "pw", so any other password is
		// refused.
		Assert.Equal("Incorrect Password", Ask("RegisterUser.php?name=" + name + "&password=other"));
		Shown("Found " + table + " HighScores");
		// The table lists entries as name:score, and the user query answers name:rank:score.
		Assert.Equal(name + ":500", Ask("GetHighScores.php?table=" + table));
		Assert.Equal(name + ":1:500", Ask("GetUserScore.php?name=" + name + "&table=" + table));
	}

	[Fact]
	public void AScoreAlreadySentIsRefused()
	{
		string table = Menu(), name = Unique("o4");
		PlayerPrefs.SetInt("Easy", 500);
		Send(name, 500);
		Shown("New Easy Score Submitted");
		Shown("Found " + table + " HighScores");
		// A second score from the same name, 900, is refused, and the table keeps 500.
		Send(name, 900);
		Shown("Easy Score Previously Submitted");
		Assert.Equal(name + ":500", Ask("GetHighScores.php?table=" + table));
	}

	[Fact]
	public void CreateTablesMakesTheTables()
	{
		string table = Menu();
		Tool("Create Tables", "No AllTime Scores");
		// The server answers "Deleted" for the new table, which shows that Create Tables made it.
		Assert.Equal("Deleted", Ask("DatabaseTools.php?mode=1&password=0&table=" + table));
	}

	[Fact]
	public void TableToolsResetAndDeleteEntries()
	{
		string table = Menu(), found = "Found " + table + " HighScores", query = "GetHighScores.php?table=" + table;
		Tool("Reset All Easy", found);
		// Reset fills the table with 100 '@'-separated entries, each with a score from 100 to
		// 1000.
		string[] entries = Ask(query).Split('@');
		Assert.Equal(100, entries.Length);
		Assert.All(entries, entry => Assert.InRange(int.Parse(entry.Split(':')[1]), 100, 1000));
		// Adds a row with score −1. After the two delete tools the table again equals the 100
		// reset entries.
		Ask("SendHighScores.php?name=below&score=-1&table=" + table);
		Tool("Delete Below Score: Easy", found);
		Tool("Delete Below Date: Easy", found);
		Assert.Equal(entries, Ask(query).Split('@'));
		Tool("Delete All Easy", "No AllTime Scores");
		Assert.Equal("", Ask(query));
	}

	[Fact]
	public void RaceScoreIsPostedAndShownOnTheBoards()
	{
		string name = Unique("o6");
		PlayerPrefs.SetInt("FirstRace", 1);
		PlayerPrefs.SetString("registeredName", name);
		Host.LoadLevel(2);
		Scenes.Gas.tapCount = 1;
		TextMesh results = GameObject.FindWithTag("ResultsValues").GetComponent<TextMesh>();
		// Allows up to 120 s for the held gas to finish the race and fill the results.
		RunUntil(() => results.text != "", 120);
		RunUntil(() => Ask("display0.php").Split('\n').Contains(name));
		Host.LoadLevel(0);
		RunUntil(() => Board("Times0") != "");
		AssertBoardShows(0, name, results.text.Split('\n')[8]);
	}
}
