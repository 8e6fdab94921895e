namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="https://api.ftb.ca.gov/fx_2021")]
    public enum FormType
    {

        /// <remarks/>
        IRS10941095B,

        /// <remarks/>
        IRS10941095C,
    }
}
