namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ftb.ca.gov/healthcare-informationreturns", IncludeInSchema=false)]
    public enum ItemChoiceType
    {

        /// <remarks/>
        ForeignPhone,

        /// <remarks/>
        Phone,
    }
}
