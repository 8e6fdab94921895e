using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ftb.ca.gov/healthcare-informationreturns")]
  public class OriginalSubmittedTransmissionSubmissionType
  {
    public string ReceiptId;

    [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
    public string SubmissionId;

    public OriginalSubmittedTransmissionSubmissionType(string originalUniqueRequestId)
    {
      ReceiptId = Helpers.GetReceiptIdFromUniqueRecordId(originalUniqueRequestId);
      SubmissionId = Helpers.GetSubmissionIdFromUniqueRecordId(originalUniqueRequestId);
    }

    public OriginalSubmittedTransmissionSubmissionType()
    {
    }
  }
}
