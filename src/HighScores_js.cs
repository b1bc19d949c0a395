/*
 * Drives an in-game login and registration panel plus coroutines that talk to server scripts,
 * either by posting WWW forms or by requesting GET URLs. These calls register or log in a user,
 * submit and fetch high scores, and save or restore a fixed set of upgrade values kept in
 * PlayerPrefs. Most score and admin coroutines share runningHsServer as a one-request-at-a-time
 * lock and report progress through the status string that OnGUI draws. Those that complete call
 * SynchTable to reload the list for the current difficulty mode. A successful login starts
 * getUpgrades, which restores every upgrade and reloads scene 0; a new registration calls
 * createUpgrades instead.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
[Serializable]
[ExecuteInEditMode]
public class HighScores_js : MonoBehaviour
{
	/// <summary>
	/// OnGUI draws nothing unless this is set.
	/// </summary>
	public bool login;
	public TrackingType trackType = TrackingType.FreeEntry;
	public DeveloperType developmentMode = DeveloperType.live;
	/// <summary>
	/// Appended to the hashed string in saveUpgrade and createUpgrade.
	/// </summary>
	private string secretKey1 = "YOUR_SECRET_KEY_1";
	private string addUpgradeUrl = "http://scores.example/php/addUpgrade.php?";
	private string createUpgradeUrl = "http://scores.example/php/createUpgrade.php?";
	private string getUpgradeURL = "http://scores.example/HighScores/getUpgrade.php?";
	/// <summary>
	/// Appended to every string hashed by GetHash, so the server must use the same value to check
	/// the hash.
	/// </summary>
	private string secretKey = "YOUR_SECRET_KEY";
	public string sendScoreURL = "http://YourServer.com/.../SendHighScores.php?";
	public string getScoresURL = "http://YourServer.com/.../GetHighScores.php?";
	public string resetScoresURL = "http://YourServer.com/.../ResetHighScores.php?";
	public string registerUserURL = "http://YourServer.com/.../RegisterUser.php?";
	public string getUserScoreURL = "http://YourServer.com/.../GetUserScore.php?";
	public string DatabaseToolsURL = "http://YourServer.com/.../DatabaseTools.php?";
	public Module displayOptions;
	public Mode[] difficultyModes;
	public int startDifficultyMode;
	/// <summary>
	/// Read unchecked as an index into difficultyModes by SynchTable, OnGUI and EditorTools, so it
	/// must stay within that array.
	/// </summary>
	private int modeIndex;
	private string scoreScopeText = "Global";
	/// <summary>
	/// Sent as the "scope" field by SynchTable.
	/// </summary>
	private string currentScope = "AllTime";
	public ScoreScopeSettings scoreScope;
	/// <summary>
	/// Holds the '@'-separated entries of the last score reply, or "Loading...." placeholders while
	/// a request is pending.
	/// </summary>
	private string[] serverHighScores = new string[0];
	private Vector2 scrollView;
	public string scoreType = "Points";
	public int maxHighScores = 100;
	private string serverHighScoreName = "User Name";
	private string serverHighScorePassword = string.Empty;
	private string serverHighScoreEmail = string.Empty;
	public int maxNameCharacters = 20;
	/// <summary>
	/// resetNames, minResetScore and maxResetScore are posted as count, min and max by
	/// ResetHighScores; maxResetScore also caps the EditorTools score sliders.
	/// </summary>
	public int resetNames = 100;
	public int minResetScore = 100;
	public int maxResetScore = 1000;
	public bool blockBadNames = true;
	public TextAsset badNamesList;
	public string existingNamePlayerPrefs = "playerName";
	public Rect sendScoresOffsetRect = new Rect(450, 150, 250, 30);
	public Rect getScoresOffsetRect = new Rect(450, 100, 100, 25);
	public Rect scoreScopeOffsetRect = new Rect(300, 100, 100, 25);
	public Rect messageOffsetBox = new Rect(450, -150, 250, 25);
	public Rect localScoreOffsetRect = new Rect(450, -105, 250, 25);
	public Rect serverScoreOffsetRect = new Rect(450, -60, 250, 40);
	public Rect scoresListOffsetRect = new Rect(150, 150, 380, 350);
	/// <summary>
	/// Recomputed in every OnGUI pass, so GUI offsets follow the current screen centre.
	/// </summary>
	private Rect baseRect = new Rect(Screen.width * 0.5f, Screen.height * 0.5f, 100f, 100f);
	/// <summary>
	/// Set by the EditorTools sliders and posted joined by "/" as the cutoff for DatabaseTools mode
	/// 2.
	/// </summary>
	private int year = 2012;
	private int month = 9;
	private int day = 1;
	private int debugScore;
	/// <summary>
	/// Slider value from EditorTools, posted in the "password" field for DatabaseTools mode 1.
	/// </summary>
	private int deleteScore;
	private int localScore;
	/// <summary>
	/// serverScore and serverRank are zeroed and then filled by GetUserScore.
	/// </summary>
	private int serverScore;
	private int serverRank;
	private string status = string.Empty;
	/// <summary>
	/// 1 while a locking coroutine has a request in flight; Start resets it to 0.
	/// </summary>
	private int runningHsServer;
	private int runningTrack;
	/// <summary>
	/// Incremented by each getUpgrade before it waits and decremented after it stores its value;
	/// getUpgrades waits for zero.
	/// </summary>
	private int pendingUpgrades;
	public GUISkin skin;
	/// <summary>
	/// Posts one request per table, waiting for each reply before the next. Status after the loop
	/// reflects only the last reply.
	/// </summary>
	public virtual IEnumerator DatabaseTools(int mode, Mode[] tables)
	{
		if (runningHsServer == 1)
		{
			status = "Still Running";
			yield break;
		}
		runningHsServer = 1;
		status = "Running";
		WWWForm hsFm = new WWWForm();
		hsFm.AddField("mode", mode);
		int i = 0;
		while (i < tables.Length)
		{
			hsFm.AddField("table", tables[i].databaseName);
			WWW hs = new WWW(DatabaseToolsURL, hsFm);
			yield return hs;
			if (hs.text.Equals("Created"))
				status = "Database Created";
			else
				status = "Error Occured";
			print(hs.text);
			i++;
		}
		// The lock is released before SynchTable because GetHighScores checks it and would
		// otherwise stop with "Still Running".
		runningHsServer = 0;
		SynchTable();
	}
	/// <summary>
	/// Mode 1 adds the table and deleteScore, mode 2 adds the table and the slider date; any other
	/// mode sends only the mode number.
	/// </summary>
	public virtual IEnumerator DatabaseTools(int mode, string table)
	{
		if (runningHsServer == 1)
		{
			status = "Still Running";
			yield break;
		}
		runningHsServer = 1;
		status = "Running";
		WWWForm hsFm = new WWWForm();
		hsFm.AddField("mode", mode);
		if (mode == 1)
		{
			hsFm.AddField("table", table);
			hsFm.AddField("password", deleteScore);
		}
		else if (mode == 2)
		{
			hsFm.AddField("table", table);
			hsFm.AddField("password", year + "/" + month + "/" + day);
		}
		WWW hs = new WWW(DatabaseToolsURL, hsFm);
		yield return hs;
		if (hs.text.Equals("Created"))
			status = "Database Created";
		if (hs.text.Equals("Deleted"))
			status = table + " Entries Cleaned";
		else
			status = "Error Occured";
		print(hs.text);
		runningHsServer = 0;
		SynchTable();
	}
	/// <summary>
	/// EditorTools passes "Reset" or "Delete" as mode. The server's reply text becomes status
	/// verbatim.
	/// </summary>
	public virtual IEnumerator ResetHighScores(string table, string mode)
	{
		if (runningHsServer == 1)
		{
			status = "Still Running";
			yield break;
		}
		runningHsServer = 1;
		status = "Running";
		WWWForm hsFm = new WWWForm();
		hsFm.AddField("table", table);
		hsFm.AddField("mode", mode);
		hsFm.AddField("count", resetNames);
		hsFm.AddField("min", minResetScore);
		hsFm.AddField("max", maxResetScore);
		WWW hs = new WWW(resetScoresURL, hsFm);
		yield return hs;
		status = hs.text;
		runningHsServer = 0;
		SynchTable();
	}
	/// <summary>
	/// Does not check or take runningHsServer; it uses runningTrack instead, so it can run right
	/// after GetHighScores releases the lock.
	/// </summary>
	public virtual IEnumerator GetUserScore(string table, string name)
	{
		runningTrack = 1;
		// Rank and score are zeroed first, so a failed or unparsable lookup leaves them at 0
		// rather than stale.
		serverRank = 0;
		serverScore = 0;
		WWWForm hsFm = new WWWForm();
		hsFm.AddField("name", name);
		hsFm.AddField("table", table);
		hsFm.AddField("hash", GetHash(name));
		WWW hs = new WWW(getUserScoreURL, hsFm);
		yield return hs;
		print(hs.text);
		if (hs.text != "Not Found" && !hs.text.Contains("Query failed"))
		{
			// The reply is colon-separated, with field 1 as rank and field 2 as score; for example
			// "x:5:1200" gives rank 5 and score 1200. int.Parse throws if either field is not a
			// number.
			string[] userData = hs.text.Split(new char[]{':'});
			if (userData.Length > 1)
				serverRank = int.Parse(userData[1]);
			if (userData.Length > 2)
				serverScore = int.Parse(userData[2]);
		}
		else if (hs.text == "Not Found")
			PlayerPrefs.SetInt("nameRegistered", 0);
		runningTrack = 0;
		yield break;
	}
	public virtual IEnumerator GetHighScores(string table, string scope, int limit)
	{
		if (runningHsServer == 1)
		{
			status = "Still Running";
			yield break;
		}
		runningHsServer = 1;
		status = "Running";
		// The list is filled with maxHighScores placeholders so the display has rows while
		// waiting. An empty reply leaves those placeholders in place.
		serverHighScores = new string[maxHighScores];
		for (int i = 0; i < serverHighScores.Length; i++)
			serverHighScores[i] = "Loading....";
		WWWForm hsFm = new WWWForm();
		hsFm.AddField("table", table);
		hsFm.AddField("scope", scope);
		hsFm.AddField("limit", limit);
		hsFm.AddField("hash", GetHash(table));
		WWW hs = new WWW(getScoresURL, hsFm);
		yield return hs;
		if (hs.text.Length > 0)
		{
			// After a non-empty reply, the list length follows the server's entries, not
			// maxHighScores.
			serverHighScores = hs.text.Split(new char[]{'@'});
			status = "Found " + table + " HighScores";
			print("Found HighScores: " + scope + " :" + table);
		}
		else
		{
			status = "No " + scope + " Scores";
			print("No " + scope + " Scores");
		}
		runningHsServer = 0;
		// Chained only after the lock is released; it reads the score of the currently shown mode
		// for the current name.
		if (trackType == TrackingType.TrackProgress && PlayerPrefs.GetInt("nameRegistered") == 1)
			StartCoroutine(GetUserScore(difficultyModes[modeIndex].databaseName, serverHighScoreName));
	}
	/// <summary>
	/// Stores the reply, parsed as an integer, in PlayerPrefs under the upgrade's own name, for
	/// example key "Currency".
	/// </summary>
	public virtual IEnumerator getUpgrade(string upgradeName, string userName)
	{
		pendingUpgrades++;
		WWWForm rsFm = new WWWForm();
		rsFm.AddField("name", userName);
		rsFm.AddField("upgradeName", upgradeName);
		rsFm.AddField("hash", GetHash(userName));
		WWW rs = new WWW(getUpgradeURL, rsFm);
		yield return rs;
		PlayerPrefs.SetInt(upgradeName, UnityScript.Lang.UnityBuiltins.parseInt(rs.text));
		pendingUpgrades--;
		yield break;
	}
	/// <summary>
	/// Starts 18 fetches that run concurrently. Each increments pendingUpgrades before its first
	/// yield, so the counter is already 18 when the wait begins. After one second it polls every
	/// frame until all have finished, then reloads scene 0.
	/// </summary>
	public virtual IEnumerator getUpgrades()
	{
		print("getUpgrades");
		string name = PlayerPrefs.GetString("registeredName");
		StartCoroutine_Auto(getUpgrade("CarAcceleration", name));
		StartCoroutine_Auto(getUpgrade("CarTopspeed", name));
		StartCoroutine_Auto(getUpgrade("CarHandling", name));
		StartCoroutine_Auto(getUpgrade("CarHealth", name));
		StartCoroutine_Auto(getUpgrade("BoostForce", name));
		StartCoroutine_Auto(getUpgrade("BoostFuel", name));
		StartCoroutine_Auto(getUpgrade("MinigunAccuracy", name));
		StartCoroutine_Auto(getUpgrade("MinigunAmmo", name));
		StartCoroutine_Auto(getUpgrade("MinigunDamage", name));
		StartCoroutine_Auto(getUpgrade("MissileDamage", name));
		StartCoroutine_Auto(getUpgrade("MissileAccuracy", name));
		StartCoroutine_Auto(getUpgrade("MissileLifespan", name));
		StartCoroutine_Auto(getUpgrade("Currency", name));
		StartCoroutine_Auto(getUpgrade("T1MAXLVL", name));
		StartCoroutine_Auto(getUpgrade("T2MAXLVL", name));
		StartCoroutine_Auto(getUpgrade("T3MAXLVL", name));
		StartCoroutine_Auto(getUpgrade("T4MAXLVL", name));
		StartCoroutine_Auto(getUpgrade("HighestLevel", name));
		yield return new WaitForSeconds(1);
		while (pendingUpgrades > 0)
			yield return null;
		Application.LoadLevel(0);
		yield break;
	}
	public virtual IEnumerator saveUpgrade(string upgradeName, string userName, int level)
	{
		// The hash covers userName, upgradeName, level and secretKey1 concatenated in that order,
		// for example "bob" + "Currency" + "3000" + key. The server must rebuild it the same way.
		string hash = Md5.Md5Sum(userName + upgradeName + level + secretKey1);
		// Only userName is URL-escaped; upgradeName and level are inserted as they are.
		string highscore_url = addUpgradeUrl + "userName=" + WWW.EscapeURL(userName) + "&upgradeName=" + upgradeName + "&level=" + level + "&hash=" + hash;
		WWW hs_post = new WWW(highscore_url);
		yield return hs_post;
		// A failed request is only printed; nothing retries it or changes status.
		if (!string.IsNullOrEmpty(hs_post.error))
			print("There was an error posting the high score: " + hs_post.error);
		print("saveUpgrade");
		yield break;
	}
	/// <summary>
	/// Pushes the same 18 keys that getUpgrades restores, using PlayerPrefs values read at call
	/// time. The requests run concurrently with no ordering.
	/// </summary>
	public virtual void saveUpgrades()
	{
		string name = PlayerPrefs.GetString("registeredName");
		StartCoroutine_Auto(saveUpgrade("CarAcceleration", name, PlayerPrefs.GetInt("CarAcceleration")));
		StartCoroutine_Auto(saveUpgrade("CarTopspeed", name, PlayerPrefs.GetInt("CarTopspeed")));
		StartCoroutine_Auto(saveUpgrade("CarHandling", name, PlayerPrefs.GetInt("CarHandling")));
		StartCoroutine_Auto(saveUpgrade("CarHealth", name, PlayerPrefs.GetInt("CarHealth")));
		StartCoroutine_Auto(saveUpgrade("BoostForce", name, PlayerPrefs.GetInt("BoostForce")));
		StartCoroutine_Auto(saveUpgrade("BoostFuel", name, PlayerPrefs.GetInt("BoostFuel")));
		StartCoroutine_Auto(saveUpgrade("MinigunAccuracy", name, PlayerPrefs.GetInt("MinigunAccuracy")));
		StartCoroutine_Auto(saveUpgrade("MinigunAmmo", name, PlayerPrefs.GetInt("MinigunAmmo")));
		StartCoroutine_Auto(saveUpgrade("MinigunDamage", name, PlayerPrefs.GetInt("MinigunDamage")));
		StartCoroutine_Auto(saveUpgrade("MissileDamage", name, PlayerPrefs.GetInt("MissileDamage")));
		StartCoroutine_Auto(saveUpgrade("MissileAccuracy", name, PlayerPrefs.GetInt("MissileAccuracy")));
		StartCoroutine_Auto(saveUpgrade("MissileLifespan", name, PlayerPrefs.GetInt("MissileLifespan")));
		StartCoroutine_Auto(saveUpgrade("Currency", name, PlayerPrefs.GetInt("Currency")));
		StartCoroutine_Auto(saveUpgrade("T1MAXLVL", name, PlayerPrefs.GetInt("T1MAXLVL")));
		StartCoroutine_Auto(saveUpgrade("T2MAXLVL", name, PlayerPrefs.GetInt("T2MAXLVL")));
		StartCoroutine_Auto(saveUpgrade("T3MAXLVL", name, PlayerPrefs.GetInt("T3MAXLVL")));
		StartCoroutine_Auto(saveUpgrade("T4MAXLVL", name, PlayerPrefs.GetInt("T4MAXLVL")));
		StartCoroutine_Auto(saveUpgrade("HighestLevel", name, PlayerPrefs.GetInt("HighestLevel")));
	}
	/// <summary>
	/// Same request shape and hash as saveUpgrade, but sent to the create URL.
	/// </summary>
	public virtual IEnumerator createUpgrade(string upgradeName, string userName, int level)
	{
		string hash = Md5.Md5Sum(userName + upgradeName + level + secretKey1);
		string highscore_url = createUpgradeUrl + "userName=" + WWW.EscapeURL(userName) + "&upgradeName=" + upgradeName + "&level=" + level + "&hash=" + hash;
		WWW hs_post = new WWW(highscore_url);
		yield return hs_post;
		if (!string.IsNullOrEmpty(hs_post.error))
			print("There was an error posting the high score: " + hs_post.error);
		print("saveUpgrade");
		yield break;
	}
	public virtual void createUpgrades()
	{
		string name = PlayerPrefs.GetString("registeredName");
		StartCoroutine_Auto(createUpgrade("CarAcceleration", name, PlayerPrefs.GetInt("CarAcceleration")));
		StartCoroutine_Auto(createUpgrade("CarTopspeed", name, PlayerPrefs.GetInt("CarTopspeed")));
		StartCoroutine_Auto(createUpgrade("CarHandling", name, PlayerPrefs.GetInt("CarHandling")));
		StartCoroutine_Auto(createUpgrade("CarHealth", name, PlayerPrefs.GetInt("CarHealth")));
		StartCoroutine_Auto(createUpgrade("BoostForce", name, PlayerPrefs.GetInt("BoostForce")));
		StartCoroutine_Auto(createUpgrade("BoostFuel", name, PlayerPrefs.GetInt("BoostFuel")));
		StartCoroutine_Auto(createUpgrade("MinigunAccuracy", name, PlayerPrefs.GetInt("MinigunAccuracy")));
		StartCoroutine_Auto(createUpgrade("MinigunAmmo", name, PlayerPrefs.GetInt("MinigunAmmo")));
		StartCoroutine_Auto(createUpgrade("MinigunDamage", name, PlayerPrefs.GetInt("MinigunDamage")));
		StartCoroutine_Auto(createUpgrade("MissileDamage", name, PlayerPrefs.GetInt("MissileDamage")));
		StartCoroutine_Auto(createUpgrade("MissileAccuracy", name, PlayerPrefs.GetInt("MissileAccuracy")));
		StartCoroutine_Auto(createUpgrade("MissileLifespan", name, PlayerPrefs.GetInt("MissileLifespan")));
		// Currency is raised locally before it is sent, so PlayerPrefs and the created server
		// record both hold the bonus; 0 becomes 3000.
		PlayerPrefs.SetInt("Currency", PlayerPrefs.GetInt("Currency") + 3000);
		StartCoroutine_Auto(createUpgrade("Currency", name, PlayerPrefs.GetInt("Currency")));
		StartCoroutine_Auto(createUpgrade("T1MAXLVL", name, PlayerPrefs.GetInt("T1MAXLVL")));
		StartCoroutine_Auto(createUpgrade("T2MAXLVL", name, PlayerPrefs.GetInt("T2MAXLVL")));
		StartCoroutine_Auto(createUpgrade("T3MAXLVL", name, PlayerPrefs.GetInt("T3MAXLVL")));
		StartCoroutine_Auto(createUpgrade("T4MAXLVL", name, PlayerPrefs.GetInt("T4MAXLVL")));
		StartCoroutine_Auto(createUpgrade("HighestLevel", name, PlayerPrefs.GetInt("HighestLevel")));
		print("saveUpgrades");
	}
	/// <summary>
	/// Validates the name locally, then posts it. Does not check or take the runningHsServer lock.
	/// </summary>
	public virtual IEnumerator RegisterUser(string name, string password, string email, int currency)
	{
		if (name.Length > maxNameCharacters)
		{
			status = "Name Too Long";
			yield break;
		}
		if (blockBadNames && CheckName(name).CompareTo("offensive") == 0)
		{
			status = "Chosen Name Is Offensive";
			yield break;
		}
		WWWForm rsFm = new WWWForm();
		rsFm.AddField("name", name);
		rsFm.AddField("password", password);
		rsFm.AddField("email", email);
		rsFm.AddField("currency", currency);
		rsFm.AddField("hash", GetHash(name));
		WWW rs = new WWW(registerUserURL, rsFm);
		yield return rs;
		print(rs.text + " : ");
		string finalResult = rs.text;
		// Any reply other than the four handled strings leaves status as it was.
		if (finalResult.Equals("Already Used"))
		{
			runningHsServer = 0;
			status = "Name Already Used";
			yield break;
		}
		if (finalResult.Equals("Registration Complete"))
		{
			PlayerPrefs.SetInt("nameRegistered", 1);
			PlayerPrefs.SetString("registeredName", name);
			status = "Registration Complete";
			createUpgrades();
		}
		else if (finalResult.Equals("Logged In"))
		{
			PlayerPrefs.SetInt("nameRegistered", 1);
			PlayerPrefs.SetString("registeredName", name);
			status = "Log In Complete";
			// getUpgrades ends by reloading scene 0, so a login restarts the scene after the
			// upgrades are restored.
			StartCoroutine_Auto(getUpgrades());
		}
		else if (finalResult.Equals("Incorrect Password"))
		{
			PlayerPrefs.SetInt("nameRegistered", 0);
			PlayerPrefs.SetString("registeredName", string.Empty);
			status = "Name In Use / Wrong Password";
		}
		yield break;
	}
	public virtual IEnumerator SendHighScores(Mode table, string name, string password, string email, int score, Mode[] difficultyModesSet)
	{
		if (runningHsServer == 1)
		{
			status = "Still Running";
			yield break;
		}
		runningHsServer = 1;
		status = "Running";
		// In live mode the stored score for this table must exceed the value last recorded as
		// sent; with 500 stored as sent, a stored 500 is refused and 600 proceeds. The check reads
		// PlayerPrefs, not the score argument.
		if (developmentMode == DeveloperType.live && PlayerPrefs.GetInt(table.playerPrefsName) <= PlayerPrefs.GetInt("sent" + table.playerPrefsName))
		{
			status = table.displayName + " Score Previously Submitted";
			runningHsServer = 0;
			yield break;
		}
		if (name.Length > maxNameCharacters)
		{
			runningHsServer = 0;
			status = "Name Too Long";
			yield break;
		}
		if (blockBadNames && CheckName(name).CompareTo("offensive") == 0)
		{
			runningHsServer = 0;
			status = "Chosen Name Is Offensive";
			yield break;
		}
		int updating = 0;
		int newRegistration = 0;
		// In TrackProgress mode an unregistered player is registered first, and any reply other
		// than "Registration Complete" aborts the send.
		if (trackType == TrackingType.TrackProgress)
		{
			if (PlayerPrefs.GetInt("nameRegistered") == 0)
			{
				newRegistration = 1;
				status = "Registering User";
				string finalResult = string.Empty;
				string tables = string.Empty;
				// Joins the database names with single spaces and no trailing space, for example
				// a, b and c become "a b c".
				for (int i = 0; i < difficultyModesSet.Length; i++)
					if (i < difficultyModesSet.Length - 1)
						tables = tables + (difficultyModesSet[i].databaseName + " ");
					else
						tables = tables + difficultyModesSet[i].databaseName;
				WWWForm rsFm = new WWWForm();
				rsFm.AddField("name", name);
				rsFm.AddField("password", password);
				rsFm.AddField("email", email);
				rsFm.AddField("tables", tables);
				rsFm.AddField("hash", GetHash(name));
				WWW rs = new WWW(registerUserURL, rsFm);
				yield return rs;
				print(rs.text + " : " + table.displayName);
				finalResult = rs.text;
				if (finalResult.Equals("Already Used"))
				{
					runningHsServer = 0;
					status = "Name Already Used";
					yield break;
				}
				if (finalResult.Equals("Registration Complete"))
				{
					PlayerPrefs.SetInt("nameRegistered", 1);
					PlayerPrefs.SetString("registeredName", name);
				}
				else
				{
					runningHsServer = 0;
					status = finalResult;
					yield break;
				}
			}
			// Every TrackProgress send is flagged as updating, whether or not registration just
			// happened.
			updating = 1;
		}
		status = "Running";
		WWWForm hsFm = new WWWForm();
		hsFm.AddField("table", table.databaseName);
		hsFm.AddField("name", name);
		hsFm.AddField("score", score);
		hsFm.AddField("password", password);
		hsFm.AddField("email", email);
		hsFm.AddField("updating", updating);
		hsFm.AddField("hash", GetHash(name));
		WWW hs = new WWW(sendScoreURL, hsFm);
		yield return hs;
		print(hs.text + " : " + table.displayName);
		if (hs.text.Contains("Accepted"))
		{
			// The sent value is recorded only when the reply contains "Accepted", so a failed send
			// is allowed again later.
			PlayerPrefs.SetInt("sent" + table.playerPrefsName, PlayerPrefs.GetInt(table.playerPrefsName));
			if (newRegistration == 1)
				status = "Registered & " + table.displayName + " Score Submitted";
			else
				status = "New " + table.displayName + " Score Submitted";
		}
		else
			status = "Error Occured";
		// The lock is released before the one-second wait, so SynchTable's GetHighScores can take
		// it.
		runningHsServer = 0;
		yield return new WaitForSeconds(1);
		SynchTable();
		yield break;
	}
	public virtual void SynchTable()
	{
		StartCoroutine(GetHighScores(difficultyModes[modeIndex].databaseName, currentScope, maxHighScores));
	}
	/// <summary>
	/// Returns "offensive" if any non-blank line of badNamesList appears anywhere in the name,
	/// ignoring case and surrounding whitespace. A list line "bad" rejects "MyBadName"; otherwise
	/// it returns "clean". badNamesList must be assigned.
	/// </summary>
	public virtual string CheckName(string usedName)
	{
		string[] badList = badNamesList.text.Split(new char[]{'\n'});
		foreach (string word in badList)
		{
			if (word.Trim().Length > 0 && usedName.Trim().ToLower().IndexOf(word.Trim().ToLower()) > - 1)
				return "offensive";
		}
		return "clean";
	}
	/// <summary>
	/// Produces the MD5 of the ASCII bytes of the string plus secretKey as lowercase hex, two
	/// characters per byte, 32 in all. ASCII encoding replaces non-ASCII characters with '?' before
	/// hashing.
	/// </summary>
	public virtual string GetHash(string usedString)
	{
		MD5 md5 = MD5.Create();
		byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(usedString + secretKey);
		byte[] hash = md5.ComputeHash(inputBytes);
		string sb = string.Empty;
		for (int i = 0; i < hash.Length; i++)
			sb = sb + hash[i].ToString("x2");
		return sb;
	}
	/// <summary>
	/// Clears status and both busy flags and stops any running coroutines. It then preloads the
	/// saved name when a PlayerPrefs key is configured.
	/// </summary>
	public virtual void Start()
	{
		status = string.Empty;
		runningHsServer = 0;
		runningTrack = 0;
		StopAllCoroutines();
		if (existingNamePlayerPrefs != string.Empty)
			serverHighScoreName = PlayerPrefs.GetString(existingNamePlayerPrefs);
	}
	/// <summary>
	/// The status box is drawn whenever showStatus is on. The login panel also needs showSendScore.
	/// </summary>
	public virtual void OnGUI()
	{
		if (!login)
			return;
		if (skin)
			GUI.skin = skin;
		baseRect = new Rect(Screen.width * 0.5f, Screen.height * 0.5f, 100f, 100f);
		localScore = PlayerPrefs.GetInt(difficultyModes[modeIndex].playerPrefsName);
		if (displayOptions.showStatus)
			GUI.Box(new Rect(baseRect.x - messageOffsetBox.x, baseRect.y - messageOffsetBox.y, messageOffsetBox.width, messageOffsetBox.height), status);
		if (!displayOptions.showSendScore)
			return;
		GUILayout.BeginArea(new Rect(Screen.width / 2 - 210, Screen.height / 2 - 120, 270, 160));
		GUILayout.BeginVertical("box");
		GUILayout.Label("Log in or Register");
		// A stored registered name overwrites the name field every frame.
		if (PlayerPrefs.GetString("registeredName") != string.Empty)
			serverHighScoreName = PlayerPrefs.GetString("registeredName");
		// A registered user sees the name as a label and cannot edit it; only the password field
		// stays editable.
		if (trackType == TrackingType.TrackProgress && PlayerPrefs.GetInt("nameRegistered") == 1)
		{
			GUILayout.BeginHorizontal("box");
			GUILayout.Label("Logged In As:");
			GUILayout.Label(serverHighScoreName, GUILayout.Width(148));
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal("box");
			GUILayout.Label("Enter Password:   ");
			// Password input is limited to 10 characters.
			serverHighScorePassword = GUILayout.PasswordField(serverHighScorePassword, '*', 10, GUILayout.Width(134));
			GUILayout.EndHorizontal();
		}
		else
		{
			GUILayout.BeginHorizontal("box");
			GUILayout.Label("Enter User Name:");
			serverHighScoreName = GUILayout.TextField(serverHighScoreName, GUILayout.Width(125));
			GUILayout.EndHorizontal();
			GUILayout.BeginHorizontal("box");
			GUILayout.Label("Enter Password:   ");
			serverHighScorePassword = GUILayout.PasswordField(serverHighScorePassword, '*', 10, GUILayout.Width(134));
			GUILayout.EndHorizontal();
		}
		GUILayout.BeginHorizontal("box");
		if (GUILayout.Button("Log Out", GUILayout.Width(115)))
		{
			// Logging out deletes every PlayerPrefs key, including upgrades, scores and sent
			// markers, then reloads scene 0.
			if (PlayerPrefs.GetInt("nameRegistered") == 1)
			{
				status = "Logged Out";
				PlayerPrefs.DeleteAll();
				print("reload level");
				Application.LoadLevel(0);
			}
		}
		// This button calls RegisterUser with the current Currency from PlayerPrefs; it does not
		// call SendHighScores.
		if (GUILayout.Button("Register / Send", GUILayout.Width(115)))
			StartCoroutine(RegisterUser(serverHighScoreName, serverHighScorePassword, serverHighScoreEmail, PlayerPrefs.GetInt("Currency")));
		GUILayout.EndHorizontal();
		GUILayout.BeginVertical("box");
		GUILayout.Label(status);
		GUILayout.EndVertical();
		GUILayout.EndVertical();
		GUILayout.EndArea();
	}
	/// <summary>
	/// Builds the admin panel: "Create Tables" calls DatabaseTools mode 0 for all modes; the Reset
	/// and Delete buttons call ResetHighScores; the two delete-below buttons call DatabaseTools
	/// modes 1 and 2 with the slider values.
	/// </summary>
	public virtual void EditorTools()
	{
		GUILayout.BeginHorizontal();
		GUILayout.Label(string.Empty, GUILayout.Width(Screen.width - 230));
		GUILayout.FlexibleSpace();
		GUILayout.BeginVertical();
		GUILayout.Space(100);
		GUILayout.Box("CREATE", GUILayout.Width(200));
		if (GUILayout.Button("Create Tables", GUILayout.Width(200)))
			StartCoroutine(DatabaseTools(0, difficultyModes));
		GUILayout.Box("MANAGE", GUILayout.Width(200));
		if (GUILayout.Button("Reset All " + difficultyModes[modeIndex].displayName, GUILayout.Width(200)))
			StartCoroutine(ResetHighScores(difficultyModes[modeIndex].databaseName, "Reset"));
		if (GUILayout.Button("Delete All " + difficultyModes[modeIndex].displayName, GUILayout.Width(200)))
			StartCoroutine(ResetHighScores(difficultyModes[modeIndex].databaseName, "Delete"));
		if (GUILayout.Button("Delete Below Score: " + difficultyModes[modeIndex].displayName, GUILayout.Width(200)))
			StartCoroutine(DatabaseTools(1, difficultyModes[modeIndex].databaseName));
		GUILayout.BeginHorizontal();
		GUILayout.Box(string.Empty + deleteScore, GUILayout.Width(50));
		// CeilToInt rounds the slider up, so 42.3 becomes 43, and the value stays within 1 to
		// maxResetScore.
		deleteScore = Mathf.CeilToInt(GUILayout.HorizontalSlider(deleteScore, 1, maxResetScore, GUILayout.Width(150)));
		GUILayout.EndHorizontal();
		if (GUILayout.Button("Delete Below Date: " + difficultyModes[modeIndex].displayName, GUILayout.Width(200)))
			StartCoroutine(DatabaseTools(2, difficultyModes[modeIndex].databaseName));
		GUILayout.BeginHorizontal();
		GUILayout.Label(string.Empty + year, GUILayout.Width(30));
		year = Mathf.CeilToInt(GUILayout.HorizontalSlider(year, 2012, 2013, GUILayout.Width(30)));
		GUILayout.Label(string.Empty + month, GUILayout.Width(20));
		month = Mathf.CeilToInt(GUILayout.HorizontalSlider(month, 1, 12, GUILayout.Width(40)));
		GUILayout.Label(string.Empty + day, GUILayout.Width(20));
		day = Mathf.CeilToInt(GUILayout.HorizontalSlider(day, 1, 31, GUILayout.Width(40)));
		GUILayout.EndHorizontal();
		GUILayout.Box("TEST DATA", GUILayout.Width(200));
		if (GUILayout.Button("Null Registration", GUILayout.Width(200)))
		{
			// Clears the registration flag and name, so the next TrackProgress send registers
			// again.
			PlayerPrefs.SetInt("nameRegistered", 0);
			PlayerPrefs.SetString("registeredName", string.Empty);
		}
		GUILayout.BeginHorizontal();
		GUILayout.Box("Score: " + PlayerPrefs.GetInt(difficultyModes[modeIndex].playerPrefsName), GUILayout.Width(100));
		// Writes the slider value straight into the current mode's score key, which SendHighScores
		// then compares and submits.
		PlayerPrefs.SetInt(difficultyModes[modeIndex].playerPrefsName, Mathf.CeilToInt(GUILayout.HorizontalSlider(PlayerPrefs.GetInt(difficultyModes[modeIndex].playerPrefsName), 1, maxResetScore, GUILayout.Width(100))));
		GUILayout.EndHorizontal();
		GUILayout.EndVertical();
		GUILayout.EndHorizontal();
	}
}
