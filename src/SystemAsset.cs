/*
 * Describes a star system whose hex color string the Color property converts anew on each read.
 */
using System;
using UnityEngine;

[Serializable]
public class SystemAsset : Asset
{
    public string name;
    public string description;
    public int rarity = 1;
    public string colorHex = "#000000";

    public Color Color { get { return HexToColor(colorHex); } }

    /// <summary>
    /// Null, empty, non-six-digit or non-hex input yields black, and alpha is always 1.
    /// </summary>
    private Color HexToColor(string hex)
    {
        if (string.IsNullOrEmpty(hex)) return Color.black;
        Color color = Color.black;
        hex = hex.TrimStart('#');

        // If hex length is correct, parse it
        if (hex.Length == 6 && uint.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out uint color32))
        {
            // Each byte scales to 0 through 1: "#FF8000" gives r 1, g 128/255 ≈ 0.502 and b 0.
            float r = ((color32 >> 16) & 0xFF) / 255f;
            float g = ((color32 >> 8) & 0xFF) / 255f;
            float b = (color32 & 0xFF) / 255f;
            color = new Color(r, g, b, 1f);
        }

        return color;
    }

    public SystemAsset(string id): base(id)
    {
    }
}
