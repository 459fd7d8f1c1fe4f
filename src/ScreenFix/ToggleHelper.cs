/*
 * Shows or hides its toToggle object, and keeps a static list of all helpers so code elsewhere can
 * flip every helper, or those sharing an id, in one call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ToggleHelper : MonoBehaviour
{

    public GameObject toToggle;
    public bool allowToggleAll = true;
    public string id = "default";
    public static List<ToggleHelper> helper = new List<ToggleHelper>();
    
    public static void ToggleAll()
    {
        // The static list outlives scenes, so destroyed helpers, which compare equal to null, are
        // pruned first.
        helper.RemoveAll(th => th == null);
        foreach(ToggleHelper th in helper) {
            if(th.allowToggleAll) {
                th.Toggle();
            }
        }
    }

    public static void ToggleByName(String id = "default") {
        helper.RemoveAll(th => th == null);
        foreach(ToggleHelper th in helper) {
            if(th.id == id) {
                th.Toggle();
            }
        }
    }

    // Use this for initialization
     void Start ()
    {
        // A helper can be reached only after its Start has run.
        helper.Add(this);
    }
    
    public void Show()
    {
        toToggle.SetActive(true);
    }

    public void Hide()
    {
        toToggle.SetActive(false);
    }
    public void Toggle()
    {
        if(toToggle.activeInHierarchy) {
            Hide();
        } else {
            Show();
        }
    }
}
