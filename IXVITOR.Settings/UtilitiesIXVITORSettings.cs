/*
 * Loads an object of the given type from an XML file with XmlSerializer and returns null instead
 * of throwing on any exception, such as a missing file or malformed XML.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace IXVITOR.Settings
{
    public class UtilitiesIXVITORSettings
    {
        public static object DeserializeXml(string fileName, Type type)
        {
            XmlSerializer ser;

            try
            {
                ser = new XmlSerializer(type);
                using (FileStream myFileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
                {
                    return ser.Deserialize(myFileStream);
                }
            }
            catch (Exception)
            {
                // do nothing, return null
            }

            return null;
        }
    }
}
