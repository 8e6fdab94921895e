using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.ftb.ca.gov/healthcare-informationreturns")]
  public class IRSForm1095BTypeEmployerSponsoredCoverage
  {

    public BusinessNameType BusinessName;

    public string EIN;

    [System.Xml.Serialization.XmlElementAttribute("ForeignAddress", typeof(ForeignAddressType))]
    [System.Xml.Serialization.XmlElementAttribute("USAddress", typeof(USAddressType))]
    public object Item;

    public IRSForm1095BTypeEmployerSponsoredCoverage(ACASponsoringEmployerInfoGrp irsData)
    {
      BusinessName = new BusinessNameType(irsData.BusinessName);
      EIN = irsData.EIN;
      try
      {
        Item = Helpers.CaAddressTypeFromMailingAddressGrp(irsData.MailingAddressGrp);
      }
      catch(MissingFieldException)
      {
        throw new System.MissingFieldException($"Missing address field on 1095B ACASponsoringEmployerInfoGrp {BusinessName}");
      }
    }

    public IRSForm1095BTypeEmployerSponsoredCoverage()
    {
    }
  }
}
