/*
 * Result screen level manager that fills its texts from static values left by the finished level:
 * the time, crystals out of 24, enemies killed out of those on stage, and dimmed hearts for lost
 * health.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine.SceneManagement;

public class ResultScreenManager : LevelManager
{
    // Texts
    public Text currentTimeText;
    public Text resultCrystalsText;
    public Text resultEnemies;
    public Image heart1;
    public Image heart2;
    public Image heart3;

	// Use this for initialization
	public override void Start () {
        LevelGUIStart();

        // Shrinks the size tag on the hundredths from 100 to 56 for this layout.
        string time = TimerCounter.resultTime.Replace("size=100","size=56");

        // update UI
        currentTimeText.text = time;
        resultCrystalsText.text = CrystalManager.resultCount.ToString() + "<color=#a6a6a6>/</color>24";
        resultEnemies.text = MISGameManager.enemyKilled.ToString() + "<color=#a6a6a6>/</color>" + MISGameManager.enemyOnStage.ToString();
        
        var health = Chubby.resultHealth;
        float alp = 0.5f;
        // Half-alpha hearts mark lost health; e.g. health 1 dims heart1 and heart2.
        if(health<3) heart1.color = new Color(1,1,1,alp);
        if(health<2) heart2.color = new Color(1,1,1,alp);
        
	}
    public void ContinueAction() {
        MMSingleton<LevelManager>.Instance.GotoLevel("TitleScreen");
        
    }
    
}
