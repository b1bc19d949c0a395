/*
 * Tracks one car's progress around a loop of waypoints, ranks it against every object tagged
 * "Position", and for the player car drives the race clock, place display and speedometer. Start
 * looks up scene objects by name and tag and builds the waypoint list. Update then runs the
 * speedometer, the timer, position scoring and the auto-reset each frame. Entering the finish
 * trigger starts burnOut, and for the leading car also endGame, which totals gems, updates
 * progression in PlayerPrefs through processWin and posts results to two score scripts.
 * currentWaypoint and pointCount are shared by the scoring, the reset helpers and the enabling of
 * the finish collider.
 */
using System.Collections;

[System.Serializable]
public class CarPosition  : UnityEngine.MonoBehaviour {
    string secretKey = "YOUR_SECRET_KEY"; // Edit this value and make sure it's the same as the one stored on the server
    string addScoreUrl = "http://scores.example/php/addscore.php?"; //be sure to add a ? to the url
    string redundantAddScoreUrl = "http://scores.example/php/redundantAddScore.php?"; //be sure to add a ? to the url
    /// <summary>
    /// processWin sets these unlock flags, and endGame reads them to append unlock lines to the
    /// results text.
    /// </summary>
    public bool newTrack;
    public bool newDifficulty;
    public bool newCar;
    public UnityEngine.GameObject mainPlayer;
    public UnityEngine.GameObject endGameMenu;
    public UnityEngine.GameObject notificationMenu;
    public UnityEngine.GameObject guiMain;
    public UnityEngine.GameObject fCountDownGO;
    public UnityEngine.TextMesh fCountDownGOText;
    public UnityEngine.GameObject warningLine;
    public UnityEngine.GameObject finishLine;
    public UnityEngine.GameObject boundary;
    public UnityEngine.Transform posDisplay;
    public UnityEngine.GameObject speedoMeterNeedle;
    public UnityEngine.Texture[] textures;
    public UnityEngine.GameObject waypointContainer;
    /// <summary>
    /// Child transforms of the waypoint container in GetComponentsInChildren order, without the
    /// container itself; index 0 is the first waypoint.
    /// </summary>
    UnityScript.Lang.Array waypoints;
    /// <summary>
    /// Index of the waypoint being approached; it wraps back to 0 after the last one.
    /// </summary>
    int currentWaypoint = 0;
    /// <summary>
    /// Waypoints passed since the start; unlike currentWaypoint it never wraps, so it keeps
    /// counting progress across the whole race.
    /// </summary>
    public int pointCount = 0;
    public double position = 0;
    public bool printPosition;
    UnityEngine.GameObject TimeDisplay;
    bool isPlayer = false;
    /// <summary>
    /// Number of tracked cars with a strictly higher position score, so 0 means leading; it is also
    /// the index into textures.
    /// </summary>
    public int place;
    public string timeDisplay;
    public UnityEngine.Rigidbody rB;
    public UnityEngine.TextMesh tMesh;
    public int kills;
    public int deaths;
    public int currency;
    public bool warning;
    public bool hasWaypoints;
    public CarVisuals carVisual;
    public UnityEngine.GameObject tiltD;
    public UnityEngine.GameObject tiltB;
    public int min = 0;
    public int sec = 0;
    public int fraction = 0;
    public float timecount = 0.0f;
    public float starttime;
    public int flipCount;
    public float parZ;
    /// <summary>
    /// Stops endGame from running its results and posting more than once.
    /// </summary>
    public bool isOver = false;


    public virtual void flipCar() {
        rB.velocity = UnityEngine.Vector3.zero;
        rB.angularVelocity = UnityEngine.Vector3.zero;
        // Clears pitch and then roll while keeping yaw, rereading the angles between the two
        // writes, so the car is set upright before it is moved.
        UnityEngine.Vector3 rootAngles = transform.root.transform.localEulerAngles;
        rootAngles.x = 0;
        transform.root.transform.localEulerAngles = rootAngles;
        rootAngles = transform.root.transform.localEulerAngles;
        rootAngles.z = 0;
        transform.root.transform.localEulerAngles = rootAngles;
        // Puts the car seven waypoints behind the current target, facing six behind; for example,
        // with currentWaypoint 10 it lands at waypoints[3] and looks toward waypoints[4].
        transform.root.transform.position = getLastWaypoint();
        transform.root.transform.LookAt(getNextWaypoint());
    }
    
    public virtual void Start() {
        tiltB = UnityEngine.GameObject.Find("GuiCam/tiltBG");
        tiltD = UnityEngine.GameObject.Find("GuiCam/tiltDisplay");
        // Only cars whose CarSettings marks them as the player look up the HUD objects. On other
        // cars the HUD fields stay null unless set in the inspector, so the HUD branches in
        // Update, Timed and PlayerPosition are skipped.
        redundantSendTrack();
        rB = (UnityEngine.Rigidbody)transform.root.GetComponent(typeof(UnityEngine.Rigidbody));
        CarSettings cs = (CarSettings)transform.root.GetComponent(typeof(CarSettings));
        isPlayer = cs.isPlayer;
        if (isPlayer) {
            posDisplay = UnityEngine.GameObject.Find("PlaceDisplay").transform;
            TimeDisplay = UnityEngine.GameObject.Find("TimeDisplay");
            speedoMeterNeedle = UnityEngine.GameObject.Find("SpedometerNeedle");
            tMesh = (UnityEngine.TextMesh)TimeDisplay.GetComponent(typeof(UnityEngine.TextMesh));
        }

        // These tagged objects must exist in the scene, because GetComponent is called on
        // fCountDownGO right away, and PlayerPosition and endGame use the others without null
        // checks.
        fCountDownGO = UnityEngine.GameObject.FindWithTag("fCountDownGO");
        fCountDownGOText = (UnityEngine.TextMesh)fCountDownGO.GetComponent(typeof(UnityEngine.TextMesh));
        warningLine = UnityEngine.GameObject.FindWithTag("Warning");
        notificationMenu = UnityEngine.GameObject.FindWithTag("NotificationsMenu");
        endGameMenu = UnityEngine.GameObject.FindWithTag("EndMenu");
        guiMain = UnityEngine.GameObject.FindWithTag("GuiMain");
        boundary = UnityEngine.GameObject.FindWithTag("Boundary");
        finishLine = UnityEngine.GameObject.FindWithTag("FinishLine");
        // Timed measures elapsed race time from this moment.
        starttime = UnityEngine.Time.time;
        // This has to run before the first Update, because PlayerPosition indexes waypoints on
        // every frame.
        GetWaypoints();
    }
    
    public virtual void Update() {
        if (speedoMeterNeedle) SpedoMeterDisplay();
        Timed();
        PlayerPosition();
        // Return lets the player reset the car by hand through the same flipCar path that the
        // auto-reset uses.
        if (UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Return) && isPlayer) flipCar();
        // speedoMeterNeedle is only found for the player, so the auto-reset below applies only to
        // that car or to one with a needle assigned.
        if (speedoMeterNeedle) {
            // This is the z component of the parent's rotation quaternion, not an angle; for a
            // pure roll, an absolute value above 0.5 means a tilt past 60 degrees.
            parZ = transform.parent.transform.rotation.z;
            if (UnityEngine.Mathf.Abs(parZ) > 0.5) flipCount++; else flipCount = 0;
            // The count is in frames, not seconds, so the delay depends on frame rate; at 60 fps,
            // 250 frames is about 4.2 seconds.
            if (flipCount > 250) {
                flipCar();
                flipCount = 0;
            }
        }
    }
    
    /// <summary>
    /// The target angle is speed in units per second times 3, and the needle shows double that.
    /// LerpAngle clamps its fraction to 1, so once Time.time passes 1 the needle jumps straight to
    /// the target; for example, 10 units/s gives a y angle of 60.
    /// </summary>
    public virtual void SpedoMeterDisplay() {
        var newAngleB = UnityEngine.Mathf.LerpAngle(speedoMeterNeedle.transform.localEulerAngles.y, (rB.velocity.magnitude * 3), UnityEngine.Time.time);
        speedoMeterNeedle.transform.localEulerAngles = new UnityEngine.Vector3(90, (newAngleB * 2), 0);
    }
    
    public virtual void Timed() {
        timecount = UnityEngine.Time.time - starttime;
        min = (int)(timecount / 60f);
        sec = (int)(timecount % 60f);
        // Hundredths of a second: at 75.437 s, min is 1, sec is 15, and (754.37 % 10) * 10 gives
        // 43, so the display reads 01:15:43.
        fraction = (int)((timecount * 10) % 10 * 10);
        if (TimeDisplay) {
            timeDisplay = string.Format("{0:00}" + ":" + "{1:00}" + ":" + "{2:00}", min, sec, fraction);
            tMesh.text = timeDisplay;
        }
    }
    
    public virtual void PlayerPosition() {
        var waypoint = ((UnityEngine.Transform)waypoints[currentWaypoint]);
        // The waypoint's height is replaced with the car's own, so only horizontal distance counts
        // toward reaching it.
        UnityEngine.Vector3 heading = transform.InverseTransformPoint(new UnityEngine.Vector3(waypoint.transform.position.x, transform.position.y, waypoint.transform.position.z));
        float distToWP = heading.magnitude;
        // Each waypoint passed is worth 10, plus 3/distance, which grows as the car nears its next
        // target. For example, 4 points at a distance of 100 gives 40.03. Once the distance is
        // above 0.3 the extra term stays below 10, so a car a waypoint ahead outranks one that is
        // close to its own target.
        position = (3 / distToWP) + (pointCount * 10);
        // Within 80 units the waypoint counts as passed; at most one waypoint is advanced per
        // frame.
        if (distToWP < 80) {
            currentWaypoint++;
            pointCount++;
            if (currentWaypoint >= waypoints.length) currentWaypoint = 0;
        }
        // Place is recounted every frame from scratch. The scan includes this car, which never
        // counts itself because its score is not greater, and ties do not raise place. Every
        // object tagged "Position" must carry a CarPosition.
        place = 0;
        UnityEngine.GameObject[] playerPositions = UnityEngine.GameObject.FindGameObjectsWithTag("Position");
        foreach(UnityEngine.GameObject player in playerPositions) {
            if (((CarPosition)player.gameObject.GetComponent(typeof(CarPosition))).position > position) place++;
        }
        // The finish collider is switched on when one waypoint short of a full lap has been
        // passed, and nothing here switches it off again.
        if (pointCount == waypoints.length - 1) finishLine.collider.enabled = true;
        // textures needs at least one entry per tracked car, since place can reach the number of
        // other cars.
        if (posDisplay) posDisplay.renderer.material.mainTexture = textures[place];
        if (warning) {
            // Distance to the finish in hundreds of units, rounded up by one step; 250 units gives
            // 2.5, floored to 2, plus 1, so the text reads "300m to Finish".
            float M2FLength = (transform.position - finishLine.transform.position).magnitude / 100;
            int M2FDisplay = UnityEngine.Mathf.FloorToInt(M2FLength) + 1;
            fCountDownGOText.text = M2FDisplay + "00m to Finish";
        }
    }
    
    public virtual void GetWaypoints() {
        waypointContainer = UnityEngine.GameObject.Find("PositionWaypoints");
        // GetComponentsInChildren also returns the container's own transform and any deeper
        // descendants, and all of them except the container are kept.
        UnityScript.Lang.Array waypointGOTs = (UnityScript.Lang.Array)waypointContainer.GetComponentsInChildren(typeof(UnityEngine.Transform));
        waypoints = new UnityScript.Lang.Array();
        foreach(UnityEngine.Transform waypointGOT in waypointGOTs) {
            if (waypointGOT != waypointContainer.transform) waypoints.Add(waypointGOT);
        }
    }
    
    public virtual void OnTriggerEnter(UnityEngine.Collider other) {
        // The else pairs with the inner place check, so every car reaching the finish burns out,
        // but only the leader also clears the warning and starts endGame.
        if (other.tag == "FinishLine") if (place == 0) {
            this.StartCoroutine_Auto(this.burnOut());
            warning = false;
            this.StartCoroutine_Auto(this.endGame());
        } else this.StartCoroutine_Auto(this.burnOut());
        // Only the leader triggers the warning zone: its audio starts if it is not already
        // playing, and the countdown text is switched on in PlayerPosition.
        if (other.tag == "Warning" && place == 0) {
            if (!other.gameObject.audio.isPlaying) other.gameObject.audio.Play();
            warning = true;
        }
    }
    
    /// <summary>
    /// Takes driving away from the player and the AI by turning off external input, user input
    /// reading and any mobile joystick, then scripts the inputs directly.
    /// </summary>
    public virtual IEnumerator burnOut() {
        CarSettings settingsM = (CarSettings)transform.root.GetComponent(typeof(CarSettings));
        settingsM.externalInput = false;
        CarControl carControl = (CarControl)transform.root.GetComponent(typeof(CarControl));
        carControl.readUserInput = false;
        CarExternalInputMobileJoystick mobiJoy = (CarExternalInputMobileJoystick)transform.root.GetComponent(typeof(CarExternalInputMobileJoystick));
        if (mobiJoy) mobiJoy.enabled = false;
        carVisual.enabled = true;
        // The winner does doughnuts: traction control off, heavy brake with full throttle and full
        // lock, the steering flipped every 4 to 5 seconds, and reversing if nearly stopped. The
        // loop never ends, so the lines after it run only for cars not in first place.
        if (place == 0) {
            settingsM.tc = false;
            yield return new UnityEngine.WaitForSeconds(0.05f);
            carControl.brakeInput = 0.9f;
            carControl.motorInput = 1;
            carControl.steerInput = -1;
            yield return new UnityEngine.WaitForSeconds(0.2f);
            while (true) {
                if (carControl.steerInput > 0) carControl.steerInput = -1; else carControl.steerInput = 1;
                yield return new UnityEngine.WaitForSeconds(UnityEngine.Random.Range(4.0f, 5.0f));
                if (rB.velocity.magnitude < 1) carControl.motorInput = -1; else carControl.motorInput = 1;
            }
        }
        // Cars not in first place brake hard with a random steer of 0.7 to 1 to either side, since
        // the integer Range(0, 2) gives 0 or 1, then ease to a light brake after 3 seconds.
        carControl.motorInput = 0;
        carControl.brakeInput = 1;
        if (UnityEngine.Random.Range(0, 2) != 0) carControl.steerInput = UnityEngine.Random.Range(0.7f, 1.0f); else carControl.steerInput = UnityEngine.Random.Range(-0.7f, -1.0f);
        yield return new UnityEngine.WaitForSeconds(3);
        carControl.brakeInput = 0.2f;
    }
    
    public virtual IEnumerator endGame() {
        if (isOver) yield break;
        isOver = true;
        UnityEngine.GameObject buttons = UnityEngine.GameObject.Find("Dual Joysticks");
        buttons.SetActive(false);
        guiMain.SetActive(false);
        warningLine.audio.Stop();
        changeCamera();
        mainPlayer = UnityEngine.GameObject.Find("_playerBuggy");
        // Results always come from the player car's CarPosition and CarGemPickUp found under this
        // path, whichever car triggered the finish.
        UnityEngine.Transform playerPosMain = mainPlayer.transform.Find("PlPGem");
        CarPosition playerPos = (CarPosition)playerPosMain.GetComponent(typeof(CarPosition));
        int placeplusone = playerPos.place + 1;
        int bonusGems = 0;
        CarGemPickUp playerGem = (CarGemPickUp)playerPosMain.GetComponent("CarGemPickUp");
        playerPos = (CarPosition)playerPosMain.GetComponent("CarPosition");
        // Gem multiplier from AI difficulty: AILevel 2 gives (2 + 1) * 0.1 + 1 = 1.3.
        float multiplier = (UnityEngine.PlayerPrefs.GetInt("AILevel") + 1) * 0.1f + 1;
        fCountDownGOText.text = string.Empty;
        kills = playerGem.killCount;
        deaths = playerGem.deathCount;
        // Bonus gems are 250 for first, 100 for second, 50 for third and none after that; only a
        // win runs processWin.
        if (placeplusone == 1) {
            bonusGems = 250;
            newTrack = processWin();
        } else if (placeplusone == 2) bonusGems = 100;
        else if (placeplusone == 3) bonusGems = 50;
        // Any finish other than first replaces the time with this placeholder, both on screen and
        // in both score posts.
        if (placeplusone > 1) timeDisplay = "99:99:99";
        if (tiltB) {
            tiltB.SetActive(false);
            tiltD.SetActive(false);
        }
        endGameMenu.animation.Play();
        UnityEngine.GameObject ResultsValues = UnityEngine.GameObject.FindWithTag("ResultsValues");
        UnityEngine.TextMesh resultTextMesh = (UnityEngine.TextMesh)ResultsValues.GetComponent(typeof(UnityEngine.TextMesh));
        // Rounded up after the multiplier; for example, a bonus of 100 plus 25 gems at 1.3 gives
        // 162.5, so 163.
        int gemsRaceTotal = UnityEngine.Mathf.CeilToInt(((bonusGems + playerGem.gemCount) * multiplier));
        // Currency in PlayerPrefs adds up across races, while the currency field keeps only this
        // race's earnings for the score posts.
        int totalGems = gemsRaceTotal + UnityEngine.PlayerPrefs.GetInt("Currency");
        UnityEngine.PlayerPrefs.SetInt("Currency", totalGems);
        currency = gemsRaceTotal;
        // Nine lines in a fixed order: kills, deaths, place, bonus, gems, multiplier, race gems,
        // total gems and time, which the results layout reads in this order.
        resultTextMesh.text = playerGem.killCount + "\n" + playerGem.deathCount + "\n" + placeplusone + "\n" + bonusGems + "\n" + playerGem.gemCount + "\n" + multiplier + "\n" + gemsRaceTotal + "\n" + totalGems + "\n" + timeDisplay;
        if (newDifficulty) resultTextMesh.text += "\n You Unlocked A Difficulty Level";
        if (newTrack) resultTextMesh.text += "\n You Unlocked A New Track    ";
        if (newCar) resultTextMesh.text += "\n You Unlocked A New Car   ";
        // Both posts use the stored registered name and start without waiting for each other or
        // for this coroutine.
        this.StartCoroutine_Auto(this.postScore(UnityEngine.PlayerPrefs.GetString("registeredName"), timeDisplay, sendTrack()));
        this.StartCoroutine_Auto(this.redundantPostScore(UnityEngine.PlayerPrefs.GetString("registeredName"), timeDisplay, redundantSendTrack()));
        yield return new UnityEngine.WaitForSeconds(0.25f);
    }
    
    public virtual void changeCamera() {
        var mainCamera = UnityEngine.GameObject.FindWithTag("MainCamera");
        CameraControl cameraScript = (CameraControl)mainCamera.GetComponent("CameraControl");
        // Both camera targets are set to this car's root before switching modes.
        cameraScript.Target = transform.root;
        cameraScript.Target2 = transform.root;
        cameraScript.SwitchTo(2);
    }

    public virtual IEnumerator redundantPostScore(System.String name, System.String score, System.String track) {
        //This connects to a server side php script that will add the name and score.
        int gID = System.DateTime.Now.Second + System.DateTime.Now.Minute * 100 + System.DateTime.Now.Hour * 10000 + System.DateTime.Now.Day * 1000000;
        // Sends AILevel plus 1 as the level.
        int level = UnityEngine.PlayerPrefs.GetInt("AILevel") + 1;
        // Create a verification hash.
        string hash = Md5.Md5Sum(name + score + track + secretKey);
        // Construct the URL.
        string highscore_url = redundantAddScoreUrl + "name=" + UnityEngine.WWW.EscapeURL(name) + "&gameID=" + gID + "&gameTime=" + score + "&track=" + track + "&kills=" + kills + "&deaths=" + deaths + "&currency_earned=" + currency + "&level=" + level + "&hash=" + hash;
        // Post the URL to the site and create a download object to get the result.
        UnityEngine.WWW hs_post = new UnityEngine.WWW(highscore_url);
        yield return hs_post; // Wait until the download is done
        if (!System.String.IsNullOrEmpty(hs_post.error)) UnityEngine.MonoBehaviour.print("There was an error posting the high score: " + hs_post.error);
    }

    /// <summary>
    /// Sends the same results as the other post but with the numeric track id from sendTrack, no
    /// game id or level, and the time under the name score.
    /// </summary>
    public virtual IEnumerator postScore(System.String name, System.String score, int track) {
        //This connects to a server side php script that will add the name and score.
        // Supply it with a string representing the players name and the players score.
        // Create a verification hash.
        string hash = Md5.Md5Sum(name + score + track + secretKey);
        // Construct the URL.
        string highscore_url = addScoreUrl + "name=" + UnityEngine.WWW.EscapeURL(name) + "&score=" + score + "&track=" + track + "&kills=" + kills + "&deaths=" + deaths + "&currency_earned=" + currency + "&hash=" + hash;
        // Post the URL to the site and create a download object to get the result.
        UnityEngine.WWW hs_post = new UnityEngine.WWW(highscore_url);
        yield return hs_post; // Wait until the download is done
        if (!System.String.IsNullOrEmpty(hs_post.error)) UnityEngine.MonoBehaviour.print("There was an error posting the high score: " + hs_post.error);
    }

    public virtual System.String redundantSendTrack() {
        // Maps Route 0 to 3 to a track name only when Track is 0; any other combination returns
        // null.
        if (UnityEngine.PlayerPrefs.GetInt("Track") == 0 && UnityEngine.PlayerPrefs.GetInt("Route") == 0) return "Bridge_Bay"; else if (UnityEngine.PlayerPrefs.GetInt("Track") == 0 && UnityEngine.PlayerPrefs.GetInt("Route") == 1) return "Mud_River"; else if (UnityEngine.PlayerPrefs.GetInt("Track") == 0 && UnityEngine.PlayerPrefs.GetInt("Route") == 2) return "Calabash"; else if (UnityEngine.PlayerPrefs.GetInt("Track") == 0 && UnityEngine.PlayerPrefs.GetInt("Route") == 3) return "Dirt_Creek";
        return null;
    }

    public virtual int sendTrack() {
        // Same mapping as redundantSendTrack but to the route number, and unmatched settings fall
        // back to 0 instead of null.
        if (UnityEngine.PlayerPrefs.GetInt("Track") == 0 && UnityEngine.PlayerPrefs.GetInt("Route") == 0) return 0; else if (UnityEngine.PlayerPrefs.GetInt("Track") == 0 && UnityEngine.PlayerPrefs.GetInt("Route") == 1) return 1; else if (UnityEngine.PlayerPrefs.GetInt("Track") == 0 && UnityEngine.PlayerPrefs.GetInt("Route") == 2) return 2; else if (UnityEngine.PlayerPrefs.GetInt("Track") == 0 && UnityEngine.PlayerPrefs.GetInt("Route") == 3) return 3;
        return 0;
    }

    /// <summary>
    /// Only the block matching the current Track/Route runs. If the selected level equals that
    /// route's max and the max is under its cap (9, or 10 for the last route), it raises AILevel
    /// and the max and moves the current level up to it. It then opens the next track once through
    /// HighestLevel and checks car unlocks against the new max.
    /// </summary>
    public virtual bool processWin() {
        if (UnityEngine.PlayerPrefs.GetInt("Track") == 0 && UnityEngine.PlayerPrefs.GetInt("Route") == 0) {
            if (UnityEngine.PlayerPrefs.GetInt("T1CURLVL") == UnityEngine.PlayerPrefs.GetInt("T1MAXLVL")) {
                if (UnityEngine.PlayerPrefs.GetInt("T1MAXLVL") < 9) {
                    UnityEngine.PlayerPrefs.SetInt("AILevel", UnityEngine.PlayerPrefs.GetInt("AILevel") + 1);
                    newDifficulty = true;
                    UnityEngine.MonoBehaviour.print("t1maxlvl = +1");
                    UnityEngine.PlayerPrefs.SetInt("T1MAXLVL", UnityEngine.PlayerPrefs.GetInt("T1MAXLVL") + 1);
                    UnityEngine.PlayerPrefs.SetInt("T1CURLVL", UnityEngine.PlayerPrefs.GetInt("T1MAXLVL"));
                }
            }
            if (UnityEngine.PlayerPrefs.GetInt("HighestLevel") == 0) {
                UnityEngine.PlayerPrefs.SetInt("HighestLevel", 1);
                newTrack = true;
            }
            if (UnityEngine.PlayerPrefs.GetInt("T1CURLVL") == UnityEngine.PlayerPrefs.GetInt("T1MAXLVL")) {
                // Car unlocks compare against the max level after any raise above; for example, a
                // first win on route 0 moves T1MAXLVL from 0 to 1 and unlocks the first car here.
                if (UnityEngine.PlayerPrefs.GetInt("T1MAXLVL") == 1) {
                    newCar = true;
                    UnityEngine.PlayerPrefs.SetInt("lightningSpider", 1);
                }
                if (UnityEngine.PlayerPrefs.GetInt("T1MAXLVL") == 4) {
                    newCar = true;
                    UnityEngine.PlayerPrefs.SetInt("forestSpider", 1);
                }
            }
        }
        if (UnityEngine.PlayerPrefs.GetInt("Track") == 0 && UnityEngine.PlayerPrefs.GetInt("Route") == 1) {
            if (UnityEngine.PlayerPrefs.GetInt("T2CURLVL") == UnityEngine.PlayerPrefs.GetInt("T2MAXLVL")) {
                if (UnityEngine.PlayerPrefs.GetInt("T2MAXLVL") < 9) {
                    UnityEngine.PlayerPrefs.SetInt("AILevel", UnityEngine.PlayerPrefs.GetInt("AILevel") + 1);
                    newDifficulty = true;
                    UnityEngine.MonoBehaviour.print("t2maxlvl = +1");
                    UnityEngine.PlayerPrefs.SetInt("T2MAXLVL", UnityEngine.PlayerPrefs.GetInt("T2MAXLVL") + 1);
                    UnityEngine.PlayerPrefs.SetInt("T2CURLVL", UnityEngine.PlayerPrefs.GetInt("T2MAXLVL"));
                }
            }
            if (UnityEngine.PlayerPrefs.GetInt("HighestLevel") == 1) {
                UnityEngine.PlayerPrefs.SetInt("HighestLevel", 2);
                newTrack = true;
            }
            if (UnityEngine.PlayerPrefs.GetInt("T2CURLVL") == UnityEngine.PlayerPrefs.GetInt("T2MAXLVL")) {
                if (UnityEngine.PlayerPrefs.GetInt("T2MAXLVL") == 3) {
                    newCar = true;
                    UnityEngine.PlayerPrefs.SetInt("girlSpider", 1);
                }
                if (UnityEngine.PlayerPrefs.GetInt("T2MAXLVL") == 6) {
                    newCar = true;
                    UnityEngine.PlayerPrefs.SetInt("waterSpider", 1);
                }
            }
        }
        if (UnityEngine.PlayerPrefs.GetInt("Track") == 0 && UnityEngine.PlayerPrefs.GetInt("Route") == 2) {
            if (UnityEngine.PlayerPrefs.GetInt("T3CURLVL") == UnityEngine.PlayerPrefs.GetInt("T3MAXLVL")) {
                if (UnityEngine.PlayerPrefs.GetInt("T3MAXLVL") < 9) {
                    UnityEngine.PlayerPrefs.SetInt("AILevel", UnityEngine.PlayerPrefs.GetInt("AILevel") + 1);
                    newDifficulty = true;
                    UnityEngine.MonoBehaviour.print("t3maxlvl = +1");
                    UnityEngine.PlayerPrefs.SetInt("T3MAXLVL", UnityEngine.PlayerPrefs.GetInt("T3MAXLVL") + 1);
                    UnityEngine.PlayerPrefs.SetInt("T3CURLVL", UnityEngine.PlayerPrefs.GetInt("T3MAXLVL"));
                }
            }
            if (UnityEngine.PlayerPrefs.GetInt("HighestLevel") == 2) {
                UnityEngine.PlayerPrefs.SetInt("HighestLevel", 3);
                newTrack = true;
            }
            if (UnityEngine.PlayerPrefs.GetInt("T3CURLVL") == UnityEngine.PlayerPrefs.GetInt("T3MAXLVL")) {
                if (UnityEngine.PlayerPrefs.GetInt("T3MAXLVL") == 5) {
                    newCar = true;
                    UnityEngine.PlayerPrefs.SetInt("nightSpider", 1);
                }
                if (UnityEngine.PlayerPrefs.GetInt("T3MAXLVL") == 8) {
                    newCar = true;
                    UnityEngine.PlayerPrefs.SetInt("rainbowSpider", 1);
                }
            }
        }
        if (UnityEngine.PlayerPrefs.GetInt("Track") == 0 && UnityEngine.PlayerPrefs.GetInt("Route") == 3) {
            if (UnityEngine.PlayerPrefs.GetInt("T4CURLVL") == UnityEngine.PlayerPrefs.GetInt("T4MAXLVL")) {
                if (UnityEngine.PlayerPrefs.GetInt("T4MAXLVL") < 10) {
                    UnityEngine.PlayerPrefs.SetInt("AILevel", UnityEngine.PlayerPrefs.GetInt("AILevel") + 1);
                    newDifficulty = true;
                    UnityEngine.MonoBehaviour.print("t4maxlvl = +1");
                    UnityEngine.PlayerPrefs.SetInt("T4MAXLVL", UnityEngine.PlayerPrefs.GetInt("T4MAXLVL") + 1);
                    UnityEngine.PlayerPrefs.SetInt("T4CURLVL", UnityEngine.PlayerPrefs.GetInt("T4MAXLVL"));
                }
            }
            // The last route advances HighestLevel without setting newTrack.
            if (UnityEngine.PlayerPrefs.GetInt("HighestLevel") == 3) UnityEngine.PlayerPrefs.SetInt("HighestLevel", 4);
            if (UnityEngine.PlayerPrefs.GetInt("T4CURLVL") == UnityEngine.PlayerPrefs.GetInt("T4MAXLVL")) {
                if (UnityEngine.PlayerPrefs.GetInt("T4MAXLVL") == 7) {
                    newCar = true;
                    UnityEngine.PlayerPrefs.SetInt("chocSpider", 1);
                }
                if (UnityEngine.PlayerPrefs.GetInt("T4MAXLVL") == 10) {
                    newCar = true;
                    UnityEngine.PlayerPrefs.SetInt("goldSpider", 1);
                }
            }
        }
        // newTrack is never reset here, so it may already be true from an earlier assignment.
        return newTrack;
    }
    
    public virtual UnityEngine.Vector3 getNextWaypoint() {
        // Six waypoints behind the current target, clamped to index 1; currentWaypoint values 0 to
        // 6 all return waypoints[1].
        if ((currentWaypoint - 6) <= 0) return ((UnityEngine.Transform)waypoints[1]).transform.position; else return ((UnityEngine.Transform)waypoints[currentWaypoint - 6]).transform.position;
    }
    
    public virtual UnityEngine.Vector3 getLastWaypoint() {
        // Seven waypoints behind, clamped to index 0, so the reset point stays one waypoint before
        // the facing target in every case.
        if ((currentWaypoint - 7) <= 0) return ((UnityEngine.Transform)waypoints[0]).transform.position; else return ((UnityEngine.Transform)waypoints[currentWaypoint - 7]).transform.position;
    }
    
    public virtual void Main() {
    }
}
