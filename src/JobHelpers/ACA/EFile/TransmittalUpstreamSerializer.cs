/*
 * Writes a transmittal upstream as XML. The metadata supplies the root element, the detail element
 * name and the detail type, and the details go into a tax-year namespace derived from the form
 * year. Serialize stamps the schema location, builds the overrides and prefixes, then gets a
 * serializer from a static cache.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
  public class TransmittalUpstreamSerializer
  {
    /// <summary>
    /// The key holds every value that shapes the overrides and the root. Schema location is left
    /// out because it only changes a written value.
    /// </summary>
    private static readonly ConcurrentDictionary<Tuple<Type, string, string, string, Type, string>, XmlSerializer> _serializerCache =
      new ConcurrentDictionary<Tuple<Type, string, string, string, Type, string>, XmlSerializer>();

    private readonly string _detailNamespace;

    public TransmittalUpstreamSerializer(int formYear)
    {
      var baseYear = new System.DateTime(formYear, 1, 1);
      // The year is cut to two digits, so 2019 gives the suffix ty19. A formYear outside 1 to 9999
      // makes the DateTime constructor throw.
      _detailNamespace = "urn:us:gov:treasury:irs:ext:aca:air:ty" + baseYear.ToString("yy");
    }

    public void Serialize(TransmittalUpstream upstream, TransmittalUpstreamMetadata metadata, TextWriter writer)
    {
      // This changes the caller's object, and the value stays set after the call.
      upstream.schemaLocation = metadata.SchemaLocation;

      var root = new XmlRootAttribute
      {
        ElementName = metadata.RootElementName,
        Namespace = metadata.RootNamespace,
      };

      var xsoverrides = new XmlAttributeOverrides();
      xsoverrides.Add(upstream.GetType(), "schemaLocation", BuildSchemaLocationAttributeAttribute());
      xsoverrides.Add(upstream.GetType(), "Details", BuildDetailsElementAttribute(metadata));

      var namespaces = new XmlSerializerNamespaces();
      namespaces.Add("", _detailNamespace);
      namespaces.Add("irs", "urn:us:gov:treasury:irs:common");
      namespaces.Add("xsi", "http://www.w3.org/2001/XMLSchema-instance");
      namespaces.Add("n1", metadata.RootNamespace);

      var cacheKey = Tuple.Create(upstream.GetType(), metadata.RootElementName, metadata.RootNamespace,
        metadata.DetailElementName, metadata.DetailElementType, _detailNamespace);
      var serializer = _serializerCache.GetOrAdd(cacheKey,
        _ => new XmlSerializer(upstream.GetType(), xsoverrides, null, root, _detailNamespace));
      serializer.Serialize(writer, upstream, namespaces);
    }

    private XmlAttributes BuildSchemaLocationAttributeAttribute()
    {
      var xattr = new XmlAttributes();
      // Qualifying the attribute in the XML Schema instance namespace makes it appear as
      // xsi:schemaLocation.
      var attrNamspcAssignment = new XmlAttributeAttribute
      {
        Form = XmlSchemaForm.Qualified,
        Namespace = "http://www.w3.org/2001/XMLSchema-instance",
      };

      xattr.XmlAttribute = attrNamspcAssignment;
      return xattr;
    }

    private XmlAttributes BuildDetailsElementAttribute(TransmittalUpstreamMetadata metadata)
    {
      var xattr = new XmlAttributes();
      // With an element override the list gets no wrapper element. Each item is written directly
      // as a DetailElementName element in the detail namespace.
      var detailElement = new XmlElementAttribute
      {
        ElementName = metadata.DetailElementName,
        Type = metadata.DetailElementType,
        Namespace = _detailNamespace,
      };

      xattr.XmlElements.Add(detailElement);
      return xattr;
    }
  }
}
