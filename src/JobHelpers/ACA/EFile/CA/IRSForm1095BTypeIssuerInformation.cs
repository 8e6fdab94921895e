using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.ftb.ca.gov/healthcare-informationreturns")]
  public class IRSForm1095BTypeIssuerInformation
  {

    public BusinessNameType BusinessName;

    public string EIN;

    [System.Xml.Serialization.XmlElementAttribute("ForeignAddress", typeof(ForeignAddressType))]
    [System.Xml.Serialization.XmlElementAttribute("USAddress", typeof(USAddressType))]
    public object Item;

    [System.Xml.Serialization.XmlElementAttribute("ContactForeignPhone", typeof(string))]
    [System.Xml.Serialization.XmlElementAttribute("ContactPhone", typeof(string))]
    [System.Xml.Serialization.XmlChoiceIdentifierAttribute("Item1ElementName")]
    public string Item1;

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public Item1ChoiceType Item1ElementName;

    public IRSForm1095BTypeIssuerInformation(ACAIssuerInfoGrp irsData)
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

      Item1 = irsData.ContactPhoneNum;
      if (Helpers.IsForeignPhoneNumber(Item1))
      {
        Item1ElementName = Item1ChoiceType.ContactForeignPhone;
        return;
      }

      Item1ElementName = Item1ChoiceType.ContactPhone;
    }

    public IRSForm1095BTypeIssuerInformation()
    {
    }
  }
}
