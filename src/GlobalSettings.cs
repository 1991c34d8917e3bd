using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Drawing;


namespace QDC
{
	internal class GlobalSettings
	{
		public static string Version = "0.001 Pre-Alpha 12";

		//Client Settings
		public static string DefaultUsername = "QDC_User";
		public static string DefaultDescription = "Trying out QDC";
		public static string AlternateUsername = "Alternatenickhere";

		//Client Colours

		public static int ChatBackgroundColor      = Color.Wheat.ToArgb();

		public static int UserlistBackgroundColor  = Color.Wheat.ToArgb();

		public static int HublistBackgroundColor   = Color.Wheat.ToArgb();

		public static int DefaultListBackgroundColor = Color.Wheat.ToArgb();
		public static int DefaultListSelectColor = Color.Red.ToArgb();

		public static int DefaultForeColor = Color.Blue.ToArgb();

		//Client Connection
		public static string Connection = "0.005";

		//Client WindowsState
		public static bool MainWindowMaximize = false;
		public static bool HubWindowMaximize = false;

		//Favorites
		public static SortedList Favorites = new SortedList();

		//Hublist addresses
		public static ArrayList HublistAddressList = new ArrayList();

		/*I tried using arraylist on the Favorites block but, it cannot be
		 * created from an array. So I changed to SortedList */

		public static void LoadClientSettings()//load saved Client Settings/Preferences
		{
			System.Xml.XmlTextReader reader = null;
			System.IO.FileStream fs = null;
			if(Directory.Exists(Application.StartupPath + "\\Settings"))
			{
				if(File.Exists(Application.StartupPath + "\\Settings\\Settings.xml"))
				{

					reader = new XmlTextReader(Application.StartupPath + "\\Settings\\Settings.xml");
					reader.XmlResolver = null;

					try
					{
						reader.Read();

						while(reader.Read())
						{
							reader.MoveToElement();
							if(reader.NodeType == XmlNodeType.Element)
							{
								reader.MoveToElement();

								//client settings
								if(reader.Name == "DefaultUsername")
								{

									reader.Read();
									reader.MoveToElement();

									DefaultUsername = reader.Value;
								}
								else
								{

									if(reader.Name == "DefaultDescription")
									{
										reader.Read();
										reader.MoveToElement();

										DefaultDescription = reader.Value;
									}
									//load window state
									if(reader.Name == "MaximizeMainWindow")
									{
										reader.Read();
										reader.MoveToElement();

										MainWindowMaximize = Convert.ToBoolean(reader.Value);
									}
									if(reader.Name == "MaximizeHubWindow")
									{
										reader.Read();
										reader.MoveToElement();

										HubWindowMaximize = Convert.ToBoolean(reader.Value);
									}


									//client connection
									if(reader.Name == "AlternateUsername")
									{
										reader.Read();
										reader.MoveToElement();

										AlternateUsername = reader.Value;
									}
									if(reader.Name == "Connection")
									{

										reader.Read();
										reader.MoveToElement();

										Connection = reader.Value;
									}

									//client colours

									if(reader.Name == "ChatBackgroundColor")
									{
										reader.Read();
										reader.MoveToElement();

										ChatBackgroundColor = Convert.ToInt32(reader.Value);
									}
									if(reader.Name == "UserlistBackgroundColor")
									{
										reader.Read();
										reader.MoveToElement();

										UserlistBackgroundColor = Convert.ToInt32(reader.Value);
									}
									if(reader.Name == "HublistBackgroundColor")
									{
										reader.Read();
										reader.MoveToElement();

										HublistBackgroundColor = Convert.ToInt32(reader.Value);
									}

									if(reader.Name == "DefaultListBackgroundColor")
									{
										reader.Read();
										reader.MoveToElement();

										DefaultListBackgroundColor = Convert.ToInt32(reader.Value);
									}
									if(reader.Name == "DefaultListSelectColor")
									{
										reader.Read();
										reader.MoveToElement();

										DefaultListSelectColor = Convert.ToInt32(reader.Value);
									}

									if(reader.Name == "DefaultForeColor")
									{
										reader.Read();
										reader.MoveToElement();

										DefaultForeColor = Convert.ToInt32(reader.Value);
									}
								}
							}

						}
					}
					catch(Exception)
					{
					}
					finally
					{
						reader.Close();
					}

				}//if file doesn't exists, create it
				else
				{
					//create the file Settings.xml
					fs = File.Create(Application.StartupPath + "\\Settings\\Settings.xml");
					fs.Close();
					SaveClientSettings();
				}
			}//if the directory does'nt exists, create it
			else
			{
				// add the folder settings folder
				Directory.CreateDirectory(Application.StartupPath + "\\Settings");
			}

		}//end LoadClientSettings

		public static void SaveClientSettings()//save Client Settings/Preferences
		{
			System.Xml.XmlTextWriter writer = null;
			System.IO.FileStream fs = null;

			if(Directory.Exists(Application.StartupPath + "\\Settings"))
			{
				if(File.Exists(Application.StartupPath + "\\Settings\\Settings.xml"))
				{

					writer = new XmlTextWriter(Application.StartupPath + "\\Settings\\Settings.xml",null);
					//set formatting and indentation to make look nice
					writer.Formatting = System.Xml.Formatting.Indented;

					writer.WriteStartDocument();

				
					//start with server info
					writer.Indentation = 1;
					writer.WriteStartElement("Settings", "Settings", "GlobalSettings");

					writer.Indentation = 2;

					//write settings

					//user pref settings
					writer.WriteElementString("DefaultUsername", DefaultUsername);

					writer.WriteElementString("DefaultDescription", DefaultDescription);					
					
					writer.WriteElementString("MaximizeMainWindow", MainWindowMaximize.ToString());
					writer.WriteElementString("MaximizeHubWindow", HubWindowMaximize.ToString());

					//user conncetion
					writer.WriteElementString("AlternateUsername", AlternateUsername);
					writer.WriteElementString("Connection", Connection);

					//user colour pref

					writer.WriteElementString("ChatBackgroundColor", ChatBackgroundColor.ToString());
					writer.WriteElementString("UserlistBackgroundColor", UserlistBackgroundColor.ToString());
					writer.WriteElementString("HublistBackgroundColor", HublistBackgroundColor.ToString());

					writer.WriteElementString("DefaultListBackgroundColor", DefaultListBackgroundColor.ToString());
					writer.WriteElementString("DefaultListSelectColor", DefaultListSelectColor.ToString());						

					writer.WriteElementString("DefaultForeColor", DefaultForeColor.ToString());


					//end xml root settings
					writer.Indentation = 1;
					writer.WriteEndElement();

					writer.Indentation = 0;

					//end document
					writer.WriteEndDocument();

					writer.Flush();
					//close writer
					writer.Close();
				}//if file doesn't exists, create it
				else
				{
					//create a file on startup, if it isn't already created
					fs = File.Create(Application.StartupPath + "\\Settings\\Settings.xml");
					fs.Close();
					SaveClientSettings();
				}
			}//if the directory does'nt exists, create it
			else
			{
				// add the folder settings folder
				Directory.CreateDirectory(Application.StartupPath + "\\Settings");
			}


		}//end SaveClientSettings

		public static void LoadHublistAddressList()//load saved Server Hublist Addresses
		{
			System.Xml.XmlTextReader reader = null;
			System.IO.FileStream fs = null;
			if(Directory.Exists(Application.StartupPath + "\\Settings"))
			{
				if(File.Exists(Application.StartupPath + "\\Settings\\HublistAddresses.xml"))
				{

					reader = new XmlTextReader(Application.StartupPath + "\\Settings\\HublistAddresses.xml");
					reader.XmlResolver = null;
					try
					{
						reader.Read();

						while(reader.Read())
						{
							reader.MoveToElement();
							if(reader.NodeType == XmlNodeType.Element)
							{
								reader.MoveToElement();

								//hublist addresses
								if(reader.Name == "Address")
								{

									reader.Read();
									reader.MoveToElement();

									HublistAddressList.Add(reader.Value);
								}
							}
						}
					}
					catch(Exception)
					{
					}
					finally
					{
						reader.Close();
					}

				}//if file doesn't exists, create it
				else
				{
					//create the file HublistAddresses.xml
					fs = File.Create(Application.StartupPath + "\\Settings\\HublistAddresses.xml");
					fs.Close();
				}
			}//if the directory does'nt exists, create it
			else
			{
				// add the folder settings folder
				Directory.CreateDirectory(Application.StartupPath + "\\Settings");
			}


		}//end LoadHublistAddressList

		public static void SaveHublistAddressList()//save Server Hublist Addresses
		{
			System.Xml.XmlTextWriter writer = null;
			System.IO.FileStream fs = null;

			if(Directory.Exists(Application.StartupPath + "\\Settings"))
			{
				if(File.Exists(Application.StartupPath + "\\Settings\\HublistAddresses.xml"))
				{

					writer = new XmlTextWriter(Application.StartupPath + "\\Settings\\HublistAddresses.xml",null);
					//set formatting and indentation to make look nice
					writer.Formatting = System.Xml.Formatting.Indented;

					writer.WriteStartDocument();

				
					//start with server info
					writer.Indentation = 1;
					writer.WriteStartElement("HublistAddresses");

					writer.Indentation = 2;

					//write settings



					for(int i=0;i<HublistAddressList.Count;i++)
					{
						writer.WriteElementString("Address", (string)HublistAddressList[i]);
					}

					//end xml root settings
					writer.Indentation = 1;
					writer.WriteEndElement();

					writer.Indentation = 0;

					//end document
					writer.WriteEndDocument();

					writer.Flush();
					//close writer
					writer.Close();
				}//if file doesn't exists, create it
				else
				{
					//create a file on startup, if it isn't already created
					fs = File.Create(Application.StartupPath + "\\Settings\\HublistAddresses.xml");
					fs.Close();
					SaveHublistAddressList();
				}
			}//if the directory does'nt exists, create it
			else
			{
				// add the folder settings folder
				Directory.CreateDirectory(Application.StartupPath + "\\Settings");
			}


		}//end SaveHublistAddressList

		public static void VerifyFavoritesExists()
		{
			System.Xml.XmlTextWriter writer = null;
			System.IO.FileStream fs = null;

			if(!File.Exists(Application.StartupPath + "\\Settings\\Favorites.xml"))
			{

				fs = File.Create(Application.StartupPath + "\\Settings\\Favorites.xml");
				fs.Close();

                
				writer = new XmlTextWriter(Application.StartupPath + "\\Settings\\Favorites.xml",null);
				//set formatting and indentation to make look nice
				writer.Formatting = System.Xml.Formatting.Indented;

				writer.WriteStartDocument();

				
				//start with server info
				writer.Indentation = 1;
				writer.WriteStartElement("Favorites");

				writer.Indentation = 2;

				writer.WriteStartElement("Hubs");

				writer.WriteEndElement();

				//end xml root settings
				writer.Indentation = 1;
				writer.WriteEndElement();

				writer.Indentation = 0;

				//end document
				writer.WriteEndDocument();

				writer.Flush();
				//close writer
				writer.Close();

			}

		}//End VerifyFavoritesExists

		public static void LoadFavorites()//load saved Favorite Hubs
		{
			FavoriteHub hub;
			System.Xml.XmlTextReader reader = new XmlTextReader(Application.StartupPath + "\\Settings\\Favorites.xml");
			reader.XmlResolver = null;
			Favorites.Clear();

			try
			{
				while(reader.Read())
				{
					//each hub is an element of Hubs, its fields are attributes
					if(reader.NodeType == XmlNodeType.Element && reader.Name == "Hub")
					{
						hub = new FavoriteHub();
						hub.HubName = reader.GetAttribute("Name");
						hub.HubAddress = reader.GetAttribute("Address");
						hub.HubDescription = reader.GetAttribute("Description");
						hub.UserNick = reader.GetAttribute("Nick");
						hub.UserPass = reader.GetAttribute("Password");
						hub.AutoConnect = Convert.ToBoolean(reader.GetAttribute("AutoConnect"));
						Favorites[hub.HubName] = hub;
					}
				}
			}
			catch(Exception)
			{
			}
			finally
			{
				reader.Close();
			}

		}//end LoadFavorites

		public static void SaveFavorites()//save Favorite Hubs
		{
			System.Xml.XmlTextWriter writer = new XmlTextWriter(Application.StartupPath + "\\Settings\\Favorites.xml",null);
			//set formatting and indentation to make look nice
			writer.Formatting = System.Xml.Formatting.Indented;

			writer.WriteStartDocument();
			writer.WriteStartElement("Favorites");
			writer.WriteStartElement("Hubs");

			foreach(FavoriteHub hub in Favorites.Values)
			{
				writer.WriteStartElement("Hub");
				writer.WriteAttributeString("Name", hub.HubName);
				writer.WriteAttributeString("Address", hub.HubAddress);
				writer.WriteAttributeString("Description", hub.HubDescription);
				writer.WriteAttributeString("Nick", hub.UserNick);
				writer.WriteAttributeString("Password", hub.UserPass);
				writer.WriteAttributeString("AutoConnect", hub.AutoConnect.ToString());
				writer.WriteEndElement();
			}

			//end Hubs and the root
			writer.WriteEndElement();
			writer.WriteEndElement();
			writer.WriteEndDocument();

			writer.Flush();
			//close writer
			writer.Close();

		}//end SaveFavorites

	}//end Global settings class

	//ClientChildForm class is used  for color update in the client
	public class ClientChildForm : System.Windows.Forms.Form
	{
		public DotNetLib.Windows.Forms.ContainerListViewItem WindowItem;

		public virtual void DoColors()
		{
		}
	}//end ClientChildForm class
}//end namespace QDC
