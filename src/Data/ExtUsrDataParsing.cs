/*
 * Fills an ExtUsrData from a $MyINFO line by splitting it on '$' and cutting the nick,
 * description, tag, connection, flag, e-mail and share size out of the pieces.
 */
using System;

namespace QDC.Data
{
	public partial class ExtUsrData
	{
		/*****
			Reads what ToString writes, as a hub sends it:
			$MyINFO $ALL <nick> <description><tag>$ $<connection><flag>$<e-mail>$<share size>$
		*****/
		public void ParseMyInfo(string info)
		{
			StripInfo(ref info);
			string[] fields = info.Split('$');
			int space = fields[0].IndexOf(' ');
			ulong share;

			// The first field splits at its first space: "bob hi<x>" gives nick "bob" and
			// description "hi<x>", and the tag step below turns that into "hi" and "<x>".
			Nick = (space < 0) ? fields[0] : fields[0].Substring(0, space);
			Description = (space < 0) ? "" : fields[0].Substring(space + 1);
			Tag = "";
			int tagStart = Description.LastIndexOf('<');
			if (tagStart >= 0 && Description.EndsWith(">"))
			{
				Tag = Description.Substring(tagStart);
				Description = Description.Substring(0, tagStart);
			}

			// fields[1] is skipped; in the format above it is the space between the two dollar
			// signs.
			Connection = (fields.Length > 2) ? fields[2] : "";
			if (Connection.Length > 0)
			{
				// The connection's last character is taken off as the flag.
				Flag = Connection[Connection.Length - 1];
				Connection = Connection.Substring(0, Connection.Length - 1);
			}
			Email = (fields.Length > 3) ? fields[3] : "";
			// A missing or unparsable share leaves share at 0, because TryParse sets its out value
			// to zero on failure.
			UInt64.TryParse((fields.Length > 4) ? fields[4] : "", out share);
			ShareSize = new FileSize(share);
		}
	}
}
