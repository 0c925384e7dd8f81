// Stand-in for the engine's UnityEngine.ColorUtility: colours to and from HTML colour strings.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public static class ColorUtility
    {
        private static readonly Dictionary<string, string> s_Named = new Dictionary<string, string>
        {
            { "red", "FF0000" }, { "cyan", "00FFFF" }, { "blue", "0000FF" }, { "darkblue", "0000A0" },
            { "lightblue", "ADD8E6" }, { "purple", "800080" }, { "yellow", "FFFF00" }, { "lime", "00FF00" },
            { "fuchsia", "FF00FF" }, { "white", "FFFFFF" }, { "silver", "C0C0C0" }, { "grey", "808080" },
            { "black", "000000" }, { "orange", "FFA500" }, { "brown", "A52A2A" }, { "maroon", "800000" },
            { "green", "008000" }, { "olive", "808000" }, { "navy", "000080" }, { "teal", "008080" },
            { "aqua", "00FFFF" }, { "magenta", "FF00FF" },
        };

        /// <summary>"RRGGBB" (no '#').</summary>
        public static string ToHtmlStringRGB(Color color) => Hex(color.r) + Hex(color.g) + Hex(color.b);

        private static string Hex(float v) => Mathf.RoundToInt(Mathf.Clamp01(v) * 255f).ToString("X2");

        /// <summary>Reads "#RGB", "#RGBA", "#RRGGBB", "#RRGGBBAA" or one of the named colours
        /// (case does not matter); a string without '#' is taken as a name.</summary>
        public static bool TryParseHtmlString(string htmlString, out Color color)
        {
            color = default(Color);
            if (string.IsNullOrEmpty(htmlString)) return false;
            string hex;
            if (htmlString[0] == '#') hex = htmlString.Substring(1);
            else if (!s_Named.TryGetValue(htmlString.ToLowerInvariant(), out hex)) return false;
            if (hex.Length == 3 || hex.Length == 4)
            {
                var doubled = new System.Text.StringBuilder();
                foreach (char c in hex) doubled.Append(c).Append(c);
                hex = doubled.ToString();
            }
            if (hex.Length == 6) hex += "FF";
            if (hex.Length != 8 || !uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v)) return false;
            color = new Color((v >> 24) / 255f, ((v >> 16) & 0xFF) / 255f, ((v >> 8) & 0xFF) / 255f, (v & 0xFF) / 255f);
            return true;
        }
    }
}
