using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.irs.gov/efile")]
  public class USAddressType
  {

    public string AddressLine1Txt;

    public string AddressLine2Txt;

    public string CityNm;

    public StateType StateAbbreviationCd;

    public string ZIPCd;

    public USAddressType(USAddressGrp irsData)
    {
      AddressLine1Txt = irsData.AddressLine1Txt;
      AddressLine2Txt = irsData.AddressLine2Txt;
      CityNm = irsData.CityNm;
      StateAbbreviationCd = (StateType)Enum.Parse(typeof(StateType), irsData.USStateCd);
      ZIPCd = irsData.USZIPCd.Substring(0, 5);
    }

    public USAddressType()
    {
    }

    public bool ShouldSerializeAddressLine2Txt()
    {
      return !String.IsNullOrEmpty(AddressLine2Txt);
    }
  }
}
