using System;
using System.Xml;
using DeskConnect.synctimer;

namespace DeskConnect.DeskTimerServerSync
{
	/// <summary>
	/// Summary description for DTServerUserHelper.
	/// </summary>
	public class DTServerUserHelper
	{
		/// <summary>
		/// Consumes the reader up to the end tag of the user element. Unknown child elements are
		/// skipped, and fields absent from the XML keep their current values.
		/// </summary>
		static public void ReadFromXML(DTServerAppUser data, XmlTextReader xmlreader)
		{
			// An empty element has no children, so data stays unchanged and no SyncTypeData is
			// created.
			if (xmlreader.IsEmptyElement)
			{
				// <DataSoruceBase />
			}
			else
			{
				// Besides the runtime type name, the element name "DTServerUser" is also accepted,
				// so both forms load into an app user.
				if (xmlreader.Name == data.GetType().Name || xmlreader.Name == "DTServerUser")
				{
					// The SyncTypes setter stamps the new object as Appointment, and the loop
					// below writes into this same instance.
					if (data.SyncTypes.AppointmentSyncType == null)
						data.SyncTypes.AppointmentSyncType = new SyncTypeData();

					SyncTypeData synctypedata = data.SyncTypes.AppointmentSyncType; 
					while (xmlreader.Read())
					{
						if (xmlreader.NodeType == XmlNodeType.Element)
						{
							if (xmlreader.Name == "Name")
							{
								data.Name = xmlreader.ReadString();
							}
							else if (xmlreader.Name == "Alias")
							{
								data.Alias = xmlreader.ReadString();
							}
							else if (xmlreader.Name == "Active")
							{
								bool active = false;
								// If TryParse fails, active stays false, so text that does not
								// parse turns the sync type off.
								bool.TryParse(xmlreader.ReadString(), out active);
								synctypedata.Active = active;
							}
							else if (xmlreader.Name == "LocalFilePath")
							{
								synctypedata.LocalFilePath = xmlreader.ReadString();
							}
							else if (xmlreader.Name == "SyncTypeData")
							{
								// The nested reader fills the same object as the flat elements
								// around it, so whichever value comes later in the document wins.
								SyncTypeDataHelper.ReadFromXML(synctypedata, xmlreader);
							}
							else if (xmlreader.Name == "SyncHistoryPath")
							{
								synctypedata.SyncHistoryPath = xmlreader.ReadString();
							}
							else if (xmlreader.Name == "LastSync")
							{
								DateTime last = DateTime.MinValue;
								// If the date does not parse, the previous LastSync is kept.
								if (DateTime.TryParse(xmlreader.ReadString(), out last))
								{
									synctypedata.LastSync = last;
								}
							}
							else if (xmlreader.Name == "AppointmentRights")
							{
								// Enum.Parse is case-sensitive and throws on an unknown name or
								// empty text, which ends the whole read.
								data.RightsAppointment = (DTServerAppUser.RIGHTS) Enum.Parse(typeof(DTServerAppUser.RIGHTS), xmlreader.ReadString());
							}
							else if (xmlreader.Name == "CategoryFilterAppointments")
							{
								data.CategoryFilterAppointments = (DTServerAppUser.CATEGORIES) Enum.Parse(typeof(DTServerAppUser.CATEGORIES), xmlreader.ReadString());
							}
							else if (xmlreader.Name == "AppointmentCategories" && !xmlreader.IsEmptyElement)
							{
								// Clearing first makes the list match the file exactly; the inner
								// loop stops at the closing AppointmentCategories tag.
								data.CategoriesAppointments.Clear();
								while (xmlreader.Read())
								{
									if (xmlreader.NodeType == XmlNodeType.Element)
									{
										if (xmlreader.Name == "Category")
										{
											data.CategoriesAppointments.AddLast(xmlreader.ReadString());
										}
									}
									else if (xmlreader.NodeType == XmlNodeType.EndElement)
									{
										if (xmlreader.Name == "AppointmentCategories")
										{
											break;
										}
									}
								}
							}
						}
						else if (xmlreader.NodeType == XmlNodeType.EndElement)
						{
							// Both exits end the read. The first matches the runtime type name;
							// the second covers files that use the "DTServerUser" name.
							if (xmlreader.Name == data.GetType().Name)
							{
								break;
							}
							else if (xmlreader.Name == "DTServerUser")
							{
								// Auf jeden Fall raus
								return ;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Same pattern as the app user reader, but only the runtime type name is accepted and
		/// there are no category elements.
		/// </summary>
		static public void ReadFromXML(DTServerTodoUser data, XmlTextReader xmlreader)
		{
			if (xmlreader.IsEmptyElement)
			{
				// <DataSoruceBase />
			}
			else
			{
				if (xmlreader.Name == data.GetType().Name)
				{
					if (data.SyncTypes.TodoSyncType == null)
						data.SyncTypes.TodoSyncType = new SyncTypeData();

					var synctypedata = data.SyncTypes.TodoSyncType; 
					while (xmlreader.Read())
					{
						if (xmlreader.NodeType == XmlNodeType.Element)
						{
							if (xmlreader.Name == "Name")
							{
								data.Name = xmlreader.ReadString();
							}
							else if (xmlreader.Name == "Alias")
							{
								data.Alias = xmlreader.ReadString();
							}
							else if (xmlreader.Name == "Active")
							{
								bool active = false;
								bool.TryParse(xmlreader.ReadString(), out active);
								synctypedata.Active = active;
							}
							else if (xmlreader.Name == "SyncTypeData")
							{
								SyncTypeDataHelper.ReadFromXML(synctypedata, xmlreader);
							}
							else if (xmlreader.Name == "TodoRights")
							{
								data.RightsTodo = (DTServerTodoUser.RIGHTS) Enum.Parse(typeof(DTServerTodoUser.RIGHTS), xmlreader.ReadString());
							}
							else if (xmlreader.Name == "LocalFilePath")
							{
								synctypedata.LocalFilePath = xmlreader.ReadString();
							}
							else if (xmlreader.Name == "SyncHistoryPath")
							{
								synctypedata.SyncHistoryPath = xmlreader.ReadString();
							}
							else if (xmlreader.Name == "LastSync")
							{
								DateTime last = DateTime.MinValue;
								if (DateTime.TryParse(xmlreader.ReadString(), out last))
								{
									synctypedata.LastSync = last;
								}
							}
						}
						else if (xmlreader.NodeType == XmlNodeType.EndElement)
						{
							if (xmlreader.Name == data.GetType().Name)
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Always returns true. Categories are written only when the list is non-empty, and the
		/// reader then leaves the list as it was.
		/// </summary>
		static internal bool WriteToXml(DTServerAppUser value, System.Xml.XmlTextWriter xmlwriter)
		{
			xmlwriter.WriteStartElement(value.GetType().Name);

			xmlwriter.WriteElementString("Name", value.Name);
			xmlwriter.WriteElementString("Alias", value.Alias);
			
			SyncTypeData synctypedata = value.SyncTypes.AppointmentSyncType; 
			SyncTypeDataHelper.WriteToXml(synctypedata, xmlwriter);

			xmlwriter.WriteElementString("AppointmentRights", value.RightsAppointment.ToString());
			xmlwriter.WriteElementString("CategoryFilterAppointments", value.CategoryFilterAppointments.ToString());

			if (value.CategoriesAppointments != null && value.CategoriesAppointments.Count > 0)
			{
				xmlwriter.WriteStartElement("AppointmentCategories");
				// The LinkedList enumerator keeps insertion order, and the reader appends with
				// AddLast, so the order survives a round trip.
				System.Collections.Generic.LinkedList<string>.Enumerator e = value.CategoriesAppointments.GetEnumerator();
				while (e.MoveNext())
				{
					xmlwriter.WriteElementString("Category", e.Current);
				}
				xmlwriter.WriteEndElement();
			}

			xmlwriter.WriteEndElement();
			return true;
		}

		static internal bool WriteToXml(DTServerTodoUser value, System.Xml.XmlTextWriter xmlwriter)
		{
			xmlwriter.WriteStartElement(value.GetType().Name);

			xmlwriter.WriteElementString("Name", value.Name);
			xmlwriter.WriteElementString("Alias", value.Alias);
			xmlwriter.WriteElementString("TodoRights", value.RightsTodo.ToString());

			SyncTypeData synctypedata = value.SyncTypes.TodoSyncType; 
			SyncTypeDataHelper.WriteToXml(synctypedata, xmlwriter);

			xmlwriter.WriteEndElement();
			return true;
		}
	}
}
