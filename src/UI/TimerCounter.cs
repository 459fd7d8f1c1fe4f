/*
 * Level stopwatch reached through the static I. StartTimer resets the count and runs a coroutine
 * that adds each frame's time while timerActive is set, and StopTimer clears the flag so the loop
 * ends at its next check. Each tick writes the formatted time to the label and to the static
 * resultTime used by the result screen.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class TimerCounter : MonoBehaviour
{
    public static TimerCounter I;
    public static string resultTime = "00:00.00";

    public Text counterText;
    public bool timerActive;
    private TimeSpan timePlaying;
    private float elapsedTime;

    void Awake () {
        I = this;
        timerActive = false;
    }

	// Use this for initialization
	void Start () {
        counterText.text = "00:00.00";
    }

    public void Show() {
        counterText.gameObject.SetActive(true);
    }

    public void Hide() {
        counterText.gameObject.SetActive(false);
    }

    public void Toggle() {
        if(counterText.gameObject.activeInHierarchy) {
            Hide();
        } else {
            Show();
        }
    }

    public void StartTimer()
    {
        timerActive = true;
        elapsedTime = 0.0f;
        
        StartCoroutine(UpdateTimer());
    }

    public void StopTimer()
    {
        timerActive = false;
    }

    IEnumerator UpdateTimer()
    {
        while(timerActive) {
            elapsedTime += Time.deltaTime;
            timePlaying = TimeSpan.FromSeconds(elapsedTime);

            // Uses grey separators and a size tag on the hundredths; e.g. 75.456 s shows 01:15
            // then 45, since ff cuts off rather than rounds.
            resultTime = timePlaying.ToString("mm") + "<color=#a6a6a6>:</color>" + timePlaying.ToString("ss")+"<color=#a6a6a6>.</color><size=100>"+timePlaying.ToString("ff")+"</size>";
            counterText.text = resultTime;
            
            // mm wraps after an hour, so the clock stops at 59:59.
            if(timePlaying.Minutes==59 && timePlaying.Seconds>=59) StopTimer();   
            yield return null;
        }
    }
	
	// Update is called once per frame
	void Update () {
	}


}
