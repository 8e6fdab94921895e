/*
 * Writes an ACA business header as two XML elements through hand-written IXmlSerializable code:
 * UniqueTransmissionId goes in the namespace held in BaseNamespace, then Timestamp goes in the IRS
 * common namespace. ReadXml has an empty body and GetSchema returns null.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
    [Serializable]
    [XmlRoot(Namespace = "urn:us:gov:treasury:irs:msg:acabusinessheader")]
    public class ACABusinessHeader : IXmlSerializable
    {
        public string BaseNamespace { get; set; }

        public ACABusinessHeader()
        {
        }

        public string UniqueTransmissionId { get; set; }

        public string Timestamp { get; set; }

        public void WriteXml(XmlWriter writer)
        {
            writer.WriteElementString("UniqueTransmissionId", BaseNamespace, UniqueTransmissionId);
            writer.WriteElementString("Timestamp", "urn:us:gov:treasury:irs:common", Timestamp);
        }

        public void ReadXml(XmlReader reader)
        {
        }

        public XmlSchema GetSchema()
        {
            return null;
        }
    }
}
