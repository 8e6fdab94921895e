/*
 * Supplies per-form constants for TransmittalUpstreamMetadata, with one subclass for 1094/1095-C
 * and one for 1094/1095-B. Each gives the schema location, the root element name and namespace,
 * and the name and CLR type of the detail element.
 */
using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
	public class Form109495CTransmittalUpstreamMetadata : TransmittalUpstreamMetadata
	{
		public override string SchemaLocation { get; } = "urn:us:gov:treasury:irs:msg:form1094-1095Ctransmitterupstreammessage IRS-Form1094-1095BTransmitterUpstreamMessage.xsd";
		public override string RootElementName { get; } = "Form109495CTransmittalUpstream";
		public override string RootNamespace { get; } = "urn:us:gov:treasury:irs:msg:form1094-1095Ctransmitterupstreammessage";
		public override string DetailElementName { get; } = "Form1094CUpstreamDetail";
		/// <summary>
		/// DetailElementType pairs the C detail element name with Form1094CUpstreamDetail, just as
		/// the B subclass pairs its element with Form1094BUpstreamDetail.
		/// </summary>
		public override Type DetailElementType { get; } = typeof(Form1094CUpstreamDetail);
	}

	public class Form109495BTransmittalUpstreamMetadata : TransmittalUpstreamMetadata
	{
		public override string SchemaLocation { get; } = "urn:us:gov:treasury:irs:msg:form1094-1095Btransmitterupstreammessage IRS-Form1094-1095BTransmitterUpstreamMessage.xsd";
		public override string RootElementName { get; } = "Form109495BTransmittalUpstream";
		public override string RootNamespace { get; } = "urn:us:gov:treasury:irs:msg:form1094-1095Btransmitterupstreammessage";
		public override string DetailElementName { get; } = "Form1094BUpstreamDetail";
		public override Type DetailElementType { get; } = typeof(Form1094BUpstreamDetail);
	}
}
