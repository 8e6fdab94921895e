/*
 * Common base for the detail records held in a transmittal upstream.
 */
using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
  [Serializable]
  public abstract class UpstreamDetail
  {

  }
}
