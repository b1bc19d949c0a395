/*
 * A clickable menu button in the track-select screen, whose role comes from its flags: one of four
 * tracks, or the "next" button. Start loads the saved unlock progress, hides the lock marker of
 * unlocked tracks and finds the difficulty displays, sound, GUI and camera objects. After two
 * short waits it resets every difficulty display and then highlights the saved selection. A click
 * saves Track, Route and AILevel to PlayerPrefs for unlocked tracks, turns the camera and shows
 * that track's difficulty; the next button swaps the track-select GUI for the buggy-select GUI.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class menuButtonsTrackSelect : MonoBehaviour
{
    /// <summary>
    /// Each flag is tested in its own if in OnMouseDown, so every flag set to true on one instance
    /// runs its own block.
    /// </summary>
    public bool track1 = false;
    public bool track2 = false;
    public bool track3 = false;
    public bool track4 = false;
    public bool track5 = false;
    public bool next = false;

    /// <summary>
    /// Unlock count loaded in Start: track2 needs at least 1, track3 at least 2, track4 at least 3;
    /// track1 is never locked.
    /// </summary>
    public int HighestLevel = 0;
    /// <summary>
    /// Lock marker, deactivated once this button's track is unlocked.
    /// </summary>
    public GameObject unlockGO = null;


    public GameObject selectBuggyButtons = null;
    public GameObject selectBuggy = null;
    public GameObject guiLevelSelect = null;
    public GameObject guiLevelSelectButtons = null;

    /// <summary>
    /// Difficulty displays, found by path in Start; they receive renderFront for the shown track
    /// and renderNormal otherwise.
    /// </summary>
    public GameObject t1diff = null;
    public GameObject t2diff = null;
    public GameObject t3diff = null;
    public GameObject t4diff = null;

    public GameObject clickEnter = null;
    public GameObject camGO = null;
    public CamMouseOrbit cam = null;

    //========================================
    public void OnEnable()
    {
        // On first enable this runs before Start, so HighestLevel is still the inspector value; on
        // later enables it reuses the loaded value. Example: with HighestLevel 2, a track3 button
        // hides unlockGO while a track4 button keeps it.
        if (HighestLevel >= 1 && track2) { unlockGO.SetActive(false); }
        if (HighestLevel >= 2 && track3) { unlockGO.SetActive(false); }
        if (HighestLevel >= 3 && track4) { unlockGO.SetActive(false); }
    }

    //========================================
    public IEnumerator Start()
    {
        // PlayerPrefs.GetInt returns 0 when the key is absent, so with no saved progress only
        // track1 counts as unlocked.
        HighestLevel = PlayerPrefs.GetInt("HighestLevel");

        if (HighestLevel >= 1 && track2) { unlockGO.SetActive(false); }
        if (HighestLevel >= 2 && track3) { unlockGO.SetActive(false); }
        if (HighestLevel >= 3 && track4) { unlockGO.SetActive(false); }

        t1diff = GameObject.Find("TrackSelect/track1difficulty");
        t2diff = GameObject.Find("TrackSelect/track2difficulty");
        t3diff = GameObject.Find("TrackSelect/track3difficulty");
        t4diff = GameObject.Find("TrackSelect/track4difficulty");

        clickEnter = GameObject.Find("clickEnter");

        guiLevelSelect = GameObject.Find("TrackSelect");
        camGO = GameObject.Find("Main Camera");

        // cam supplies the SetRotation coroutine used to turn the view toward each track.
        cam = camGO.GetComponent(typeof(CamMouseOrbit)) as CamMouseOrbit;

        // deActivateDiff runs 0.05 s after the lookups and startDiff 0.05 s after that, so the
        // saved track's display is brought to the front after all four are reset.
        yield return new WaitForSeconds(0.05f);
        deActivateDiff();
        yield return new WaitForSeconds(0.05f);
        startDiff();
    }

    //========================================
    public void startDiff()
    {
        // Route 0 to 3 maps to track1 to track4 and to camera angles 82, 10, -62 and -134; nothing
        // is highlighted unless the saved Track is 0.
        if (PlayerPrefs.GetInt("Track") == 0 && PlayerPrefs.GetInt("Route") == 0 && track1)
        {
            GetComponent<Renderer>().material.color = Color.green;
            StartCoroutine(cam.SetRotation(82));
            t1diff.BroadcastMessage("renderFront");
        }
        if (PlayerPrefs.GetInt("Track") == 0 && PlayerPrefs.GetInt("Route") == 1 && track2)
        {
            GetComponent<Renderer>().material.color = Color.green;
            StartCoroutine(cam.SetRotation(10));
            t2diff.BroadcastMessage("renderFront");
        }
        if (PlayerPrefs.GetInt("Track") == 0 && PlayerPrefs.GetInt("Route") == 2  && track3)
        {
            GetComponent<Renderer>().material.color = Color.green;
            StartCoroutine(cam.SetRotation(-62));
            t3diff.BroadcastMessage("renderFront");
        }
        if (PlayerPrefs.GetInt("Track") == 0 && PlayerPrefs.GetInt("Route") == 3  && track4)
        {
            GetComponent<Renderer>().material.color = Color.green;
            StartCoroutine(cam.SetRotation(-134));
            t4diff.BroadcastMessage("renderFront");
        }
    }

    //========================================
    public void deActivateDiff()
    {
        // Each display is null-checked here, while startDiff and OnMouseDown use them without a
        // check.
        if (t1diff) t1diff.BroadcastMessage("renderNormal");
        if (t2diff) t2diff.BroadcastMessage("renderNormal");
        if (t3diff) t3diff.BroadcastMessage("renderNormal");
        if (t4diff) t4diff.BroadcastMessage("renderNormal");

        // Re-greens this button when it matches the saved selection, since it is the saved track.
        if (PlayerPrefs.GetInt("Track") == 0 && PlayerPrefs.GetInt("Route") == 0 && track1) GetComponent<Renderer>().material.color = Color.green;
        if (PlayerPrefs.GetInt("Track") == 0 && PlayerPrefs.GetInt("Route") == 1 && track2) GetComponent<Renderer>().material.color = Color.green;
        if (PlayerPrefs.GetInt("Track") == 0 && PlayerPrefs.GetInt("Route") == 2 && track3) GetComponent<Renderer>().material.color = Color.green;
        if (PlayerPrefs.GetInt("Track") == 0 && PlayerPrefs.GetInt("Route") == 3 && track4) GetComponent<Renderer>().material.color = Color.green;    
    }

    //========================================
    public void OnMouseDown()
    {
        // The click sound plays on every press, including locked tracks and the next button.
        clickEnter.audio.Play();
        if (track1)
        {
            StartCoroutine(cam.SetRotation(82));
            PlayerPrefs.SetInt("Track", 0);
            PlayerPrefs.SetInt("Route", 0);
            // AILevel is copied from that track's own saved value, so each track keeps its own
            // level.
            PlayerPrefs.SetInt("AILevel", PlayerPrefs.GetInt("T1CURLVL"));
            GetComponent<Renderer>().material.color = Color.green;
            // Sends revertColor to the selection buttons after this button is set to green.
            guiLevelSelectButtons.BroadcastMessage("revertColor");

            // Resets all four displays before showing this track's one, so only one display is in
            // front.
            deActivateDiff();
            t1diff.BroadcastMessage("renderFront");
        }
        if (track2)
        {
            StartCoroutine(cam.SetRotation(10));

            // A locked track still turns the camera and shows its difficulty, but saves nothing
            // and keeps its colour. Example: with HighestLevel 0, clicking track2 rotates to 10
            // while Route keeps its old value.
            if (HighestLevel > 0)
            {
                PlayerPrefs.SetInt("Track", 0);
                PlayerPrefs.SetInt("Route", 1);
                PlayerPrefs.SetInt("AILevel", PlayerPrefs.GetInt("T2CURLVL"));
                GetComponent<Renderer>().material.color = Color.green;
                guiLevelSelectButtons.BroadcastMessage("revertColor");
            }

            deActivateDiff();
            t2diff.BroadcastMessage("renderFront");
        }
        if (track3)
        {
            StartCoroutine(cam.SetRotation(-62));
            if (HighestLevel > 1) 
            {
                PlayerPrefs.SetInt("Track", 0);
                PlayerPrefs.SetInt("Route", 2);
                PlayerPrefs.SetInt("AILevel", PlayerPrefs.GetInt("T3CURLVL"));
                GetComponent<Renderer>().material.color = Color.green;
                guiLevelSelectButtons.BroadcastMessage("revertColor");
            }

            deActivateDiff();
            t3diff.BroadcastMessage("renderFront");
        }
        if (track4)
        {
            StartCoroutine(cam.SetRotation(-134));
            if (HighestLevel > 2)
            {
                PlayerPrefs.SetInt("Track", 0);
                PlayerPrefs.SetInt("Route", 3);
                PlayerPrefs.SetInt("AILevel", PlayerPrefs.GetInt("T4CURLVL"));
                GetComponent<Renderer>().material.color = Color.green;
                guiLevelSelectButtons.BroadcastMessage("revertColor");
            }

            deActivateDiff();
            t4diff.BroadcastMessage("renderFront");
        }
        // The next button hides the track-select GUI and shows the buggy-select GUI.
        if (next)
        {
            selectBuggy.gameObject.SetActive(true);
            selectBuggyButtons.gameObject.SetActive(true);
            guiLevelSelect.gameObject.SetActive(false);
            guiLevelSelectButtons.gameObject.SetActive(false);
        }
    }

    //========================================
    public void revertColor()
    {
        // Restores the unselected look: translucent black with alpha 0.525.
        GetComponent<Renderer>().material.color = new Color(0, 0, 0, .525f);
    }
}
