using System;
using System.Linq;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ftb.ca.gov/healthcare-informationreturns")]
  [System.Xml.Serialization.XmlRootAttribute("IRSForm1094B", Namespace = "http://www.ftb.ca.gov/healthcare-informationreturns", IsNullable = false)]
  public class IRSForm1094BType
  {

    public string TestScenarioId;

    public OriginalSubmittedTransmissionSubmissionType OriginalSubmittedInformation;

    public IRSForm1094BTypeFiler Filer;

    public string Form1095BCount;

    public SignatureType Signature;

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string documentId;

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string documentName;

    public IRSForm1094BType(Form1094BUpstreamDetail irsData) : this()
    {
      // using 1095 since it should have ResponsibleIndividualGrp by default UpstreamDetail contains a list of 1095
      if (irsData.Form1095BUpstreamDetail.Count == 0)
      {
        throw new System.MissingMemberException("1095B needed to determine original submission ID");
      }

      var taxpayerGroup = irsData.Form1095BUpstreamDetail.First();

      // there is evidence that taxpayer group contains a CorrectedReipientGroup but the ReplacedInd has not been set
      // if the OriginalSubmittedInfo group is null TFB does not process the records correctly, but it is the correct
      // value
      if (taxpayerGroup.CorrectedRecordRecipientGrp?.CorrectedUniqueRecordId != null
        && taxpayerGroup.CorrectedRecordRecipientGrp.CorrectedUniqueRecordId != "")
      {
        OriginalSubmittedInformation = new OriginalSubmittedTransmissionSubmissionType(taxpayerGroup.CorrectedRecordRecipientGrp.CorrectedUniqueRecordId);
      }

      Filer = new IRSForm1094BTypeFiler(irsData);

      Form1095BCount = irsData.Form1095BAttachedCnt.ToString();

      if (!String.IsNullOrEmpty(irsData.JuratSignaturePIN))
      {
        Signature = new SignatureType(irsData);
      }

      documentId = "1094B";
    }

    public IRSForm1094BType()
    {
      documentName = "IRSForm1094B";
    }
  }
}
