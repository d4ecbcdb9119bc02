using System;
using System.Text;

namespace EasyPrinterS3Demo
{
    /// <summary>
    /// Conversions between hex text and bytes
    /// </summary>
    public static class Commons
    {
        /// <summary>
        /// "1B2561" gives the bytes 0x1B 0x25 0x61; blanks between the bytes are allowed
        /// </summary>
        public static byte[] HexStringToByte(string hex)
        {
            hex = hex.Replace(" ", "");
            byte[] data = new byte[hex.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
            }
            return data;
        }

        public static byte[] StringToByteArray(string hex)
        {
            return HexStringToByte(hex);
        }

        /// <summary>
        /// the bytes as hex text, two digits each
        /// </summary>
        public static string ByteArrayToString(byte[] data)
        {
            StringBuilder hex = new StringBuilder(data.Length * 2);
            foreach (byte b in data)
            {
                hex.Append(b.ToString("X2"));
            }
            return hex.ToString();
        }
    }
}
