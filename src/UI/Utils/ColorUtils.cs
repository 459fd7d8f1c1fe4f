/*
 * Converts between Unity colors and hex strings.
 */
using UnityEngine;
using System;
using System.Globalization;

public class ColorUtils {
    public static String ColorToHex(Color32 color)
    {
        // Drops alpha; e.g. (255, 128, 0) gives FF8000.
        return color.r.ToString("X2") + color.g.ToString("X2") + color.b.ToString("X2");
    }
    
    public static Color HexToColor(string hex = "ffffff", float alpha = 1.0f)
    {
        // A null string or one under six characters logs an error and falls back to white.
        if (hex == null || hex.Length <= 5) {
            Debug.Log("<color=red>HexToColor error</color> "+hex);
            hex = "ffffff";
        }
        
        byte r = byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber);
        // Alpha 0.5 becomes 128, and eight-character input replaces it with its last two digits.
        byte a = byte.Parse(Mathf.RoundToInt(alpha*255).ToString());

        if (hex.Length > 6) {
            a = byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber);
        }

        return new Color32(r, g, b, a);
    }
}
