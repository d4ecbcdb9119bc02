/*
 * Static helpers that convert between byte buffers, text, hex strings and colors. Each byte maps
 * to one character and back, and only ByteArrayToString applies an encoding (ASCII). Methods that
 * fill an array expect the caller to size it.
 */
using System.Drawing;
using System.Text;

namespace VELSATO
{
    internal static class StringUtils
    {

        /// <summary>
        /// Reads the first Len bytes, so Len must not exceed the array length. Bytes from 0x20
        /// upward become the char with the same code. Lower bytes are dropped, or replaced by their
        /// ASCII name when cControlCharsReadable is true. Example: {0x41, 0x0D} gives "A" or
        /// "A&lt;cr&gt;".
        /// </summary>
        public static string ConvertDataToString(byte[] decode, int Len, bool cControlCharsReadable = false)
        {
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < Len; i++)
            {
                if (decode[i] >= 0x20)
                {
                    result.Append((char)decode[i]);
                }
                else if (cControlCharsReadable)
                {
                    switch (decode[i])
                    {
                        case 0x00:                             result.Append("<nul>");    break;
                        case 0x01:                             result.Append("<soh>");    break;
                        case 0x02:                             result.Append("<stx>");    break;
                        case 0x03:                             result.Append("<etx>");    break;
                        case 0x04:                             result.Append("<eot>");    break;
                        case 0x05:                             result.Append("<enq>");    break;
                        case 0x06:                             result.Append("<ack>");    break;
                        case 0x07:                             result.Append("<bel>");    break;
                        case 0x08:                             result.Append("<bs>");    break;
                        case 0x09:                             result.Append("<tab>");    break;
                        case 0x0A:                             result.Append("<lf>");    break;
                        case 0x0B:                             result.Append("<vt>");    break;
                        case 0x0C:                             result.Append("<ff>");    break;
                        case 0x0D:                             result.Append("<cr>");    break;
                        case 0x0E:                             result.Append("<so>");    break;
                        case 0x0F:                             result.Append("<si>");    break;
                        case 0x10:                             result.Append("<dle>");    break;
                        case 0x11:                             result.Append("<dc1>");    break;
                        case 0x12:                             result.Append("<dc2>");    break;
                        case 0x13:                             result.Append("<dc3>");    break;
                        case 0x14:                             result.Append("<dc4>");    break;
                        case 0x15:                             result.Append("<nak>");    break;
                        case 0x16:                             result.Append("<syn>");    break;
                        case 0x17:                             result.Append("<etb>");    break;
                        case 0x18:                             result.Append("<can>");    break;
                        case 0x19:                             result.Append("<em>");    break;
                        case 0x1A:                             result.Append("<sub>");    break;
                        case 0x1B:                             result.Append("<esc>");    break;
                        case 0x1C:                             result.Append("<fs>");    break;
                        case 0x1D:                             result.Append("<gs>");    break;
                        case 0x1E:                             result.Append("<rs>");    break;
                        case 0x1F:                             result.Append("<us>");    break;
                    }
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// A control byte below 0x20 gives an empty string.
        /// </summary>
        public static string ConvertDataToString(byte decode)
        {
            string result = string.Empty;
            if (decode >= 0x20)
            {
                result = result + (char)decode;
            }
            return result;
        }

        /// <summary>
        /// Lowercase, separated by spaces, with no trailing space. Example: {0x0A, 0xFF} gives
        /// "0x0a 0xff".
        /// </summary>
        public static string ConvertDataToHexString(byte[] decode, int Len)
        {
            StringBuilder result = new StringBuilder();
            for (int i=0; i<Len; i++)
            {
                result.Append("0x" + decode[i].ToString("x2"));
                if (i < Len - 1)
                {
                    result.Append(" ");
                }
            }
            return result.ToString();
        }

        /// <summary>
        /// Same digits with no prefix or separator: {0x0A, 0xFF} gives "0aff".
        /// </summary>
        public static string ConvertDataToHexStringWo0x(byte[] decode, int Len)
        {
            string result = string.Empty;
            for (int i = 0; i < Len; i++)
            {
                result = result + decode[i].ToString("x2");
            }
            return result;
        }

        public static string ConvertDataToHexString(byte decode)
        {
            string result = string.Empty;
            result = result + "0x" + decode.ToString("x2");
            return result;
        }

        /// <summary>
        /// Converts a string into a byte array.
        /// Returns the length of the string
        /// </summary>
        public static int StringToByteArray(string str, ref byte[] bCmdData)
        {
            // Each char is cut to its low byte; the array is not resized, so it must hold at least
            // str.Length bytes.
            for (int i = 0; i < str.Length; i++)
            {
                bCmdData[i] = (byte)str[i];
            }
            return str.Length;
        }

        /// <summary>
        /// Use this since all valid characters for this hex string are ASCII-Characters.
        /// This way, the UNICODE bytes (0x00) are ignored
        /// </summary>
        public static int ConvertAsciiHexString2ByteArray(ref byte[] bData, string DataString)
        {
            // Each pair of hex digits becomes one byte, so "1A2b" gives {0x1A, 0x2B}. An odd
            // length, a non-hex pair or a too-small array ends in -1, and the bytes before the
            // failure stay written.
            try
            {
                for (int i = 0; i < DataString.Length; i += 2)
                {
                    bData[i / 2] = System.Convert.ToByte(DataString.Substring(i, 2), 16);
                }
            }
            catch
            {
                return -1;
            }
            return 0;
        }

        public static string ByteArrayToString(byte[] arr)
        {
            // With ASCIIEncoding, bytes above 0x7F decode to '?'.
            ASCIIEncoding enc = new ASCIIEncoding();
            string converted = enc.GetString(arr);
            enc = null;
            return converted;
        }

        /// <summary>
        /// Expects six hex digits for red, green and blue, the format ConvertColorToString writes;
        /// any other length gives black. A bad pair stops the conversion and leaves that byte and
        /// the later ones at 0, so "FFzz00" gives (255, 0, 0).
        /// </summary>
        public static Color ConvertStringToColor(string sColor)
        {
            if (sColor.Length != 6)
            {
                return Color.Black;
            }
            else
            { 
                byte[] arColor = new byte[3];
                ConvertAsciiHexString2ByteArray(ref arColor, sColor);
                return Color.FromArgb(arColor[0], arColor[1], arColor[2]);
            }
        }

        /// <summary>
        /// Alpha is dropped and the digits are lowercase: (255, 128, 0) gives "ff8000".
        /// </summary>
        public static string ConvertColorToString(Color cColor)
        {
            byte[] arColor = new byte[3];
            arColor[0] = cColor.R;
            arColor[1] = cColor.G;
            arColor[2] = cColor.B;
            string sColor = ConvertDataToHexStringWo0x(arColor, 3);
            return sColor;
        }
    }
}
