using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace SharpBoy
{
    static class ClassIO
    {
        /// <summary>
        /// Serializes and exports an object to file
        /// </summary>
        /// <param name="Object"></param>
        /// <param name="Filename"></param>
        public static void Export<T>(T Object, String Filename)
        {
            // Only IOExceptions are caught, and they are reported in the message log. Serializer
            // or access errors still reach the caller.
            try
            {
                // Create serializer
                XmlSerializer Serializer = new XmlSerializer(Object.GetType());
                
                // Serialize to file; the file is closed even when writing fails
                using (StreamWriter Stream = new StreamWriter(Filename))
                    Serializer.Serialize(Stream, Object);
            }
            catch (IOException e)
            {
                Program.AddMessage("Could not save " + Filename + ": " + e.Message, Color.Red);
            }
        }

        /// <summary>
        /// Deserializes an object from a file
        /// </summary>
        /// <param name="Filename"></param>
        public static T Import<T>(String Filename)
        {
            // Create serializer
            XmlSerializer Serializer = new XmlSerializer(typeof(T));

            // Deserialize from file
            using (StreamReader Stream = new StreamReader(Filename))
            using (XmlReader Reader = XmlReader.Create(Stream, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
            {
                // DTD processing is ignored and no resolver is set, so external entities are never
                // fetched.
                return (T)Serializer.Deserialize(Reader);
            }
        }
    }
}
