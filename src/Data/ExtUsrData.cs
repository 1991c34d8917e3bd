using System;
using System.Text;
using QDC.Handlers;


namespace QDC.Data
{
	public partial class ExtUsrData
	{
		//On user's login action, this delegate triggers.
		public BooleanParameterCallback OnlineChange;

		private string password;

		protected bool op; // op or not
 		protected bool active; // Active or passive

		protected string nick;

		private string connection;
 		private string description;
 		private string tag;
 		private string email;

		protected int flag;

 		private FileSize shareSize; 
 		
 		/***** 
 			$MyINFO $ALL <nick> [<interest>] <*TAG*> $<mode><speed>$<e-mail>$<share size>$ 
		 *****/ 
 		 		
 		public bool Op
 		{
			get { return op; }
			set { op = value; }
		}
		public bool Active
		{
			get { return active; }
			set { active = value; }
		}

		#region Property associated with the userlist window

		public string Nick
		{
			get { return nick; }
			set { nick = value; }
		}
		public int Flag
		{
			get { return flag; }
			set { flag = value; }
		}

		public string Connection
		{
			get { return connection; }
			set { connection = value; }
		}

		public string Description
		{
			get { return description; }
			set { description = value; }
		}

		public string Tag
		{
			get { return tag; }
			set { tag = value; }
		}

		public string Email
		{
			get { return email; }
			set { email = value; }
		}

		public FileSize ShareSize
		{
			get { return shareSize; }
			set { shareSize = value; }
		}

		#endregion

		//The copy constructor
		public ExtUsrData( ExtUsrData usr )
		{
			// make a deep copy
			if( usr != null )
			{
				Active      = usr.Active;
				Connection  = usr.Connection;
				Description = usr.Description;
				Email       = usr.Email;
				Flag        = usr.Flag;
				Nick        = usr.Nick;
				Op          = usr.Op;

				ShareSize = usr.ShareSize; 
				Tag = usr.Tag; 
			}
		}
		public ExtUsrData()
		{
		}
		public ExtUsrData(string nick)
		{
			this.Nick = nick; 
			this.ShareSize = new FileSize( 0 );

		} 
		public static ExtUsrData Create( string info)
		{
			ExtUsrData userdata = new ExtUsrData();
			userdata.ParseMyInfo( info);
			return userdata; 

		} 
		public static void StripInfo(ref string myinfo)
		{ 
			if ( myinfo.StartsWith("$MyINFO ") && myinfo.Length > 8 ) 
				myinfo = myinfo.Substring(8);
			if ( myinfo.StartsWith("$ALL ") && myinfo.Length > 5 ) 
				myinfo = myinfo.Substring(5);
		} 

		#region Byte stream (used to send data through the socket))
		public override string ToString()
		{
			byte[] brtn = new byte[1]; //not sure, there somewhere there should be a bit where u is is ran it
			brtn[0] = (byte)Flag; //the DC++ checks whether the 'u' is 0 or 1 causeing to connection to hang sometim
			return Nick + " "
				+ Description 
				+ Tag  
				+"$ $" 
				+ Connection 
				+ System.Text.Encoding.Default.GetString(brtn) + "$" 
				+ Email + "$" 
				+ this.ShareSize + "$";
		}

		#endregion

		public void ChangeOnline(bool online)
		{
			if (OnlineChange != null)
			{
				OnlineChange(online);
			}
		}

		public string Password
		{
			get
			{
				return password;
			}
			set
			{
				password = value;
			}
		}

	}
}//end namespace QDC.Data
