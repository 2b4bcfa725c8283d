using System;
using System.Text;

namespace BelvoRia
{
	/// <summary>
	/// 短信 PDU 编码：把短信中心号码、目的号码和短信内容编成 GSM 03.40 的 SMS-SUBMIT PDU
	/// （UCS2 编码，可发中文），供 PDU 模式下的 AT+CMGS 发送（SmsCommandSet.SendContext）。
	/// </summary>
	public class SmsPdu
	{
		/// <summary>
		/// Octets of the TPDU (the PDU without its SMSC part), the n of AT+CMGS=n; set by
		/// EncodePdu.
		/// </summary>
		public int nLength = 0;

		/// <summary>
		/// User data holds at most 140 octets, that is 70 UCS2 characters.
		/// </summary>
		private const int MaxUcs2Chars = 70;

		public SmsPdu()
		{
		}

		/// <summary>
		/// 编码一条短信，返回整条 PDU 的十六进制串，并设置 nLength。
		/// Numbers may come with "+", "00", the country code, or none of them (a local number
		/// then gets the country code); an empty centre number lets the modem use the SIM's.
		/// Text longer than 70 characters is cut to 70, the most one SMS carries in UCS2.
		/// </summary>
		public string EncodePdu(string centreNo, string mobile, string text, string countryCode)
		{
			//短信中心：长度、类型 91（国际号码）、号码
			string smsc = InternationalDigits(centreNo, countryCode);
			string smscPart = "00";
			if (smsc.Length > 0)
				smscPart = (1 + (smsc.Length + 1) / 2).ToString("X2") + "91" + SemiOctets(smsc);

			StringBuilder tpdu = new StringBuilder();
			tpdu.Append("11");	//SMS-SUBMIT，带相对有效期
			tpdu.Append("00");	//TP-MR，由模块填写
			string da = InternationalDigits(mobile, countryCode);
			tpdu.Append(da.Length.ToString("X2"));	//目的号码位数
			tpdu.Append("91");
			tpdu.Append(SemiOctets(da));
			tpdu.Append("00");	//TP-PID
			tpdu.Append("08");	//TP-DCS：UCS2
			tpdu.Append("AA");	//TP-VP：4 天
			string ud = Ucs2Hex(text);
			tpdu.Append((ud.Length / 2).ToString("X2"));	//TP-UDL：字节数
			tpdu.Append(ud);

			nLength = tpdu.Length / 2;
			return smscPart + tpdu.ToString();
		}

		/// <summary>
		/// The digits of a number in international form, e.g. "13912345678" with "86" gives
		/// "8613912345678"; "+8613912345678", "008613912345678" and "8613912345678" give the same.
		/// </summary>
		private static string InternationalDigits(string number, string countryCode)
		{
			string s = (number == null) ? "" : number.Trim();
			StringBuilder sb = new StringBuilder();
			foreach (char c in s)
				if (c >= '0' && c <= '9') sb.Append(c);
			string digits = sb.ToString();
			string cc = (countryCode == null) ? "" : countryCode.Trim().TrimStart('+');

			if (s.StartsWith("+") || digits.Length == 0) return digits;
			if (digits.StartsWith("00")) return digits.Substring(2);
			if (cc.Length == 0 || digits.StartsWith(cc)) return digits;
			//本地号码：去掉长途前缀 0，加国家代码
			if (digits.StartsWith("0")) digits = digits.Substring(1);
			return cc + digits;
		}

		/// <summary>
		/// Swapped semi-octets, padded with F: "8613912345678" gives "683119325476F8".
		/// </summary>
		private static string SemiOctets(string digits)
		{
			if (digits.Length % 2 == 1) digits += "F";
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < digits.Length; i += 2)
			{
				sb.Append(digits[i + 1]);
				sb.Append(digits[i]);
			}
			return sb.ToString();
		}

		/// <summary>
		/// The text as UCS2 (UTF-16 big endian) hex, cut to 70 characters.
		/// </summary>
		private static string Ucs2Hex(string text)
		{
			if (text == null) text = "";
			if (text.Length > MaxUcs2Chars)
			{
				int n = MaxUcs2Chars;
				//不拆开代理对
				if (char.IsHighSurrogate(text[n - 1])) n--;
				text = text.Substring(0, n);
			}
			byte[] bytes = Encoding.BigEndianUnicode.GetBytes(text);
			StringBuilder sb = new StringBuilder(bytes.Length * 2);
			foreach (byte b in bytes)
				sb.Append(b.ToString("X2"));
			return sb.ToString();
		}
	}
}
