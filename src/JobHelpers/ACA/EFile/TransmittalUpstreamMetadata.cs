/*
 * Describes the root element and its namespace, the schema location, and the element name and type
 * used for each detail.
 */
using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
  public abstract class TransmittalUpstreamMetadata
  {
    public abstract string SchemaLocation { get; }

    public abstract string RootElementName { get; }

    public abstract string RootNamespace { get; }

    public abstract string DetailElementName { get; }

    public abstract Type DetailElementType { get; }
  }
}
