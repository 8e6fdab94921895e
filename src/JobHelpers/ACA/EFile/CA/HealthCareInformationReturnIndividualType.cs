using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ftb.ca.gov/healthcare-informationreturns")]
  public class HealthCareInformationReturnIndividualType
  {

    public string FirstName;

    public string MiddleName;

    public string LastName;

    public string Suffix;

    public HealthCareInformationReturnIndividualType(ACAPerson irsData)
    {
      FirstName = irsData.PersonFirstNm.Replace('-', ' ');
      LastName = irsData.PersonLastNm.Replace('-', ' ');
      MiddleName = irsData.PersonMiddleNm?.Replace('-', ' ');
      Suffix = irsData.SuffixNm;
    }

    public HealthCareInformationReturnIndividualType()
    {
    }

    public bool ShouldSerializeMiddleName()
    {
      return !String.IsNullOrEmpty(MiddleName);
    }

    public bool ShouldSerializeSuffix()
    {
      return !String.IsNullOrEmpty(Suffix);
    }

    public override string ToString()
    {
      return LastName + ", " + FirstName + " " + MiddleName + " " + Suffix;
    }
  }
}
