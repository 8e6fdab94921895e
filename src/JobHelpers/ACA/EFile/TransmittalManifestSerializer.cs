/*
 * Writes a manifest object as XML. Its ACATransmitterManifestReqDtl member is placed in the
 * namespace given at construction, and that namespace is declared as the default next to fixed
 * IRS, XML Schema instance and security utility prefixes. Serializers are cached in a static
 * dictionary shared by all instances and keyed by the manifest's runtime type and that namespace.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Xml.Serialization;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
  public class TransmittalManifestSerializer
  {
    /// <summary>
    /// The concurrent dictionary lets instances on several threads share and fill the cache at
    /// once.
    /// </summary>
    private static readonly ConcurrentDictionary<Tuple<Type, string>, XmlSerializer> Serializers =
      new ConcurrentDictionary<Tuple<Type, string>, XmlSerializer>();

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
      // The override is registered against the runtime type, so the member must exist on whatever
      // subclass is passed. Its element keeps the name ACATransmitterManifestReqDtl but moves into
      // the detail namespace.
      xsoverrides.Add(manifest.GetType(), "ACATransmitterManifestReqDtl", xattr);

      var namespaces = new XmlSerializerNamespaces();
      namespaces.Add("", _detailNamespace);
      namespaces.Add("p", "urn:us:gov:treasury:irs:msg:acauibusinessheader");
      namespaces.Add("irs", "urn:us:gov:treasury:irs:common");
      namespaces.Add("acaBusHeader", "urn:us:gov:treasury:irs:msg:acabusinessheader");
      namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
      namespaces.Add("wsu", "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd");

      // A serializer built with overrides is not cached by the framework, so one is kept here per
      // manifest type and detail namespace.
      var serializer = Serializers.GetOrAdd(Tuple.Create(manifest.GetType(), _detailNamespace),
        k => new XmlSerializer(k.Item1, xsoverrides, null, null, k.Item2));
      serializer.Serialize(writer, manifest, namespaces);
    }
  }
}
