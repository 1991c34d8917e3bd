/*
 * Holds an unsigned byte count and shows it as plain digits, as a value scaled by powers of 1024
 * with a unit suffix, or as comma-grouped digits. Parse turns a number and unit back into bytes,
 * and the implicit conversion lets a FileSize be used wherever a ulong is expected.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

namespace QDC.Data
{
	public class FileSize
	{
		private ulong bytes;
		public ulong Bytes
		{
			get { return bytes; }
			set { bytes = value; }
		}
		public FileSize()
		{
		}
		public FileSize( ulong bytes )
		{
			this.bytes = bytes;
		}

		/// <summary>
		/// Plain digits with no unit; ExtUsrData.ToString puts this into the share-size field of
		/// its $MyINFO line.
		/// </summary>
		public override String ToString()
		{
			return bytes.ToString();
		}

		public string Formatted //this includes the MB,GB of the bytes
		{
			get 
			{
				String output = null;
				int notches = 0;
				double current = bytes;
				// Divides by 1024 until the value is below 1024, counting the steps; 1536 bytes
				// becomes 1.5 after one step and is shown as "1.50 KB".
				while( current >= 1024.0 ) 
				{
					current = current / 1024.0;
					notches++;
				}
				
				switch( notches ) 
				{
					case 0:
						output = "B";
						break;
					case 1:
						output = "KB";
						break;
					case 2:
						output = "MB";
						break;
					case 3:
						output = "GB";
						break;
					case 4:
						output = "TB";
						break;
					case 5:
						output = "PB";
						break;
					case 6:
						output = "EB";
						break;
				}

				return String.Format("{0:0.00} {1}", current, output);
			}
		}

		public string ExactSize
		{
			get
				{return CommaSplice(bytes) + "B"; }
		}
		

		public static string UnitSize(string exactsize)//used the convert a string of just numbers to Formatted string
			//with the KB,MB,GB... appended to the string of number
		{
			String output = null;
			int notches = 0;
			double current = Convert.ToDouble(exactsize);
			while( current >= 1024.0 ) 
			{
				current = current / 1024.0;
				notches++;
			}
				
			switch( notches ) 
			{
				case 0:
					output = "B";
					break;
				case 1:
					output = "KB";
					break;
				case 2:
					output = "MB";
					break;
				case 3:
					output = "GB";
					break;
				case 4:
					output = "TB";
					break;
				case 5:
					output = "PB";
					break;
				case 6:
					output = "EB";
					break;
			}

			return String.Format("{0:0.00} {1}", current, output);
		}

		public static string CommaSplice(ulong bytes)
		{
			int numCount;
			string num = bytes.ToString();
			// For 1234567, seven digits give two commas and a leading group of one digit,
			// producing "1,234,567"; a single digit gets no comma.
			int commaNum = ((num.Length-1)/3);
			int precommas = ((num.Length-1)%3)+1; 
			StringBuilder output = new StringBuilder(num.Length + commaNum);
			output.Append(num.Substring(0,precommas));
			for (numCount=0;numCount < commaNum;numCount++)
			{
				output.Append(',');
				output.Append(num.Substring(precommas+(numCount*3),3));
			}
			return output.ToString();
		}

		public static FileSize Parse( string s ) 
		{
			// Commas are removed first so ExactSize text such as "1,234B" parses; an unknown unit
			// leaves notches at 0, so the number counts as bytes.
			s = Regex.Replace(s,@"[,]","");
			
			string num = Regex.Match(s, @"\d+.?\d*").Value;
			string unit = Regex.Match(s, @"[A-Za-z]+").Value;

			// A missing number or a missing unit gives a zero size instead of an error.
			if ( (num != null && num.Length == 0) || (unit != null && unit.Length == 0 ) )
			{
				return new FileSize( 0 );
			}

			int notches = 0;
			if( unit == "B" ) 
				notches = 0;
			else if( unit == "KB" ) 
				notches = 1;
			else if( unit == "MB" ) 
				notches = 2;
			else if( unit == "GB" ) 
				notches = 3;
			else if( unit == "TB" ) 
				notches = 4;
			else if( unit == "PB" ) 
				notches = 5;
			else if( unit == "EB" ) 
				notches = 6;
			// "1.5 MB" becomes 1.5 × 1024² = 1572864; the cast to ulong drops any fraction.
			double val = Double.Parse( num ) * Math.Pow( 1024.0, notches );
			return new FileSize( (ulong)val );
		}

		public static implicit operator ulong(FileSize size)
		{
			return size.bytes;
		}

		public int CompareTo(object obj) 
		{
			FileSize other = (FileSize)obj;
			return this.bytes.CompareTo(other.bytes);
		}
	}
}
