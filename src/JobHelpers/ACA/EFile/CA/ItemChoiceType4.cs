namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://api.ftb.ca.gov/fx_2021", IncludeInSchema=false)]
    public enum ItemChoiceType4
    {

        /// <remarks/>
        ForeignPhone,

        /// <remarks/>
        Phone,
    }
}
