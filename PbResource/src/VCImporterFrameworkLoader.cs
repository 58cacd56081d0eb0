/*
 * Parses the embedded VCImporterFramework input XML through a FileLoader created once by the
 * static constructor. Each call reads the resource again and returns a new XmlDocument, so a
 * caller can modify its copy without affecting others.
 */
using System.IO;
using System.Xml;

namespace PbResource
{
    public class VCImporterFrameworkLoader
    {
        private static FileLoader loader;
        static VCImporterFrameworkLoader()
        {
            loader = new FileLoader();
        }

        public static XmlDocument GetVCImporterFrameworkInputDocument()
        {
            string path = "PbResource.VCImporterFramework.VCImporterFramework-InputFile.xml";
            StreamReader streamReader = loader.GetReadSource(path);
            string streamStr = streamReader.ReadToEnd();
            XmlDocument doc = new XmlDocument();
            doc.InnerXml = streamStr;
            streamReader.Close();
            streamReader.Dispose();
            return doc;
        }
    }
}
