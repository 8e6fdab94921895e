using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Utility
{
    /// <summary>
    /// A document for the documents portal to import: its fields (title, file, company, dates…)
    /// and its details (attributes, the employee it belongs to).
    /// </summary>
    public class DocumentPortalDocument
    {
        public List<DocumentPortalXmlNode> Nodes { get; } = new List<DocumentPortalXmlNode>();
        public List<DocumentPortalXmlNode> Details { get; } = new List<DocumentPortalXmlNode>();

        public void AddNode(string name, string value)
        {
            Nodes.Add(new DocumentPortalXmlNode(name, value));
        }
    }
}
