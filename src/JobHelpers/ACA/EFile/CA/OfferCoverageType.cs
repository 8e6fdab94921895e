namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
    /// <summary>
    /// The offer-of-coverage codes of Form 1095-C line 14, named Item plus the code.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ftb.ca.gov/healthcare-informationreturns")]
    public enum OfferCoverageType
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1A")]
        Item1A,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1B")]
        Item1B,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1C")]
        Item1C,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1D")]
        Item1D,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1E")]
        Item1E,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1F")]
        Item1F,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1G")]
        Item1G,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1H")]
        Item1H,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1J")]
        Item1J,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1K")]
        Item1K,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1L")]
        Item1L,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1M")]
        Item1M,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1N")]
        Item1N,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1O")]
        Item1O,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1P")]
        Item1P,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1Q")]
        Item1Q,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1R")]
        Item1R,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1S")]
        Item1S,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1T")]
        Item1T,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("1U")]
        Item1U,
    }
}
