using System;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
  [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
  [System.SerializableAttribute()]
  [System.Diagnostics.DebuggerStepThroughAttribute()]
  [System.ComponentModel.DesignerCategoryAttribute("code")]
  [System.Xml.Serialization.XmlTypeAttribute(Namespace = "http://www.irs.gov/efile")]
  public class ForeignAddressType
  {

    public string AddressLine1Txt;

    public string AddressLine2Txt;

    public string CityNm;

    public string ProvinceOrStateNm;

    public CountryType CountryCd;

    public string ForeignPostalCd;

    public ForeignAddressType(ForeignAddressGrp irsData)
    {
      AddressLine1Txt = irsData.AddressLine1Txt;
      AddressLine2Txt = irsData.AddressLine2Txt;
      CityNm = irsData.CityNm;
      ProvinceOrStateNm = irsData.ForeignProvinceNm;
      CountryCd = (CountryType)System.Enum.Parse(typeof(CountryType), irsData.CountryCd);
      ForeignPostalCd = irsData.ForeignPostalCd;
    }

    public ForeignAddressType()
    {
    }

    public bool ShouldSerializeAddressLine2Txt()
    {
      return !String.IsNullOrEmpty(AddressLine2Txt);
    }
  }
}
