// The input line "event NAME field ...", in place of the game's server: sends the server's event NAME
// (an EventCode name, as the client's OnEvent dispatches it) through the server stand-in, its payload
// written from the fields in order, as the client's handler reads it. The stand-in runs no match: the
// user plays the server's part.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using ExitGames.Client.Photon;
using TABGPhoton.Common;

namespace Host
{
    public static class EventLine
    {
        /// <summary>The key the client's handlers read the payload under, unless a field "key:N" names another.</summary>
        private const byte PayloadKey = 17;

        /// <summary>Sends the line's event; an unknown event name or field is reported and sends nothing.</summary>
        public static void Send(string line, TextWriter output)
        {
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string name = words.Length > 1 ? Enum.GetNames(typeof(EventCode)).FirstOrDefault(n => string.Equals(n, words[1], StringComparison.OrdinalIgnoreCase)) : null;
            if (name == null)
            {
                output.WriteLine($"unknown event: {line}");
                return;
            }
            byte key = PayloadKey;
            var parameters = new Dictionary<byte, object>();
            var payload = new MemoryStream();
            using (var writer = new BinaryWriter(payload))
            {
                foreach (string field in words.Skip(2))
                {
                    if (Write(field, writer, ref key, parameters)) continue;
                    output.WriteLine($"unknown field {field}: {line}");
                    return;
                }
            }
            parameters[key] = payload.ToArray();
            LocalGameServer.SendEvent((byte)Enum.Parse<EventCode>(name), parameters);
        }

        /// <summary>Writes one field: b:N byte, s16:N short, u16:N ushort, i:N int, f:N float, true/false,
        /// s:TEXT string ("_" for a space), v:X,Y,Z three floats; key:N moves the payload to key N;
        /// p:N=TEXT adds a string parameter under key N (p:N=b:V a byte one).</summary>
        private static bool Write(string field, BinaryWriter writer, ref byte key, Dictionary<byte, object> parameters)
        {
            if (field == "true" || field == "false")
            {
                writer.Write(field == "true");
                return true;
            }
            int colon = field.IndexOf(':');
            if (colon < 0) return false;
            string value = field.Substring(colon + 1);
            switch (field.Substring(0, colon))
            {
                case "b":
                    if (!byte.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out byte b)) return false;
                    writer.Write(b);
                    return true;
                case "s16":
                    if (!short.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out short s)) return false;
                    writer.Write(s);
                    return true;
                case "u16":
                    if (!ushort.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out ushort u)) return false;
                    writer.Write(u);
                    return true;
                case "i":
                    if (!int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) return false;
                    writer.Write(i);
                    return true;
                case "f":
                    if (!TryFloat(value, out float f)) return false;
                    writer.Write(f);
                    return true;
                case "s":
                    writer.Write(value.Replace('_', ' '));
                    return true;
                case "v":
                    string[] xyz = value.Split(',');
                    if (xyz.Length != 3 || !xyz.All(c => TryFloat(c, out _))) return false;
                    foreach (string c in xyz) writer.Write(float.Parse(c, CultureInfo.InvariantCulture));
                    return true;
                case "key":
                    return byte.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out key);
                case "p":
                    int equals = value.IndexOf('=');
                    if (equals < 0 || !byte.TryParse(value.Substring(0, equals), NumberStyles.Integer, CultureInfo.InvariantCulture, out byte parameter)) return false;
                    string text = value.Substring(equals + 1);
                    if (text.StartsWith("b:") && byte.TryParse(text.Substring(2), NumberStyles.Integer, CultureInfo.InvariantCulture, out byte bit)) parameters[parameter] = bit;
                    else parameters[parameter] = text.Replace('_', ' ');
                    return true;
                default:
                    return false;
            }
        }

        private static bool TryFloat(string text, out float value) => float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
    }
}
