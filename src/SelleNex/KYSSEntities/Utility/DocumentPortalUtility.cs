using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace SelleNex.KYSSEntities.Utility
{
    /// <summary>
    /// Writes the files that the documents portal imports.
    /// </summary>
    public static class DocumentPortalUtility
    {
        /// <summary>
        /// The document's import XML: a Document element with one element per field and per
        /// detail, each detail with its child elements.
        /// </summary>
        public static StringBuilder GetDocumentXML(DocumentPortalDocument document)
        {
            var xml = new StringBuilder();
            using (var writer = XmlWriter.Create(xml, new XmlWriterSettings { Indent = true, OmitXmlDeclaration = true }))
            {
                writer.WriteStartElement("Document");
                WriteNodes(writer, document.Nodes);
                WriteNodes(writer, document.Details);
                writer.WriteEndElement();
            }
            return xml;
        }

        private static void WriteNodes(XmlWriter writer, List<DocumentPortalXmlNode> nodes)
        {
            foreach (var node in nodes)
            {
                writer.WriteStartElement(node.Name);
                if (!string.IsNullOrEmpty(node.Value))
                {
                    writer.WriteString(node.Value);
                }
                WriteNodes(writer, node.Children);
                writer.WriteEndElement();
            }
        }
    }
}
