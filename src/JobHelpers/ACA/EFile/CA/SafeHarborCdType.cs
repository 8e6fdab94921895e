namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
    /// <summary>
    /// The safe-harbor codes of Form 1095-C line 16, named Item plus the code.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ftb.ca.gov/healthcare-informationreturns")]
    public enum SafeHarborCdType
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2A")]
        Item2A,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2B")]
        Item2B,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2C")]
        Item2C,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2D")]
        Item2D,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2E")]
        Item2E,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2F")]
        Item2F,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2G")]
        Item2G,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2H")]
        Item2H,

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2I")]
        Item2I,
    }
}
