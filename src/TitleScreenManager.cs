/*
 * Title screen level manager whose button handlers first disable every listed button, then fade
 * out the music and load one of the two lake levels, or quit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using MoreMountains.Feedbacks;

public class TitleScreenManager : LevelManager 
{
    public List<Selectable> buttons = new List<Selectable>();
    public override void Start () {
        LevelGUIStart();
    }

    public void LockInput()
    {
        foreach(Selectable ui in buttons){
            ui.interactable = false;
        }
    }

    public void StartDemo()
	{
        LockInput();
        MISSoundManager.I.FadeOutBGMusic();
        MMSingleton<LevelManager>.Instance.GotoLevel("Game_Lake_01");
	}

    public void StartDemo2()
	{
        LockInput();
        MISSoundManager.I.FadeOutBGMusic();
        MMSingleton<LevelManager>.Instance.GotoLevel("Game_Lake_02");
	}

    public void ExitGame () {
        LockInput();
            // Application.Quit has no effect in the Unity editor, and the buttons stay locked
            // there.
            Application.Quit();
    }
}
