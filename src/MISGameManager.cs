/*
 * Level-wide game controller reached through the static I. Awake resets the enemy counters that
 * the result screen reads later, and Start begins the level timer and, one second later, permits
 * Chubby's pause ability. Each frame it reads debug and display hotkeys. LevelFinished stops the
 * timer and music and plays Chubby's dance once, and GameOver and BackToTitleScreen load the title
 * scene through the Corgi LevelManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MoreMountains.Tools;
using MoreMountains.CorgiEngine;
using UnityEngine.SceneManagement;

public class MISGameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last MISGameManager to wake is the one reached.
    /// </summary>
    public static MISGameManager I;
    public static int enemyKilled;
    public static int enemyOnStage;

    public bool levelFinished;
    public AudioClip endJingleClip;
    private bool isDebug = true;

    void Awake () {
        I = this;
        
        // These are static, so without this reset the previous level's values would carry over.
        enemyKilled = 0;
        enemyOnStage = 0;
    }

	// Use this for initialization
	void Start () {
        TimerCounter.I.StartTimer();
        StartCoroutine( ActivatePauseAbility() );
     }

    IEnumerator ActivatePauseAbility() {

        // Pause stays blocked for the first second of the level.
        yield return new WaitForSeconds(1f);
        
        // enabler the ablilty to pause the game
        Chubby.I.GetComponent<CharacterPause>().AbilityPermitted = true;
        
    }
	
	// Update is called once per frame
	void Update () {
        // debug code
        if(isDebug) {
            // toggle slow motion
            if(Input.GetKeyDown(KeyCode.T)) {
                // T switches between scales 1 and 0.1; any other current scale goes to 0.1.
                if(Time.timeScale == 0.1f) {
                    Time.timeScale = 1f;
                } else {
                    Time.timeScale = 0.1f;
                }
            }
            if(Input.GetKeyDown(KeyCode.G)) {
                ToggleHelper.ToggleByName("speed");
            }
        }

        if(Input.GetKeyDown(KeyCode.E)) {
            TimerCounter.I.Toggle();
            VersionText.I.Toggle();
        }
        if(Input.GetKeyDown(KeyCode.F)) {
            ToggleHelper.ToggleByName("fps");
        }
	}
    public void GameOver()
    {
        // Fader 1 is used for game over, while WorldmapManager sets fader 0 on level completion.
        MMSingleton<LevelManager>.Instance.FaderID = 1;
        MMSingleton<LevelManager>.Instance.GotoLevel("TitleScreen");
    }

    void BackToWorldmap () {
    }

    public void LevelFinished()
    {
		// This guard makes the ending sequence run only on the first call.
		if (!levelFinished)
		{
            print(">> "+(endJingleClip!=null).ToString());

            TimerCounter.I.StopTimer();
            Chubby.I.ShowDancing();
            MISBackgroundMusic.I.StopMusic();
			levelFinished = true;
            print("LevelFinished");

		}
    }

	public void MapFinished()
	{
        print("MapFinished");
	}

    public void BackToTitleScreen ()
    {
        MMSingleton<LevelManager>.Instance.GotoLevel("TitleScreen");
    }
}
