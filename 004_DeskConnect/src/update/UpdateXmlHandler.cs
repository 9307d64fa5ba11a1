/*
 * Parses a PAD update description from a stream. The first element must be XML_DIZ_INFO. Inside
 * Program_Info the code takes Program_Version, and inside File_Info it takes Filename_Long; all
 * other elements are skipped. Version converts the version text to a double, and Filename returns
 * the stored file name.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Reflection;
using log4net;

namespace DeskConnect.update
{
	/// <summary>
	/// Summary description for UpdateXmlHandler.
	/// </summary>
	public class UpdateXmlHandler
	{
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private string version;
		private string url;

		public bool ReadEntries(System.IO.Stream inputstream)
		{
			XmlTextReader xmlreader = new XmlTextReader(inputstream);
			// With no resolver, external DTDs and entities referenced by the stream are not
			// fetched.
			xmlreader.XmlResolver = null;
			bool firstelement = true;

			
			try
			{
				while (xmlreader.Read())
				{
					if (xmlreader.NodeType == XmlNodeType.Element)
					{
						if (firstelement)
						{
							if (xmlreader.Name == "XML_DIZ_INFO")
							{
								firstelement = false;
							}
							else
							{
								// This is a plain Exception, so the XmlException handler below
								// does not catch it, and it propagates with this message.
								throw new System.Exception("keine gültige PAD-Datei");
							}
						}
						else
						{
							if (xmlreader.Name == "Program_Info")
							{
								while (xmlreader.Read())
								{
									if (xmlreader.NodeType == XmlNodeType.Element)
									{
										if (xmlreader.Name == "Program_Version")
										{
											// On an element node MoveToContent returns Element, so
											// ReadString runs and reads the element's text.
											if (xmlreader.MoveToContent() != XmlNodeType.None)
											{
												this.version = xmlreader.ReadString();
											}
										}		
										else if (xmlreader.Name == "File_Info")
										{
											while (xmlreader.Read())
											{
												if (xmlreader.NodeType == XmlNodeType.Element)
												{
													if (xmlreader.Name == "Filename_Long")
													{
														if (xmlreader.MoveToContent() != XmlNodeType.None)
														{
															this.url = xmlreader.ReadString();
														}
													}		
												} 
												else if (xmlreader.NodeType == XmlNodeType.EndElement)
												{
													if (xmlreader.Name == "File_Info")
													{
														break;
													}
												}
											}
										}										
									}
									else if (xmlreader.NodeType == XmlNodeType.EndElement)
									{
										if (xmlreader.Name == "Program_Info")
										{
											break;
										}
									}
								}
							}
						}
					}
				}
				// Only success returns; every failure leaves as an exception, so false is never
				// returned.
				return true;
			}
			catch (XmlException ex)
			{
				log.Error("Fehler ", ex);
				// The XmlException is logged, but the new exception does not carry it as its inner
				// exception.
				throw new System.Exception("Dies ist keine gültige PAD-Datei");
			}
		}


		public double Version
		{
			get 
			{
				// Example: "2.15" becomes "2,15", which de-DE parses as 2.15. "1.2.3" becomes
				// "1,2,3"; NumberStyles.Float does not allow group separators, so the parse fails
				// and the result is 0. The replacement is stored back into the field.
				double val = 0.0f; 
				// Auf Deutsch umsetzen, damit die Umwandlung auch funktioniert..
				version = version.Replace('.', ',');
				double.TryParse(this.version, NumberStyles.Float, CultureInfo.GetCultureInfo("de-DE"), out val);
				return val;
			}
		}
		
		/// <summary>
		/// Null when no Filename_Long element was read.
		/// </summary>
		public string Filename
		{
			get { return this.url; }
		}

	}
}
