/*
 * Root object of an upstream transmittal: a schema location plus its detail records.
 */
using System.Collections.Generic;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
  [System.SerializableAttribute]
  public class TransmittalUpstream
  {
    public string schemaLocation { get; set; }

    public List<UpstreamDetail> Details { get; set; }
  }
}
