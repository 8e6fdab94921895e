using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ftb.ca.gov/healthcare-informationreturns")]
  public class CoveredIndividualType
  {

    public HealthCareInformationReturnIndividualType Name;

    [System.Xml.Serialization.XmlElementAttribute("DateOfBirth", typeof(System.DateTime), DataType = "date")]
    [System.Xml.Serialization.XmlElementAttribute("SSN", typeof(string))]
    public object Item;

    [System.Xml.Serialization.XmlElementAttribute("EntireYearCoverage", typeof(DigitBooleanType))]
    [System.Xml.Serialization.XmlElementAttribute("MonthlyCoverage", typeof(CoveredIndividualTypeMonthlyCoverage))]
    public object Item1;

    public CoveredIndividualType(CoveredIndividualGrp irsData)
    {
      Name = new HealthCareInformationReturnIndividualType(irsData.CoveredIndividualName);

      if (irsData.ShouldSerializeSSN())
      {
        Item = irsData.SSN;
      }
      else if (irsData.ShouldSerializeBirthDt())
      {
        Item = System.DateTime.Parse(irsData.BirthDt);
      }
      else
      {
        throw new System.MissingFieldException("Missing TIN and birth date on CoveredIndividualGrp");
      }

      if (irsData.ShouldSerializeCoveredIndividualAnnualInd())
      {
        Item1 = DigitBooleanType.Item1;
      }
      else
      {
        Item1 = new CoveredIndividualTypeMonthlyCoverage(irsData.CoveredIndividualMonthlyIndGrp);
      }
    }

    public CoveredIndividualType()
    {
    }
  }
}
