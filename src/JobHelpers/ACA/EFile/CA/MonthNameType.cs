namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ftb.ca.gov/healthcare-informationreturns")]
    public enum MonthNameType
    {

        /// <remarks/>
        January,

        /// <remarks/>
        February,

        /// <remarks/>
        March,

        /// <remarks/>
        April,

        /// <remarks/>
        May,

        /// <remarks/>
        June,

        /// <remarks/>
        July,

        /// <remarks/>
        August,

        /// <remarks/>
        September,

        /// <remarks/>
        October,

        /// <remarks/>
        November,

        /// <remarks/>
        December,
    }
}
