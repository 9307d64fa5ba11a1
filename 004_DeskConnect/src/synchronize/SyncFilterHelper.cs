/*
 * Reads and writes a SyncFilter as an XML element named after the filter's runtime type, with
 * child elements for categories, category mode, the private flags and the past setting.
 * ReadFromXml expects the reader to sit on that start element and consumes nodes until the
 * matching end tag. WriteToXml emits the children in the layout the reader looks for.
 */
using System;
using System.Xml;

namespace DeskConnect.synchronize
{
    public class SyncFilterHelper
    {
		public static void ReadFromXml(SyncFilter data, XmlTextReader xmlreader)
		{
    		// If the reader is on another element, nothing is read and the filter stays unchanged.
    		if(xmlreader.Name == data.GetType().Name)
    		{
    			while(xmlreader.Read())
		        {
		        	// Unrecognised elements are skipped, and if the closing tag never comes the
		        	// loop simply ends with the input.
		        	if(xmlreader.NodeType == XmlNodeType.Element)
					{
		        		if(xmlreader.Name == "Categories")
		        		{
		        			data.Categories = xmlreader.ReadString();
		        		}
		        		else if(xmlreader.Name == "CategoriesSync")
		        		{
		        			string s = xmlreader.ReadString();
		        			
		        			try
						   	{
					            //Parse value and add to list
					            data.CategoriesSync = (SyncFilterCategories) Enum.Parse(typeof(SyncFilterCategories), s);
					        } 
					        catch(Exception e)
					        {
					        	// The parse failure is kept as the inner exception.
					        	throw new Exception("Fehler in der Auflistung SyncFilterCategories, ungütliger Wert", e);
					        }
		        		}
		        		else if(xmlreader.Name == "Private")
		        		{
		        			// Text other than true or false makes Boolean.Parse throw, which
		        			// aborts reading.
		        			data.Private = Boolean.Parse(xmlreader.ReadString());
		        		}
		        		else if(xmlreader.Name == "NotPrivate")
		        		{
		        			data.NotPrivate = Boolean.Parse(xmlreader.ReadString());
		        		}
		        		else if(xmlreader.Name == "Past")
		        		{
		        			Int32 i;
		        			// The attribute must be read before ReadString moves past the element;
		        			// a missing or non-numeric value leaves i at 0.
		        			Int32.TryParse(xmlreader.GetAttribute("days"), out i);
		        			data.Past = Boolean.Parse(xmlreader.ReadString());
		        			data.PastDays = i;
		        		}
		        	}
		        	else if (xmlreader.NodeType == XmlNodeType.EndElement && xmlreader.Name == data.GetType().Name)
					{
		        		// Returns on the filter's own closing tag, leaving the reader there for
		        		// the caller.
		        		return;
		        	}
		        }
        	}
        }
		
		public static void WriteToXml(SyncFilter value, XmlTextWriter xmlwriter)
		{
        	xmlwriter.WriteStartElement(value.GetType().Name);
        	
        	xmlwriter.WriteElementString("CategoriesSync", value.CategoriesSync.ToString());
        	// With null Categories no element is written, so reading it back leaves Categories
        	// untouched.
        	if(value.Categories != null)
        	{
        		xmlwriter.WriteElementString("Categories", value.Categories);
        	}
	        xmlwriter.WriteElementString("Private", value.Private.ToString());
	        xmlwriter.WriteElementString("NotPrivate", value.NotPrivate.ToString());
	        xmlwriter.WriteStartElement("Past");
	        xmlwriter.WriteAttributeString( "days", value.PastDays.ToString() );
	        xmlwriter.WriteString(value.Past.ToString());
	        xmlwriter.WriteEndElement();
			
			xmlwriter.WriteEndElement();
            
		}
		
    }
}
