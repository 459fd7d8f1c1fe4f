/*
 * Counts collected crystals against a total of 24, shows the count on a UI label with a brief
 * highlight flash, and copies it to the static resultCount read by the result screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CrystalManager : MonoBehaviour
{
    public static CrystalManager I;
    public static int resultCount;
    private const int MAX_CRYSTALS= 24;
    private int crystalsFound;
    public Text counter;
    public Image image;
    public Sprite counter_n;
    public Sprite counter_hl;
    // Use this for initialization

    void Awake()
    {
        I = this;
    }

    void Start()
    {
        resultCount = crystalsFound = 0;
        UpdateCrystals();
    }

    public bool AllCrystalsCollected() {
        return (crystalsFound >= MAX_CRYSTALS);
    }

    public void CollectCrystal() {
        // Counting before the sound plays lets PlayCrystalSound see the final crystal as
        // collected.
        crystalsFound++;
        UpdateCrystals();
        resultCount = crystalsFound;

        MISSoundManager.I.PlayCrystalSound();
        StartCoroutine(CollectAni());
    }

    private void UpdateCrystals() {
        var count = crystalsFound.ToString();
        // Pads the count to two digits: 7 shows as 07/24 and 12 as 12/24.
        if(crystalsFound < 10) {
            count = "0" + count;
        }
        counter.text = count + "/" + MAX_CRYSTALS.ToString();
    }

    private IEnumerator CollectAni () {
        image.sprite = counter_hl;
        yield return new WaitForSeconds(0.1f);
        image.sprite = counter_n;
    }
}
