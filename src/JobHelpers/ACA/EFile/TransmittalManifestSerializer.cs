using System.IO;
using System.Xml.Serialization;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
  public class TransmittalManifestSerializer
  {
    private readonly string _detailNamespace;

    public TransmittalManifestSerializer(string detailNamespace)
    {
      _detailNamespace = detailNamespace;
    }

    public void Serialize(TransmittalManifest manifest, TextWriter writer)
    {
      var xsoverrides = new XmlAttributeOverrides();
      var xattr = new XmlAttributes();
      var xmlElementAttribute1 = new XmlElementAttribute { ElementName = "ACATransmitterManifestReqDtl", Namespace = _detailNamespace };

      xattr.XmlElements.Add(xmlElementAttribute1);
      // Renames and re-namespaces the manifest's ACATransmitterManifestReqDtl member; the manifest
      // type must have a member by that name.
      xsoverrides.Add(manifest.GetType(), "ACATransmitterManifestReqDtl", xattr);

      var namespaces = new XmlSerializerNamespaces();
      // Detail namespace is the default, leaving the other headers under fixed prefixes.
      namespaces.Add("", _detailNamespace);
      namespaces.Add("p", "urn:us:gov:treasury:irs:msg:acauibusinessheader");
      namespaces.Add("irs", "urn:us:gov:treasury:irs:common");
      namespaces.Add("acaBusHeader", "urn:us:gov:treasury:irs:msg:acabusinessheader");
      namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
      namespaces.Add("wsu", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd");

      // A serializer built with overrides is not cached by the framework, so each call builds a
      // new one.
      var serializer = new XmlSerializer(manifest.GetType(), xsoverrides, null, null, _detailNamespace);
      serializer.Serialize(writer, manifest, namespaces);
    }
  }
}
