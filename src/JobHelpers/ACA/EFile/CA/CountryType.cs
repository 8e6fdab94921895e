namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
    /// <summary>
    /// The IRS country codes that CompanyACAEFileUtility.CountryCodeFromCountryName gives.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.irs.gov/efile")]
    public enum CountryType
    {

        /// <remarks/>
        AS,

        /// <remarks/>
        BR,

        /// <remarks/>
        CA,

        /// <remarks/>
        CH,

        /// <remarks/>
        CO,

        /// <remarks/>
        DR,

        /// <remarks/>
        EI,

        /// <remarks/>
        ES,

        /// <remarks/>
        FR,

        /// <remarks/>
        GM,

        /// <remarks/>
        GT,

        /// <remarks/>
        IN,

        /// <remarks/>
        IT,

        /// <remarks/>
        JA,

        /// <remarks/>
        JM,

        /// <remarks/>
        KS,

        /// <remarks/>
        MX,

        /// <remarks/>
        NL,

        /// <remarks/>
        RP,

        /// <remarks/>
        SP,

        /// <remarks/>
        SZ,

        /// <remarks/>
        UK,

        /// <remarks/>
        VM,
    }
}
