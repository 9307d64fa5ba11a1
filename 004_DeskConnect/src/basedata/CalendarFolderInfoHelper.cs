using System.Xml;

namespace DeskConnect.basedata
{
	public class CalendarFolderInfoHelper
	{
		/// <summary>
		/// Reads nothing unless the reader sits on a non-empty element named after data's runtime type.
		/// Fields missing from the XML keep their current values, and unknown children are ignored.
		/// </summary>
		public static void ReadFromXml(CalendarFolderInfo data, XmlTextReader xmlreader)
		{
			if (xmlreader.Name == data.GetType().Name && !xmlreader.IsEmptyElement)
			{
				while (xmlreader.Read())
				{
					if (xmlreader.NodeType == XmlNodeType.Element)
					{
						if( xmlreader.Name == "Name" )
						{
							data.Name = xmlreader.ReadString();
						}
						else if( xmlreader.Name == "StoreID" )
						{
							data.StoreId = xmlreader.ReadString();
						}
						else if( xmlreader.Name == "EntryID" )
						{
							data.EntryId = xmlreader.ReadString();
						}
					}
					else if (xmlreader.NodeType == XmlNodeType.EndElement && xmlreader.Name == data.GetType().Name)
					{
						return ;
					}
				}
			}
		}

		/// <summary>
		/// Null fields are left out instead of being written empty. Reading back then keeps
		/// whatever the target object already holds.
		/// </summary>
		public static void WriteToXml(CalendarFolderInfo value, XmlTextWriter xmlwriter)
		{
			xmlwriter.WriteStartElement(value.GetType().Name);
			if( value.Name != null )
			{
				xmlwriter.WriteElementString("Name", value.Name);
			}
			if (value.StoreId != null)
			{
				xmlwriter.WriteElementString("StoreID", value.StoreId);
			}
			if (value.EntryId != null)
			{
				xmlwriter.WriteElementString("EntryID", value.EntryId);
			}

			xmlwriter.WriteEndElement();
		}

	}
}
