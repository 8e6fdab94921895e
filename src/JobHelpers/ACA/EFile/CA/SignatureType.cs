using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.ftb.ca.gov/healthcare-informationreturns")]
  public class SignatureType
  {
    public string JuratSignaturePIN;

    public string Title;

    [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
    public System.DateTime SignatureDate;

    [System.Xml.Serialization.XmlIgnoreAttribute()]
    public bool SignatureDateSpecified;

    public SignatureType(Form1094BUpstreamDetail irsData)
    {
      JuratSignaturePIN = irsData.JuratSignaturePIN;
      Title = irsData.PersonTitleTxt;
      SignatureDate = System.DateTime.Parse(irsData.SignatureDt);
      SignatureDateSpecified = true;
    }

    public SignatureType(Form1094CUpstreamDetail irsData)
    {
      JuratSignaturePIN = irsData.JuratSignaturePIN;
      Title = irsData.PersonTitleTxt;
      SignatureDate = System.DateTime.Parse(irsData.SignatureDt);
      SignatureDateSpecified = true;
    }

    public SignatureType()
    {
    }
  }
}
