using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Utility
{
    /// <summary>
    /// An element of a documents portal import file: its name, its text and its child elements.
    /// </summary>
    public class DocumentPortalXmlNode
    {
        public DocumentPortalXmlNode(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }
        public List<DocumentPortalXmlNode> Children { get; } = new List<DocumentPortalXmlNode>();

        public void AddChildNode(string name, string value)
        {
            Children.Add(new DocumentPortalXmlNode(name, value));
        }

        public void AddNode(string name, string value)
        {
            AddChildNode(name, value);
        }
    }
}
