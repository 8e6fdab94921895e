using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.ftb.ca.gov/healthcare-informationreturns")]
  public class IRSForm1095BTypeResponsibleIndividual
  {

    [System.Xml.Serialization.XmlElementAttribute("BusinessName", typeof(BusinessNameType))]
    [System.Xml.Serialization.XmlElementAttribute("IndividualName", typeof(HealthCareInformationReturnIndividualType))]
    public object Item;

    [System.Xml.Serialization.XmlElementAttribute("DateOfBirth", typeof(System.DateTime), DataType = "date")]
    [System.Xml.Serialization.XmlElementAttribute("TIN", typeof(string))]
    public object Item1;

    [System.Xml.Serialization.XmlElementAttribute("ForeignAddress", typeof(ForeignAddressType))]
    [System.Xml.Serialization.XmlElementAttribute("USAddress", typeof(USAddressType))]
    public object Item2;

    public string HealthCoverageOrigin;

    public IRSForm1095BTypeResponsibleIndividual(ACAResponsibleIndividualGrp irsData)
    {
      try
      {
        Item = Helpers.GetResponsibleName(irsData);
      }
      catch (System.MissingFieldException)
      {
        throw new System.MissingFieldException("Missing responsible name on 1095B ACAResponsibleIndividualGrp");
      }

      if (irsData.ShouldSerializeTIN())
      {
        Item1 = irsData.TIN;
      }
      else if (irsData.ShouldSerializeBirthDt())
      {
        Item1 = System.DateTime.Parse(irsData.BirthDt);
      }
      else
      {
        throw new System.MissingFieldException("Missing TIN and birth date on 1095B ACAResponsibleIndividualGrp");
      }

      try
      {
        Item2 = Helpers.CaAddressTypeFromMailingAddressGrp(irsData.MailingAddressGrp);
      }
      catch(MissingFieldException)
      {
        throw new System.MissingFieldException($"Missing address field on 1095B ACAResponsibleIndividualGrp {Item}");
      }

      HealthCoverageOrigin = irsData.HealthCoverageOriginCd;
    }

    public IRSForm1095BTypeResponsibleIndividual()
    {
    }
  }
}
