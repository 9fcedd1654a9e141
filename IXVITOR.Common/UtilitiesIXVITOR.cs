/*
 * Static helpers for emptying a folder, reading and writing XML through XmlSerializer, turning
 * objects into DataTable rows and a column back into a list, and checking that a web address
 * answers. XML text is written through StringWriterUtf8 so that it is declared as UTF-8. None of
 * the methods keeps state between calls.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Xml.Serialization;
using IXVITOR.Common.Override;
using IXVITOR.Common.Utilities;

// ReSharper disable once CheckNamespace
namespace IXVITOR.Common
{
    public class UtilitiesIXVITOR
    {
        /// <summary>
        /// Empties the folder but keeps the folder itself; a missing folder makes GetFiles throw.
        /// </summary>
        public static void DeleteAll(string folder)
        {
            var directory = new DirectoryInfo(folder);
            foreach (var file in directory.GetFiles())
            {
                file.Delete();
            }
            foreach (var subDirecory in directory.GetDirectories())
            {
                subDirecory.Delete(true);
            }
        }
        public static object DeserializeXml(string fileName, Type type)
        {
            // Any failure, such as a missing file or XML that does not match the type, is
            // swallowed and yields null.
            try
            {
                var xmlSerializer = new XmlSerializer(type);
                using (var fs = new FileStream(fileName, FileMode.Open))
                {
                    return xmlSerializer.Deserialize(fs);
                }
            }
            catch (Exception)
            { 
            }
            return null;
        }
        public static object DeserializeXmlFromString(Type type, string objectData)
        {
            var xmlSerializer = new XmlSerializer(type);
            object result;
            using (TextReader reader = new StringReader(objectData))
            {
                result = xmlSerializer.Deserialize(reader);
            }
            return result;
        }

        public static DataTable ConvertToDataTable<TSource>(IEnumerable<TSource> source)
        {
            // Properties whose type name starts with System.Collections.Generic.ICollection are
            // left out. Names of 39 characters or fewer pass without reaching the 38-character
            // Substring.
            var props =
                typeof(TSource).GetProperties()
                    .Where(
                        x =>
                            x.PropertyType.FullName.Length <= 39 ||
                            x.PropertyType.FullName.Substring(0, 38) !=
                            "System.Collections.Generic.ICollection");
           

            var dt = new DataTable();
            // Each remaining property becomes a column of its own type, and each item becomes a
            // row with its values in the same property order.
            dt.Columns.AddRange(props.Select(p => new DataColumn(p.Name, p.PropertyType)).ToArray());
            source.ToList()
                .ForEach(
                    i => dt.Rows.Add(props.Select(p => p.GetValue(i, null)).ToArray()));

            return dt;
        }

        public static string SerializeXml(object serializableObject)
        {
            // Because the writer reports UTF-8, the XML declaration says utf-8 instead of utf-16.
            XmlSerializer xs = new XmlSerializer(serializableObject.GetType());
            var sw = new StringWriterUtf8();
            xs.Serialize(sw, serializableObject);
            return sw.GetStringBuilder().ToString();
        }

        public static List<string> DataTableToList(DataTable table, string fieldName)
        {
            var list = new List<string>();
            foreach (var row in table.Rows.Cast<DataRow>())
            {
                // The cast expects every cell in this column to hold a string.
                list.Add((string)row[fieldName]);
            }
            return list;
        }
        public static bool CheckForInternetConnection()
        {
            try
            {
                using (var client = new WebClient())
                // The CONNECTION_CHECK_URL environment variable points the check elsewhere (e.g. the local server).
                using (client.OpenRead(Environment.GetEnvironmentVariable("CONNECTION_CHECK_URL") ?? "http://clients3.google.com/generate_204"))
                    return true;
            }
            catch
            {
                // Any exception while opening the address counts as no connection.
                return false;
            }
        }
    }
}
