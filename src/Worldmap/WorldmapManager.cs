/*
 * World map controller that registers chubby's Character with the LevelManager on the same object
 * and, while enabled, listens for Corgi engine events; on LevelComplete it sets fader 0 and fades
 * out the background music.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;

public class WorldmapManager : MonoBehaviour, MMEventListener<CorgiEngineEvent>
{
    public GameObject chubby;

    public virtual void OnMMEvent(CorgiEngineEvent corgiEngineEvent)
    {
        print("Trigger Event "+corgiEngineEvent.EventType);
        if (corgiEngineEvent.EventType == CorgiEngineEventTypes.LevelComplete)
        {
            MMSingleton<LevelManager>.Instance.FaderID = 0;
            
            MISSoundManager.I.FadeOutBGMusic();
            
            return;
        }
    }

    void Awake()
    {
        // This runs in Awake, so the player is in the list before any Start runs.
        GetComponent<LevelManager>().Players.Add(chubby.GetComponent<Character>());
    }
    // Use this for initialization
    void Start () {
        
    }
    
    void OnEnable()
    {
        this.MMEventStartListening<CorgiEngineEvent>();
    }
    
    void OnDisable()
    {
        this.MMEventStopListening<CorgiEngineEvent>();
    }
    // Update is called once per frame
    void Update () {
        
    }
}
