/*
 * Defines the XML root that pairs an ACABusinessHeader with an ACATransmittalItem, such as the one
 * TransmittalItemBuilder returns, as the transmitter manifest.
 */
using System;
using System.Xml.Serialization;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
	[XmlRoot("ACAUIBusinessHeader", Namespace = "urn:us:gov:treasury:irs:msg:acauibusinessheader")]
	[Serializable]
	public class TransmittalManifest
	{
		/// <summary>
		/// Written as xsi:schemaLocation, a qualified attribute in the XML Schema instance
		/// namespace.
		/// </summary>
		[XmlAttribute(Form = System.Xml.Schema.XmlSchemaForm.Qualified, Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
		public string schemaLocation = "urn:us:gov:treasury:irs:msg:acauibusinessheader IRS-ACAUserInterfaceHeaderMessage.xsd";
		[XmlElement(Namespace = "urn:us:gov:treasury:irs:msg:acabusinessheader")]
		public ACABusinessHeader ACABusinessHeader { get; set; }
		public ACATransmittalItem ACATransmitterManifestReqDtl { get; set; }
	}
}
