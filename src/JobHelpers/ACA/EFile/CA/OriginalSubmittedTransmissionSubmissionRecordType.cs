using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ftb.ca.gov/healthcare-informationreturns")]
  public class OriginalSubmittedTransmissionSubmissionRecordType
  {

    public string ReceiptId;

    [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
    public string SubmissionId;

    [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
    public string RecordId;

    public OriginalSubmittedTransmissionSubmissionRecordType(string originalUniqueRecordId)
    {
      ReceiptId = Helpers.GetReceiptIdFromUniqueRecordId(originalUniqueRecordId);
      SubmissionId = Helpers.GetSubmissionIdFromUniqueRecordId(originalUniqueRecordId);
      RecordId = Helpers.GetRecordIdFromUniqueRecordId(originalUniqueRecordId);
    }

    public OriginalSubmittedTransmissionSubmissionRecordType()
    {
    }
  }
}
