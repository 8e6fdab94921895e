namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA
{
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ftb.ca.gov/healthcare-informationreturns")]
    public enum HealthCareReturn109495CTransmissionTypeSchemaVersion
    {

        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("InformationReturns_v2.0")]
        InformationReturns_v20,
    }
}
