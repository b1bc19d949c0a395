/*
 * Fetches four leaderboards from web endpoints and shows each response, unparsed, as the text of a
 * TextMesh. Start launches one coroutine per board, and the four run side by side with no fixed
 * order of completion. Within a board, the names request finishes before the times request starts.
 * A failed request logs its error, leaves that TextMesh unchanged, and does not stop the board's
 * second request. Board index N ties highscoreUrlNName and highscoreUrlNTime to NamesN and TimesN.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;

[System.Serializable]
public class HSController: MonoBehaviour {
	string secretKey = "mySecretKey";
	public string addScoreUrl ="http://scores.example/php/addscore.php?"; 
	/// <summary>
	/// The index in each field name picks the board, and the Name and Time suffix picks the column.
	/// As public fields, Unity serializes them, so a value set in the Inspector replaces these
	/// defaults.
	/// </summary>
	public string highscoreUrl0Name = "http://scores.example/php/display0.php";
	public string highscoreUrl0Time = "http://scores.example/php/display0Time.php";
	public string highscoreUrl1Name = "http://scores.example/php/display1.php";
	public string highscoreUrl1Time = "http://scores.example/php/display1Time.php";
	public string highscoreUrl2Name = "http://scores.example/php/display2.php";
	public string highscoreUrl2Time = "http://scores.example/php/display2Time.php";
	public string highscoreUrl3Name = "http://scores.example/php/display3.php";
	public string highscoreUrl3Time = "http://scores.example/php/display3Time.php";

	/// <summary>
	/// Each object must carry a TextMesh. Otherwise GetComponent&lt;TextMesh&gt;() returns null,
	/// and assigning text throws once that board's successful response arrives.
	/// </summary>
	public GameObject Names0;
	public GameObject Times0;
	public GameObject Names1;
	public GameObject Times1;
	public GameObject Names2;
	public GameObject Times2;
	public GameObject Names3;
	public GameObject Times3;

	/// <summary>
	/// Unity calls Start once before the first frame. All four coroutines begin in that frame, so a
	/// slow board does not delay the others.
	/// </summary>
	public void Start(){
		StartCoroutine (getScores0 ());
		StartCoroutine (getScores1 ());
		StartCoroutine (getScores2 ());
		StartCoroutine (getScores3 ());
	}

	/// <summary>
	/// Board 0 coroutine. Boards 1 to 3 repeat these steps with their own URLs and targets.
	/// </summary>
	public IEnumerator getScores0(){
		WWW nhs_get = new WWW(highscoreUrl0Name);
		// Yielding a WWW suspends the coroutine until the download completes or fails. Reading
		// text or error before that point would give incomplete results.
		yield return nhs_get;
		// An error that is null or empty means success. The body is written unchanged, so any line
		// breaks in it become the displayed rows.
		if (string.IsNullOrEmpty(nhs_get.error))
		     Names0.GetComponent<TextMesh>().text = nhs_get.text;
		else
			print("There was an error getting the high score: " + nhs_get.error);

		// This request starts only after the names request has finished, whether or not that
		// request succeeded.
		WWW ths_get = new WWW(highscoreUrl0Time);
		yield return ths_get;
		if (string.IsNullOrEmpty(ths_get.error))
			Times0.GetComponent<TextMesh>().text = ths_get.text;
		else
			print("There was an error getting the high score: " + ths_get.error);
	}
	/// <summary>
	/// Same sequence as getScores0, using the board 1 URLs, Names1 and Times1.
	/// </summary>
	public IEnumerator getScores1(){
		WWW nhs_get = new WWW(highscoreUrl1Name);
		yield return nhs_get;
		if (string.IsNullOrEmpty(nhs_get.error))
			Names1.GetComponent<TextMesh>().text = nhs_get.text;
		else
			print("There was an error getting the high score: " + nhs_get.error);
		
		WWW ths_get = new WWW(highscoreUrl1Time);
		yield return ths_get;
		if (string.IsNullOrEmpty(ths_get.error))
			Times1.GetComponent<TextMesh>().text = ths_get.text;
		else
			print("There was an error getting the high score: " + ths_get.error);
	}
	/// <summary>
	/// Same sequence as getScores0, using the board 2 URLs, Names2 and Times2.
	/// </summary>
	public IEnumerator getScores2(){
		WWW nhs_get = new WWW(highscoreUrl2Name);
		yield return nhs_get;
		if (string.IsNullOrEmpty(nhs_get.error))
			Names2.GetComponent<TextMesh>().text = nhs_get.text;
		else
			print("There was an error getting the high score: " + nhs_get.error);
		
		WWW ths_get = new WWW(highscoreUrl2Time);
		yield return ths_get;
		if (string.IsNullOrEmpty(ths_get.error))
			Times2.GetComponent<TextMesh>().text = ths_get.text;
		else
			print("There was an error getting the high score: " + ths_get.error);
	}
	/// <summary>
	/// Same sequence as getScores0, using the board 3 URLs, Names3 and Times3.
	/// </summary>
	public IEnumerator getScores3(){
		WWW nhs_get = new WWW(highscoreUrl3Name);
		yield return nhs_get;
		if (string.IsNullOrEmpty(nhs_get.error))
			Names3.GetComponent<TextMesh>().text = nhs_get.text;
		else
			print("There was an error getting the high score: " + nhs_get.error);
		
		WWW ths_get = new WWW(highscoreUrl3Time);
		yield return ths_get;
		if (string.IsNullOrEmpty(ths_get.error))
			Times3.GetComponent<TextMesh>().text = ths_get.text;
		else
			print("There was an error getting the high score: " + ths_get.error);
	}

	public void getHighScores(){
	}
	
	public void sendTrack(){
		
		if(PlayerPrefs.GetInt("Track")==0 && PlayerPrefs.GetInt("Route") == 0)
		{
			
		}
		if(PlayerPrefs.GetInt("Track")==1 && PlayerPrefs.GetInt("Route") == 0)
		{
			
		}
		if(PlayerPrefs.GetInt("Track")==0 && PlayerPrefs.GetInt("Route") == 1)
		{
			
		}
		if(PlayerPrefs.GetInt("Track")==1 && PlayerPrefs.GetInt("Route") == 1)
		{
			
		}
		
	}
	
	public void sendAchivements(){
	}
	
	public void sendUpgrades(){
		PlayerPrefs.GetInt("BoostForce");
		PlayerPrefs.GetInt("BoostFuel");
		PlayerPrefs.GetInt("CarTopspeed");
		PlayerPrefs.GetInt("CarHandling");
		PlayerPrefs.GetInt("CarAcceleration");
		PlayerPrefs.GetInt("CarHealth");
		PlayerPrefs.GetInt("MinigunDamage");
		PlayerPrefs.GetInt("MinigunAmmo");
		PlayerPrefs.GetInt("MinigunAccuracy");
		PlayerPrefs.GetInt("MissileDamage");
		PlayerPrefs.GetInt("MissileLifespan");
		PlayerPrefs.GetInt("MissileAccuracy");

	}
	
	public void sendUserInfo(){
		PlayerPrefs.GetString("UserName");
		PlayerPrefs.GetString("Password");
		PlayerPrefs.GetString("Email");
		PlayerPrefs.GetInt("Currency");
	}
	public void getProgress(){

		
	}
	
	public void sendProgress(){
		sendTrack();
		sendAchivements();
		sendUpgrades();
		sendUserInfo();
	}

	public void sendGameData(){
		sendUserData(PlayerPrefs.GetString("UserName"));
	}
		
	public void sendUserData(string userName){
		
	}	
	
	

}
