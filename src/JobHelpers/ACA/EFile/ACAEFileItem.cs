/*
 * Base record that carries a numeric record id and a tax year string.
 */
using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
  [Serializable]
  public abstract class ACAEFileItem
  {
    public int RecordId { get; set; }

    public string TaxYr { get; set; }
  }
}
