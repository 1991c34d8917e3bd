using System;
using System.Text;
using System.Text.RegularExpressions;

namespace QDC.Parsing
{
	internal class Parsing
	{
	    public static string GetAddr( string host)
		{
			// first try to get its address
			int colon = host.IndexOf(":");

			// has port, so extract it
			if(colon > 0)
				host = host.Substring(0,colon);
			//clearing the white spaces at front and end
			host = Regex.Replace(host,@"\s+","");
			return host;
		}

		public static int GetPort( string host)
		{
			// now let's see if the port is specified
			string temp = null;
			int port;
			int colon = host.LastIndexOf(":");
			if ( colon>0 && colon<host.Length-1 )
			{
				// has port, so extract it
				temp = host.Substring(colon+1);

				// remove whitespace
				temp = Regex.Match(temp,@"\d+").Value;

				if(!Int32.TryParse(temp, out port))
					port = -1;
			}
			else // no port was specified, so set to -1
				port = -1;

			return port;
		}

		public static bool IsWholeNumber(string num)
		{
			if(num.Length > 0)
			{
			Regex NotWholeNum = new Regex(@"[^0-9]");
			return !NotWholeNum.IsMatch(num);
			}
			else
			{
			return false;
			}
		}

		// the hub's $Lock answered as its $Key: each byte xor-ed with the one before (the first with the
		// last two and 5), its nibbles swapped, and the bytes the protocol reserves written as /%DCNnnn%/
		public static string LockToKey( string lck)
		{
			int len = lck.Length;
			StringBuilder key = new StringBuilder();
			for(int i = 0; i < len; i++)
			{
				int b = (i == 0) ? (lck[0] ^ lck[len - 1] ^ lck[len - 2] ^ 5) : (lck[i] ^ lck[i - 1]);
				b = ((b << 4) | (b >> 4)) & 0xFF;
				if(b == 0 || b == 5 || b == 36 || b == 96 || b == 124 || b == 126)
					key.Append("/%DCN" + b.ToString("000") + "%/");
				else
					key.Append((char)b);
			}
			return key.ToString();
		}

		public static string UnescapeXML( string s)
		{
				s = s.Replace("&lt;", "<");
				s = s.Replace("&gt;", ">");
				s = s.Replace("&apos;", "'");
				s = s.Replace("&quot;", "\"");
				s = s.Replace("&amp;", "&");
				return s;
		}
	}
}
