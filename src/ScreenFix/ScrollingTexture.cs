/*
 * Scrolls the material's main texture offset over time.
 */
using UnityEngine;

public class ScrollingTexture : MonoBehaviour {

    public float scrollX = 0.1f;
    public float scrollY;

    // Use this for initialization
    void Start () {
     
    }

    void FixedUpdate () {
         // The offset comes from total game time rather than summed steps; e.g. scrollX 0.1 at 5 s
         // gives 0.5.
         float offsetX = Time.time * scrollX; 
         float offsetY = Time.time * scrollY;
         GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offsetX, offsetY); 
    }
}
