using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.ftb.ca.gov/healthcare-informationreturns")]
  public class IRSForm1094BTypeFilerContact
  {

    public HealthCareInformationReturnIndividualType Name;

    [System.Xml.Serialization.XmlElementAttribute("ForeignPhone", typeof(string))]
    [System.Xml.Serialization.XmlElementAttribute("Phone", typeof(string))]
    [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
    public string Item;

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public ItemChoiceType ItemElementName;

    public IRSForm1094BTypeFilerContact(Form1094BUpstreamDetail irsData)
    {
      Name = new HealthCareInformationReturnIndividualType(irsData.ContactNameGrp);

      Item = irsData.ContactPhoneNum;
      if (Helpers.IsForeignPhoneNumber(Item))
      {
        ItemElementName = ItemChoiceType.ForeignPhone;
        return;
      }

      ItemElementName = ItemChoiceType.Phone;
    }

    public IRSForm1094BTypeFilerContact()
    {
    }
  }
}
