/*
 * Pops a chest open once: five lid and body parts are each thrown on their own arc until they fall
 * away and are destroyed, while four beam sprites are shown and their textures scroll downward
 * without end. Activate starts every coroutine, and any later call does nothing because of the
 * activated flag.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System.Collections;

using UnityEngine;


public class Chest : MonoBehaviour
{
    public GameObject lidGO;
    public GameObject topGO;
    public GameObject lockGO;
    public GameObject topFrontGO;
    public GameObject frontGO;

    public GameObject beamPixel1;
    public GameObject beamPixel2;
    public GameObject beamSoft1;
    public GameObject beamSoft2;

    bool activated = false;


    public void Activate()
    {
        if (!activated)
        {
            activated = true;
            StartCoroutine(FlyObject(lidGO, new Vector2(0.020f, 0.1f)));
            StartCoroutine(FlyObject(topGO, new Vector2(0.030f, 0.13f)));
            StartCoroutine(FlyObject(frontGO, new Vector2(-0.010f, 0.08f)));
            StartCoroutine(FlyObject(lockGO, new Vector2(-0.030f, 0.12f)));
            StartCoroutine(FlyObject(topFrontGO, new Vector2(-0.040f, 0.15f)));

            StartCoroutine(BeamScroll(beamPixel1, new Vector2(0, -0.005f)));
            StartCoroutine(BeamScroll(beamPixel2, new Vector2(0, -0.005f)));

            StartCoroutine(BeamScroll(beamSoft1, new Vector2(0, -0.05f)));
            StartCoroutine(BeamScroll(beamSoft2, new Vector2(0, -0.05f)));
        }
    }

    /// <summary>
    /// Every 0.02 seconds a gravity of -0.01 is added to the velocity, then the velocity is added
    /// to the local position. For the lid, which starts at (0.02, 0.1), the first step moves it by
    /// (0.02, 0.09). Once local y is at or below -2, the object is destroyed.
    /// </summary>
    IEnumerator FlyObject(GameObject go, Vector2 vel)
    {
        Vector2 acc = new Vector2(0, -0.010f);
        Vector2 pos = go.transform.localPosition;


        while (pos.y>-2)
        {
            vel += acc;
            pos += vel;

            go.transform.localPosition = pos;

            yield return new WaitForSeconds(0.020f);
        }
        Destroy(go);
    }

    IEnumerator BeamScroll(GameObject go, Vector2 scroll)
    {
        go.GetComponent<SpriteRenderer>().enabled = true;
        Vector2 offset = Vector2.zero;

        // Reading .material gives this renderer its own material instance, so the offset change
        // affects only this beam.
        Material mat = go.GetComponent<Renderer>().material;

        while (true)
        {
            offset += scroll;
            mat.SetTextureOffset("_MainTex", offset);

            yield return new WaitForSeconds(0.020f);
        }
    }
}
