/*
 * Writes an object to an XML file and reads one back with XmlSerializer, built from the type
 * argument T rather than the object's runtime type.
 */
using System.IO;
using System.Xml.Serialization;

namespace Bentley.Xfm.SymbologyIntegrator {
    /// <summary>Methods for serialization and deserialization.</summary>
    public static class XmlSerialization {
        public static string SerializeToFile<T>(T obj, string fullpath) {
            // FileMode.Create replaces any existing file; the stream closes before the read-back.
            using (FileStream stream = new FileStream(fullpath, FileMode.Create, FileAccess.Write, FileShare.None)) {
                new XmlSerializer(typeof(T)).Serialize(stream, obj);
            }
            // The XML as written, read back once the file is closed.
            return File.ReadAllText(fullpath);
        }

        public static T DeserializeFromFile<T>(string fullpath) {
            // A missing file throws, and FileShare.None fails while another handle holds it.
            using (FileStream stream = new FileStream(fullpath, FileMode.Open, FileAccess.Read, FileShare.None)) {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }
    }
}
