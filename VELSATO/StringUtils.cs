/*
 * Static helpers that turn byte buffers into log text (printable characters, named control
 * characters or hex), parse and print hex digit strings, map between six-digit hex strings and
 * Color values, and pick fields out of delimited strings. ConvertStringToColor builds on
 * ConvertAsciiHexString2ByteArray, and ConvertColorToString builds on ConvertDataToHexStringWo0x,
 * so the two color formats round-trip for RGB up to letter case.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Drawing;

namespace VELSATO
{
	internal static class StringUtils
	{
		/// <summary>
		/// Bytes of 32 and above are appended as the char with the same code, so 0xE4 becomes 'ä'.
		/// Bytes below 32 are dropped, or written as their names when cControlCharsReadable is set,
		/// e.g. {0x41, 0x0D} gives "A" or "A&lt;cr&gt;". Len must not exceed the array length.
		/// </summary>
		public static string ConvertDataToString(byte[] decode, int Len, bool cControlCharsReadable = false)
		{
			StringBuilder sbOutLog = new StringBuilder();

			for (int i = 0; i < Len; i++)
			{
				if (decode[i] >= 32)    // alles was kleiner 32 ist: Steuerzeichen -> nicht auf die Konsole ausgeben!!
				{
					sbOutLog.Append((char)decode[i]);
				}
				else
				{
					if (cControlCharsReadable)
					{
						switch (decode[i])
						{
							case 0: sbOutLog.Append("<nul>"); break;
							case 1: sbOutLog.Append("<soh>"); break;
							case 2: sbOutLog.Append("<stx>"); break;
							case 3: sbOutLog.Append("<etx>"); break;
							case 4: sbOutLog.Append("<eot>"); break;
							case 5: sbOutLog.Append("<enq>"); break;
							case 6: sbOutLog.Append("<ack>"); break;
							case 7: sbOutLog.Append("<bel>"); break;
							case 8: sbOutLog.Append("<bs>"); break;
							case 9: sbOutLog.Append("<tab>"); break;		//tab
							case 10: sbOutLog.Append("<lf>"); break;
							case 11: sbOutLog.Append("<vt>"); break;
							case 12: sbOutLog.Append("<ff>"); break;
							case 13: sbOutLog.Append("<cr>"); break;
							case 14: sbOutLog.Append("<so>"); break;
							case 15: sbOutLog.Append("<si>"); break;
							case 16: sbOutLog.Append("<dle>"); break;
							case 17: sbOutLog.Append("<dc1>"); break;
							case 18: sbOutLog.Append("<dc2>"); break;
							case 19: sbOutLog.Append("<dc3>"); break;
							case 20: sbOutLog.Append("<dc4>"); break;
							case 21: sbOutLog.Append("<nak>"); break;
							case 22: sbOutLog.Append("<syn>"); break;
							case 23: sbOutLog.Append("<etb>"); break;
							case 24: sbOutLog.Append("<can>"); break;
							case 25: sbOutLog.Append("<em>"); break;
							case 26: sbOutLog.Append("<sub>"); break;
							case 27: sbOutLog.Append("<esc>"); break;
							case 28: sbOutLog.Append("<fs>"); break;
							case 29: sbOutLog.Append("<gs>"); break;
							case 30: sbOutLog.Append("<rs>"); break;
							case 31: sbOutLog.Append("<us>"); break;
						}
					}
				}
			}
			return sbOutLog.ToString();
		}

		/// <summary>
		/// Single-byte form without names: a control byte yields an empty string.
		/// </summary>
		public static string ConvertDataToString(byte decode)
		{
			string sOutLog = "";

			if (decode >= 32)    // alles was kleiner 32 ist: Steuerzeichen -> nicht auf die Konsole ausgeben!!
			{
				sOutLog += (char)decode;
			}

			return sOutLog;
		}

		/// <summary>
		/// Lowercase, two digits per byte, separated by single spaces with none after the last:
		/// {0x41, 0x0D} gives "0x41 0x0d", and Len 0 gives an empty string.
		/// </summary>
		public static string ConvertDataToHexString(byte[] decode, int Len)
		{
			StringBuilder sbOutLog = new StringBuilder();

			for (int i = 0; i < Len; i++)
			{
				sbOutLog.Append("0x" + decode[i].ToString("x2"));
				if (i < (Len - 1))
				{
					sbOutLog.Append(" ");
				}
			}
			return sbOutLog.ToString();
		}

		/// <summary>
		/// Digits only, with no prefix or separator: {255, 16, 0} gives "ff1000".
		/// </summary>
		public static string ConvertDataToHexStringWo0x(byte[] decode, int Len)
		{
			string sOutLog = "";

			for (int i = 0; i < Len; i++)
			{
				sOutLog += decode[i].ToString("x2");
			}
			return sOutLog;
		}

		public static string ConvertDataToHexString(byte decode)
		{
			string sOutLog = "";
			sOutLog += "0x" + decode.ToString("x2");
			return sOutLog;
		}

		/// <summary>
		/// Writes one byte per char, each being the char cast to byte, so bCmdData must hold at
		/// least str.Length bytes. Returns the count written.
		/// </summary>
		public static int StringToByteArray(string str, ref byte[] bCmdData)
		{
			for (int i = 0; i < str.Length; i++)
			{
				bCmdData[i] = (byte)str[i];
			}

			return str.Length;
		}

		/// <summary>
		/// Reads two hex digits per output byte, with i &gt;&gt; 1 as the target index: "1A2b"
		/// gives {0x1A, 0x2B} and returns 0. An odd length, a non-hex pair or a too-small array
		/// throws inside the loop and returns -1, with the bytes before that point already written.
		/// </summary>
		public static int ConvertAsciiHexString2ByteArray(ref byte[] bData, string DataString)
		{
			try
			{
				for (int i = 0; i < DataString.Length; i = i + 2)
				{
					bData[i >> 1] = Convert.ToByte(DataString.Substring(i, 2), 16);
				}
			}
			catch
			{
				return -1;
			}

			return 0;
		}

		/// <summary>
		/// ASCIIEncoding decodes the whole array; bytes above 127 come out as '?'.
		/// </summary>
		public static string ByteArrayToString(byte[] arr)
		{
			System.Text.ASCIIEncoding enc = new System.Text.ASCIIEncoding();
			string strRetval;

			strRetval = enc.GetString(arr);
			enc = null;
			return strRetval;
		}

		/// <summary>
		/// Only exactly six characters are parsed; any other length gives Black. "FF8000" gives R
		/// 255, G 128, B 0.
		/// </summary>
		public static Color ConvertStringToColor(string sColor)
		{
			if (sColor.Length != 6)
			{
				return Color.Black;
			}
			byte[] bColor = new byte[3];
			// On bad digits the bytes parsed before the failure are kept and the rest stay 0, so
			// "FFzz00" gives R 255, G 0, B 0.
			StringUtils.ConvertAsciiHexString2ByteArray(ref bColor, sColor);
			return Color.FromArgb(bColor[0], bColor[1], bColor[2]);
		}

		/// <summary>
		/// Alpha is dropped and the digits are lowercase, so Color.FromArgb(255, 128, 0) gives
		/// "ff8000".
		/// </summary>
		public static string ConvertColorToString(Color cColor)
		{
			string sColor;
			byte[] bColor = new byte[3];
			bColor[0] = cColor.R;
			bColor[1] = cColor.G;
			bColor[2] = cColor.B;
			sColor = StringUtils.ConvertDataToHexStringWo0x(bColor, 3);
			return sColor;
		}

		/// <summary>
		/// Ersetzt bei Strings alle Kommas innerhalb von Anführungszeichen (Escape-Zeichen-Kodierung).
		/// Aus "Hallo, wie geht's?" wird "Hallo<ESC> wie geht's?".
		/// </summary>
		/// <param name="strDaten"></param>
		/// <returns></returns>
		public static string ReplaceKommaInHyphenString(string strDaten)
		{
			bool bKommaFound;
			int iStartKomma = -1;
			int iEndKomma;
			string strRetValue = strDaten;

			// Komma tauschen
			do
			{
				bKommaFound = false;
				// Each pass takes the next pair of double quotes, searching from just after the
				// previous closing quote, and swaps the commas between them for char 27. The loop
				// ends when no full pair is left. For a,"b,c",d only the comma inside the quotes
				// is swapped.
				iStartKomma = strRetValue.IndexOf('\"', iStartKomma + 1);
				iEndKomma = strRetValue.IndexOf('\"', iStartKomma + 1);
				if ((iStartKomma >= 0) && (iEndKomma >= 0))
				{
					bKommaFound = true;
					string strTmp = strRetValue.Substring(iStartKomma, iEndKomma - iStartKomma);
					strTmp = strTmp.Replace(',', (char)27);
					// The quoted span runs from the opening quote up to but not including the
					// closing one. Every copy of that span anywhere in the string is replaced, not
					// only this one.
					strRetValue = strRetValue.Replace(strRetValue.Substring(iStartKomma, iEndKomma - iStartKomma), strTmp);
				}
				iStartKomma = iEndKomma;
			} while (bKommaFound);

			return strRetValue;
		}

		/// <summary>
		/// Nutzt das übergebene Trennzeichen um einen NameValuePair-String in seine Teile zu zerlegen und
		/// liefert das Name-Element (links) zurück.
		/// </summary>
		/// <param name="NameValuePair"></param>
		/// <param name="Delimiter"></param>
		/// <returns></returns>
		public static string GetNameFromNameValuePair(string NameValuePair, string[] Delimiter)
		{
			string sRetVal = string.Empty;

			if (NameValuePair != "")
			{
				try
				{
					// Empty entries are removed before indexing, so with delimiter "=" both
					// "name=value" and "=name" give "name". A null input passes the empty-string
					// test and throws in Split; like an input with no entries, it gives an empty
					// string.
					sRetVal = NameValuePair.Split(Delimiter, StringSplitOptions.RemoveEmptyEntries)[0];
				}
				catch
				{
					sRetVal = string.Empty;
				}
			}

			return sRetVal;
		}

		/// <summary>
		/// Nutzt das übergebene Trennzeichen um einen NameValuePair-String in seine Teile zu zerlegen und
		/// liefert das Value-Element (rechts) zurück.
		/// </summary>
		/// <param name="NameValuePair"></param>
		/// <param name="Delimiter"></param>
		/// <returns></returns>
		public static string GetValueFromNameValuePair(string NameValuePair, string[] Delimiter)
		{
			string sRetVal = string.Empty;

			if (NameValuePair != "")
			{
				try
				{
					// Second non-empty part: "a==b" with delimiter "=" gives "b", and a string
					// without a second part gives an empty string.
					sRetVal = NameValuePair.Split(Delimiter, StringSplitOptions.RemoveEmptyEntries)[1];
				}
				catch
				{
					sRetVal = string.Empty;
				}
			}

			return sRetVal;
		}

		/// <summary>
		/// Wie GetValueFromNameValuePair, aber es wird noch der dritte Wert (ElseValue) unterstützt.
		/// </summary>
		/// <param name="NameValuePair"></param>
		/// <param name="Delimiter"></param>
		/// <returns></returns>
		public static string GetElseValueFromNameValuePair(string NameValuePair, string[] Delimiter)
		{
			string sRetVal = string.Empty;

			if (NameValuePair != "")
			{
				try
				{
					// Third non-empty part if there is one: "x=1=2" gives "2", and fewer than
					// three parts give an empty string.
					string[] sTeile = NameValuePair.Split(Delimiter, StringSplitOptions.RemoveEmptyEntries);
					if (sTeile.Length >= 3)
					{
						sRetVal = sTeile[2];
					}
					else
					{
						sRetVal = string.Empty;
					}
				}
				catch
				{
					sRetVal = string.Empty;
				}
			}
			return sRetVal;
		}
	}
}
