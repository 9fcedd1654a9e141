/*
 * Static helpers for turning objects into XML and back through files or strings, reading one query
 * value from a URL, creating nested folders and testing a double against a small tolerance. The
 * file-based pair catches every exception, so failure shows only as null or an unwritten file,
 * while the string-based pair lets exceptions reach the caller.
 */
using System;
using System.IO;
using System.Web;
using System.Xml.Serialization;

namespace Zaltafen.Common
{
    public class UtilitiesZaltafen
    {
        
        /// <summary>
        /// A missing file or malformed XML ends in the empty catch, so the caller gets null.
        /// </summary>
        public static object DeserializeXml(string fileName, Type type)
        {
            try
            {
                XmlSerializer ser = new XmlSerializer(type);
                using (FileStream fs = new FileStream(fileName, FileMode.Open))
                {
                    return ser.Deserialize(fs);
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        public static bool IsDouble0(double value)
        {
            // The tolerance is absolute: 0.0005 counts as zero, 0.001 does not.
            return Math.Abs(value) < 0.001;
        }

        public static object DeserializeXml(Type type, string xmlString)
        {
            // Null or empty text returns null; other text that fails to parse throws.
            if (!string.IsNullOrEmpty(xmlString))
            {
                var xmlSerializer = new System.Xml.Serialization.XmlSerializer(type);
                var stringReader = new System.IO.StringReader(xmlString);
                return xmlSerializer.Deserialize(stringReader);
            }
            else
                return null;
        }

        public static string SerializeXml(object serializableObject)
        {
            XmlSerializer serializer = new XmlSerializer(serializableObject.GetType());
            StringWriter sw = new StringWriter();
            serializer.Serialize(sw, serializableObject);
            return sw.GetStringBuilder().ToString();
        }

        public static string GetUrlParameter(string url, string parameterName)
        {
            // Only text after the first '?' is parsed; without one, the whole string is read as
            // the query, so "a=1&b=2" works, and an absent name yields null.
            var urlQuery = System.Web.HttpUtility.ParseQueryString(url.Contains("?") ? url.Substring(url.IndexOf('?') + 1) : url);
            return urlQuery.Get(parameterName);
        }

        public static void CreateFolder(string path)
        {
            // Rebuilding the path one level at a time creates each missing ancestor in turn: for
            // C:\a\b it checks C:\, then C:\a\, then C:\a\b\.
            string[] levels = path.Split(new char[] { '\\' });
            string dir = "";
            for (int i = 0; i <= levels.Length - 1; i++)
            {
                dir = string.Concat(dir, levels[i] + "\\");
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
            }
        }

        public static void SerializeXml(object serializableObject, string path, bool deleteFileIfExist = false)
        {

            try
            {
                if (deleteFileIfExist)
                {
                    if (File.Exists(path))
                    {
                        System.IO.File.Delete(path);
                    }
                }

                // FileMode.Create overwrites an existing file; failures such as a missing folder
                // are swallowed.
                using (FileStream fs = new FileStream(path, FileMode.Create))
                {
                    var serializer = new XmlSerializer(serializableObject.GetType());
                    serializer.Serialize(fs, serializableObject);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
