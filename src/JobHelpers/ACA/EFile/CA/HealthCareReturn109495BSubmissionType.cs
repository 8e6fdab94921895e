using System;
using System.Collections.Generic;
using System.Linq;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ftb.ca.gov/healthcare-informationreturns")]
  [System.Xml.Serialization.XmlRootAttribute("HealthCareReturn109495BSubmission", Namespace = "http://www.ftb.ca.gov/healthcare-informationreturns", IsNullable = false)]
  public class HealthCareReturn109495BSubmissionType
  {
    public HealthCareReturnHeaderType HealthCareReturnHeader;

    public IRSForm1094BType IRSForm1094B;

    [System.Xml.Serialization.XmlElement("IRSForm1095B")]
    public IRSForm1095BType[] IRSForm1095B;

    public HealthCareReturn109495BSubmissionType(Form1094BUpstreamDetail irsData)
    {
      HealthCareReturnHeader = new HealthCareReturnHeaderType
      {
        SubmissionId = irsData.SubmissionId.ToString(),
        Timestamp = Helpers.GetTimestamp(),

        documentId = "Header",
        TaxYear = irsData.TaxYr,
      };

      IRSForm1094B = new IRSForm1094BType(irsData);

      var taxpayerForms = new List<IRSForm1095BType>();
      foreach (var taxpayer in irsData.Form1095BUpstreamDetail)
      {
        try
        {
          taxpayerForms.Add(new IRSForm1095BType(taxpayer));
        }
        catch (System.Exception e)
        {
          throw new System.Exception(Helpers.GetResponsibleName(taxpayer.ResponsibleIndividualGrp).ToString(), e);
        }
      }

      IRSForm1095B = taxpayerForms.ToArray();
    }

    public HealthCareReturn109495BSubmissionType()
    {
    }
  }

}
