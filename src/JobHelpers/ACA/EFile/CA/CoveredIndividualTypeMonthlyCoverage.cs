namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA {
    using System;
    using System.Xml.Serialization;
    using System.Diagnostics;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ftb.ca.gov/healthcare-informationreturns")]
    public class CoveredIndividualTypeMonthlyCoverage {
        
        public DigitBooleanType JanuaryCoverage;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool JanuaryCoverageSpecified;
        
        public DigitBooleanType FebruaryCoverage;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool FebruaryCoverageSpecified;
        
        public DigitBooleanType MarchCoverage;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MarchCoverageSpecified;
        
        public DigitBooleanType AprilCoverage;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AprilCoverageSpecified;
        
        public DigitBooleanType MayCoverage;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool MayCoverageSpecified;
        
        public DigitBooleanType JuneCoverage;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool JuneCoverageSpecified;
        
        public DigitBooleanType JulyCoverage;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool JulyCoverageSpecified;
        
        public DigitBooleanType AugustCoverage;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AugustCoverageSpecified;
        
        public DigitBooleanType SeptemberCoverage;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool SeptemberCoverageSpecified;
        
        public DigitBooleanType OctoberCoverage;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool OctoberCoverageSpecified;
        
        public DigitBooleanType NovemberCoverage;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool NovemberCoverageSpecified;
        
        public DigitBooleanType DecemberCoverage;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DecemberCoverageSpecified;

        public CoveredIndividualTypeMonthlyCoverage(CoveredIndividualMonthlyIndGrp irsData)
        {
            if (!string.IsNullOrEmpty(irsData.JanuaryInd))
            {
                JanuaryCoverageSpecified = true;
                JanuaryCoverage = (DigitBooleanType)Enum.Parse(typeof(DigitBooleanType), irsData.JanuaryInd);
            }
            if (!string.IsNullOrEmpty(irsData.FebruaryInd))
            {
                FebruaryCoverageSpecified = true;
                FebruaryCoverage = (DigitBooleanType)Enum.Parse(typeof(DigitBooleanType), irsData.FebruaryInd);
            }
            if (!string.IsNullOrEmpty(irsData.MarchInd))
            {
                MarchCoverageSpecified = true;
                MarchCoverage = (DigitBooleanType)Enum.Parse(typeof(DigitBooleanType), irsData.MarchInd);
            }
            if (!string.IsNullOrEmpty(irsData.AprilInd))
            {
                AprilCoverageSpecified = true;
                AprilCoverage = (DigitBooleanType)Enum.Parse(typeof(DigitBooleanType), irsData.AprilInd);
            }
            if (!string.IsNullOrEmpty(irsData.MayInd))
            {
                MayCoverageSpecified = true;
                MayCoverage = (DigitBooleanType)Enum.Parse(typeof(DigitBooleanType), irsData.MayInd);
            }
            if (!string.IsNullOrEmpty(irsData.JuneInd))
            {
                JuneCoverageSpecified = true;
                JuneCoverage = (DigitBooleanType)Enum.Parse(typeof(DigitBooleanType), irsData.JuneInd);
            }
            if (!string.IsNullOrEmpty(irsData.JulyInd))
            {
                JulyCoverageSpecified = true;
                JulyCoverage = (DigitBooleanType)Enum.Parse(typeof(DigitBooleanType), irsData.JulyInd);
            }
            if (!string.IsNullOrEmpty(irsData.AugustInd))
            {
                AugustCoverageSpecified = true;
                AugustCoverage = (DigitBooleanType)Enum.Parse(typeof(DigitBooleanType), irsData.AugustInd);
            }
            if (!string.IsNullOrEmpty(irsData.SeptemberInd))
            {
                SeptemberCoverageSpecified = true;
                SeptemberCoverage = (DigitBooleanType)Enum.Parse(typeof(DigitBooleanType), irsData.SeptemberInd);
            }
            if (!string.IsNullOrEmpty(irsData.OctoberInd))
            {
                OctoberCoverageSpecified = true;
                OctoberCoverage = (DigitBooleanType)Enum.Parse(typeof(DigitBooleanType), irsData.OctoberInd);
            }
            if (!string.IsNullOrEmpty(irsData.NovemberInd))
            {
                NovemberCoverageSpecified = true;
                NovemberCoverage = (DigitBooleanType)Enum.Parse(typeof(DigitBooleanType), irsData.NovemberInd);
            }
            if (!string.IsNullOrEmpty(irsData.DecemberInd))
            {
                DecemberCoverageSpecified = true;
                DecemberCoverage = (DigitBooleanType)Enum.Parse(typeof(DigitBooleanType), irsData.DecemberInd);
            }
        }

        public CoveredIndividualTypeMonthlyCoverage()
        {
        }
    }
}
