using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.irs.gov/efile")]
  public class BusinessNameType
  {

    public string BusinessNameLine1Txt;

    public string BusinessNameLine2Txt;

    public BusinessNameType(ACABusinessName irsData)
    {
      BusinessNameLine1Txt = irsData.BusinessNameLine1Txt;
      BusinessNameLine2Txt = irsData.BusinessNameLine2Txt;
    }

    public BusinessNameType()
    {
    }

    public bool ShouldSerializeBusinessNameLine2Txt()
    {
      return !String.IsNullOrEmpty(BusinessNameLine2Txt);
    }

    /// <summary>
    /// provides a flat string repersenting the visible name that is kind of easier to work with in c#
    /// </summary>
    public override string ToString()
    {
      return BusinessNameLine1Txt + Environment.NewLine + BusinessNameLine2Txt;
    }
  }
}
