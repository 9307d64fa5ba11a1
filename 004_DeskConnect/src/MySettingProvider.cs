using System;
using System.Configuration;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Reflection;
using DeskConnect.SyncFormulare.filesync;
using log4net;

namespace DeskConnect
{
	/// <summary>
	/// Settings provider that keeps all values as flat child elements of one root element in
	/// config.xml beside the executable.
	/// </summary>
	public class MySettingProvider : SettingsProvider
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private string m_ConfigFile;
		/// <summary>
		/// Values read by GetPropertyValues are collected here; each call starts with a new
		/// instance, so a second call does not add the entries again.
		/// </summary>
		private SettingsPropertyValueCollection settingsvaluecollection = new SettingsPropertyValueCollection();

		public MySettingProvider()
		{
			m_ConfigFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "config.xml");
		}

		public override string ApplicationName
		{
			get
			{
				// nicht anpassen, nicht  Parameter oder name verwenden
				return Assembly.GetExecutingAssembly().GetModules()[0].Name.ToString();
			}
			set
			{
				// nothing
			}
		}

		public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
		{
			settingsvaluecollection = new SettingsPropertyValueCollection();
			if (File.Exists(m_ConfigFile))
			{
				using (Stream str = new FileStream(m_ConfigFile, FileMode.Open))
				using (XmlTextReader reader = new XmlTextReader(str))
				{
					reader.XmlResolver = null;
					try
					{
						// ignore the first root element in the xml doc
						bool bfirstelement = true;

						while (reader.Read())
						{
							// nth to do, wenn nicht node ist
							if (reader.NodeType == XmlNodeType.Element)
							{
								if (bfirstelement)
								{
									// Only the first element is checked; any other first element
									// aborts loading with an exception.
									if (reader.Name == "DeskConnectConfiguration")
									{
										bfirstelement = false;
									}
									else
									{
										throw new Exception("Dies ist keine gültige DeskConnect Konfigurationsdatei");
									}
								}
								else
								{
									string strKey = reader.Name;
									// ReadString takes only the text content, so nested markup
									// inside an entry is not kept as its value.
									string strValue = reader.ReadString();

									SettingsProperty prop = collection[strKey];

									// Entries unknown to the settings class still get a property,
									// so they survive in the collection with an empty-string
									// default.
									if (prop == null)
									{
										prop = new SettingsProperty(strKey);
										if (strKey == "mylastentry")
										{
											// da dieser falls nicht vorhanden einmal geschrieben wird um default
											// zu erzeugen
											prop.DefaultValue = new SyncEntrySettingsAppFile();
											// und das default Type um sicher zu sein, es wird in application.settings nicht angegegeben
											prop.PropertyType = typeof(SyncEntrySettingsAppFile);
											// String serialization is required because the stored
											// text is handed over as SerializedValue.
											prop.SerializeAs = SettingsSerializeAs.String;
										}
										else
										{
											prop.DefaultValue = "";
											// und das default Type um sicher zu sein, es wird in application.settings nicht angegegeben
											prop.PropertyType = typeof(string);
										}
									}

									SettingsPropertyValue val = new SettingsPropertyValue(prop);
									// Values just read from the file start clean so they are not
									// treated as changes.
									val.IsDirty = false;
									val.SerializedValue = strValue;
									val.Property.Provider = this;

									settingsvaluecollection.Add(val);
									log.Debug("gelesen: " + strKey + "-->" + strValue);
								}
							}
						}
					}
					// catch XML-related errors.
					catch (XmlException xmlException)
					{
						Console.WriteLine(xmlException.Message);
						Console.WriteLine("Exception object Line, pos: (" + xmlException.LineNumber + "," + xmlException.LinePosition + ")");
						Console.WriteLine("Exception source URI: (" + xmlException.SourceUri + ")");

						if (reader != null)
						{
							Console.WriteLine("XmlReader Line, pos: (" + reader.LineNumber + "," + reader.LinePosition + ")");
						}

						throw new Exception("Dies ist keine gültige DeskConnect Konfigrationsdatei", xmlException);
					}
					// Always close XmlReader.
					finally
					{
						reader.Close();
						str.Close();
					}
				}
			}
			else
			{
				log.Error("Konfigurationsdatei nicht gefunden: " + m_ConfigFile);
			}

			foreach (SettingsProperty property in collection)
			{
				if (settingsvaluecollection[property.Name] == null)
				{
					settingsvaluecollection.Add(new SettingsPropertyValue(property));
				}
			}

			return settingsvaluecollection;
		}

		public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
		{
			// FileMode.Create truncates the file, so every save rewrites all entries, not only
			// changed ones.
			using (Stream str = new FileStream(m_ConfigFile, FileMode.Create))
			using (XmlTextWriter writer = new XmlTextWriter(str, System.Text.Encoding.UTF8))
			{
				writer.Formatting = Formatting.Indented;
				writer.Indentation = 3;
				writer.IndentChar = ' ';

				// write document start
				writer.WriteStartDocument(true);
				// write root element
				writer.WriteStartElement("DeskConnectConfiguration");
				writer.WriteAttributeString("version", "1.0");
				// write parameters
				foreach (SettingsPropertyValue value in collection)
				{
					// The cast assumes every value serializes to a string; a value without string
					// serialization throws here.
					writer.WriteElementString(value.Name, (string)value.SerializedValue);
				}

				writer.Close();
				str.Close();
			}
		}

		public override void Initialize(string name, NameValueCollection config) 
		{
				// The configured provider name is ignored in favour of ApplicationName.
				base.Initialize(this.ApplicationName, config);
		}
	}
}
