using System;
using System.Collections.Generic;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ftb.ca.gov/healthcare-informationreturns")]
  [System.Xml.Serialization.XmlRootAttribute("HealthCareReturn109495BTransmission", Namespace = "http://www.ftb.ca.gov/healthcare-informationreturns", IsNullable = false)]
  public class HealthCareReturn109495BTransmissionType
  {
    [System.Xml.Serialization.XmlElementAttribute("HealthCareReturn109495BSubmission")]
    public HealthCareReturn109495BSubmissionType[] HealthCareReturn109495BSubmission;

    [System.Xml.Serialization.XmlAttribute()]
    public HealthCareReturn109495BTransmissionTypeSchemaVersion schemaVersion;
    public HealthCareReturn109495BTransmissionType(List<UpstreamDetail> irsData)
    {
      schemaVersion = HealthCareReturn109495BTransmissionTypeSchemaVersion.InformationReturns_v20;

      var submissionList = new List<HealthCareReturn109495BSubmissionType>();
      foreach (var record in irsData)
      {
        submissionList.Add(new HealthCareReturn109495BSubmissionType((Form1094BUpstreamDetail)record));
      }

      HealthCareReturn109495BSubmission = submissionList.ToArray();
    }

    public HealthCareReturn109495BTransmissionType()
    {
    }
  }
}
