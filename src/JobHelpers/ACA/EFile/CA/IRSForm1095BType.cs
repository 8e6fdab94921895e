using System;
using System.Collections.Generic;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ftb.ca.gov/healthcare-informationreturns")]
  [System.Xml.Serialization.XmlRootAttribute("IRSForm1095B", Namespace = "http://www.ftb.ca.gov/healthcare-informationreturns", IsNullable = false)]
  public class IRSForm1095BType
  {
    [System.Xml.Serialization.XmlElementAttribute(DataType = "integer")]
    public string RecordId;

    public string TestScenarioId;

    public OriginalSubmittedTransmissionSubmissionRecordType OriginalSubmittedInformation;

    public DigitBooleanType CorrectedInd;

    public IRSForm1095BTypeResponsibleIndividual ResponsibleIndividual;

    public IRSForm1095BTypeEmployerSponsoredCoverage EmployerSponsoredCoverage;

    public IRSForm1095BTypeIssuerInformation IssuerInformation;

    [System.Xml.Serialization.XmlElementAttribute("CoveredIndividual")]
    public CoveredIndividualType[] CoveredIndividual;

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string documentId;

    [System.Xml.Serialization.XmlAttributeAttribute()]
    public string documentName;

    public IRSForm1095BType(Form1095BUpstreamDetail irsData) : this()
    {
      RecordId = irsData.RecordId.ToString();

      // there is evidence that taxpayer group contains a CorrectedReipientGroup but the ReplacedInd has not been set
      // if the OriginalSubmittedInfo group is null TFB does not process the records correctly, but it is the correct
      // value
      if (irsData.CorrectedRecordRecipientGrp?.CorrectedUniqueRecordId != null
        && irsData.CorrectedRecordRecipientGrp.CorrectedUniqueRecordId != "")
      {
        OriginalSubmittedInformation = new OriginalSubmittedTransmissionSubmissionRecordType(irsData.CorrectedRecordRecipientGrp.CorrectedUniqueRecordId);
      }

      CorrectedInd = (DigitBooleanType)System.Enum.Parse(typeof(DigitBooleanType), irsData.CorrectedInd);

      ResponsibleIndividual = new IRSForm1095BTypeResponsibleIndividual(irsData.ResponsibleIndividualGrp);

      if (irsData.SponsoringEmployerInfoGrp != null)
      {
        EmployerSponsoredCoverage = new IRSForm1095BTypeEmployerSponsoredCoverage(irsData.SponsoringEmployerInfoGrp);
      }

      IssuerInformation = new IRSForm1095BTypeIssuerInformation(irsData.IssuerInfoGrp);

      if (irsData.CoveredIndividualGrp != null && irsData.CoveredIndividualGrp.Count > 0)
      {
        var coverList = new List<CoveredIndividualType>();
        foreach (var member in irsData.CoveredIndividualGrp)
        {
          coverList.Add(new CoveredIndividualType(member));
        }
        CoveredIndividual = coverList.ToArray();
      }

      documentId = "1095B-" + RecordId;
    }

    public IRSForm1095BType()
    {
      documentName = "IRSForm1095B";
    }
  }
}
