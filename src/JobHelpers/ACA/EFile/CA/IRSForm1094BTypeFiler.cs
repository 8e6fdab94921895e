using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.ftb.ca.gov/healthcare-informationreturns")]
  public class IRSForm1094BTypeFiler
  {

    public BusinessNameType BusinessName;

    public string EIN;

    [System.Xml.Serialization.XmlElementAttribute("ForeignAddress", typeof(ForeignAddressType))]
    [System.Xml.Serialization.XmlElementAttribute("USAddress", typeof(USAddressType))]
    public object Item;

    public IRSForm1094BTypeFilerContact Contact;

    public IRSForm1094BTypeFiler(Form1094BUpstreamDetail irsData)
    {
      BusinessName = new BusinessNameType(irsData.BusinessName);

      EIN = irsData.EmployerEIN;

      try
      {
        Item = Helpers.CaAddressTypeFromMailingAddressGrp(irsData.MailingAddressGrp);
      }
      catch(MissingFieldException)
      {
        throw new System.MissingFieldException($"Missing address field on Form1094BUpstreamDetail {BusinessName}");
      }

      Contact = new IRSForm1094BTypeFilerContact(irsData);
    }

    public IRSForm1094BTypeFiler()
    {
    }
  }
}
