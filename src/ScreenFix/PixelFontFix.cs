/*
 * At start, switches each listed font's texture to point filtering so that pixel glyphs stay
 * sharp.
 */
using UnityEngine;
using UnityEngine.UI;
public class PixelFontFix : MonoBehaviour {
    public Font[] fonts;
    void Start () {
        foreach(Font font in fonts) {
            font.material.mainTexture.filterMode = FilterMode.Point; 
        }
    }
}
