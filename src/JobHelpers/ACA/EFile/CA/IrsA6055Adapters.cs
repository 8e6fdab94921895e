namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile.CA {
    using System;
    using System.Linq;
    using System.Xml.Serialization;
    using System.Diagnostics;
    using System.Collections.Generic;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ftb.ca.gov/healthcare-informationreturns")]
    [System.Xml.Serialization.XmlRootAttribute("HealthCareReturn109495CTransmission", Namespace="http://www.ftb.ca.gov/healthcare-informationreturns", IsNullable=false)]
    public class HealthCareReturn109495CTransmissionType {
        
        [System.Xml.Serialization.XmlElementAttribute("HealthCareReturn109495CSubmission")]
        public HealthCareReturn109495CSubmissionType[] HealthCareReturn109495CSubmission;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public HealthCareReturn109495CTransmissionTypeSchemaVersion schemaVersion;

        public HealthCareReturn109495CTransmissionType(List<UpstreamDetail> irsData) {
            schemaVersion = HealthCareReturn109495CTransmissionTypeSchemaVersion.InformationReturns_v20;
            List<HealthCareReturn109495CSubmissionType> submissions = new List<HealthCareReturn109495CSubmissionType>();
            foreach (Form1094CUpstreamDetail detail in irsData)
            {
                submissions.Add(new HealthCareReturn109495CSubmissionType(detail));
            }

            HealthCareReturn109495CSubmission = submissions.ToArray();
        }

        public HealthCareReturn109495CTransmissionType() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ftb.ca.gov/healthcare-informationreturns")]
    [System.Xml.Serialization.XmlRootAttribute("HealthCareReturn109495CSubmission", Namespace="http://www.ftb.ca.gov/healthcare-informationreturns", IsNullable=false)]
    public class HealthCareReturn109495CSubmissionType {
        
        public HealthCareReturnHeaderType HealthCareReturnHeader;
        
        public IRSForm1094CType IRSForm1094C;
        
        [System.Xml.Serialization.XmlElementAttribute("IRSForm1095C")]
        public IRSForm1095CType[] IRSForm1095C;

        public HealthCareReturn109495CSubmissionType(Form1094CUpstreamDetail irsData) {
            this.HealthCareReturnHeader = new HealthCareReturnHeaderType
            {
                SubmissionId=irsData.SubmissionId.ToString(), 
                Timestamp = Helpers.GetTimestamp(), 
                documentId="Header",
                TaxYear = irsData.TaxYr
            };
            
            this.IRSForm1094C = new IRSForm1094CType(irsData);

            List<IRSForm1095CType> form1095CSubmissions = new List<IRSForm1095CType>();
            foreach (Form1095CUpstreamDetail formDetail in irsData.Form1095CUpstreamDetail)
            {
                try
                {
                    form1095CSubmissions.Add(new IRSForm1095CType(formDetail));
                }
                catch (Exception ex)
                {
                    throw new Exception(formDetail.EmployeeInfoGrp.OtherCompletePersonName.ToString(), ex);
                }
            }

            IRSForm1095C = form1095CSubmissions.ToArray();
        }

        public HealthCareReturn109495CSubmissionType() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ftb.ca.gov/healthcare-informationreturns")]
    [System.Xml.Serialization.XmlRootAttribute("IRSForm1094C", Namespace="http://www.ftb.ca.gov/healthcare-informationreturns", IsNullable=false)]
    public class IRSForm1094CType {
        
        public string TestScenarioId;
        
        public OriginalSubmittedTransmissionSubmissionType OriginalSubmittedInformation;
        
        public DigitBooleanType CorrectedInd;
        
        public IRSForm1094CTypeEmployerInformation EmployerInformation;
        
        public string Form1095CCount;
        
        public DigitBooleanType AuthoritativeTransmittal;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AuthoritativeTransmittalSpecified;
        
        public IRSForm1094CTypeALEMemberInformation ALEMemberInformation;
        
        public SignatureType Signature;
        
        public IRSForm1094CTypeALEMemberCoverage ALEMemberCoverage;
        
        [System.Xml.Serialization.XmlElementAttribute("OtherALEMember")]
        public IRSForm1094CTypeOtherALEMember[] OtherALEMember;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string documentId;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string documentName;
        public IRSForm1094CType(Form1094CUpstreamDetail irsData) : this() {
            if (irsData.Form1095CUpstreamDetail.Count==0)
            {
                throw new MissingMemberException("1095C needed to determine original submission ID");
            }
            var first1095 = irsData.Form1095CUpstreamDetail.First();
            if (!String.IsNullOrEmpty(first1095.CorrectedRecordRecipientGrp?.CorrectedUniqueRecordId))
            {
                this.OriginalSubmittedInformation = new OriginalSubmittedTransmissionSubmissionType(
                    first1095.CorrectedRecordRecipientGrp.CorrectedUniqueRecordId
                    );
            }

            this.CorrectedInd = (DigitBooleanType)Enum.Parse(typeof(DigitBooleanType), irsData.CorrectedInd);
            this.EmployerInformation = new IRSForm1094CTypeEmployerInformation(irsData);
            this.Form1095CCount = irsData.Form1095CAttachedCnt.ToString();
            this.AuthoritativeTransmittal = (DigitBooleanType)((int) irsData.AuthoritativeTransmittalInd);
            this.AuthoritativeTransmittalSpecified = true;
            if (!String.IsNullOrEmpty(irsData.JuratSignaturePIN))
            {
                this.Signature = new SignatureType(irsData);
            }
            this.documentId = "1094C";
        }

        public IRSForm1094CType() {
            this.documentName = "IRSForm1094C";
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ftb.ca.gov/healthcare-informationreturns")]
    public class IRSForm1094CTypeEmployerInformation {
        
        public BusinessNameType BusinessName;
        
        public string EIN;
        
        [System.Xml.Serialization.XmlElementAttribute("ForeignAddress", typeof(ForeignAddressType))]
        [System.Xml.Serialization.XmlElementAttribute("USAddress", typeof(USAddressType))]
        public object Item;
        
        public IRSForm1094CTypeEmployerInformationContact Contact;

        public IRSForm1094CTypeEmployerInformationDesignatedGovernmentEntity DesignatedGovernmentEntity;

        public IRSForm1094CTypeEmployerInformation(Form1094CUpstreamDetail irsData) {
            this.BusinessName = new BusinessNameType(irsData.EmployerInformationGrp.BusinessName);
            this.EIN = irsData.EmployerInformationGrp.EmployerEIN;

            try
            {
                this.Item = Helpers.CaAddressTypeFromMailingAddressGrp(irsData.EmployerInformationGrp.MailingAddressGrp);
            }
            catch (MissingFieldException mfe)
            {
                throw new MissingFieldException(
                    $"Missing address field on 1094C EmployerInformationGrp {this.BusinessName}");
            }

            this.Contact = new IRSForm1094CTypeEmployerInformationContact(irsData.EmployerInformationGrp);

            if (irsData.GovtEntityEmployerInfoGrp!=null)
            {
                this.DesignatedGovernmentEntity = new IRSForm1094CTypeEmployerInformationDesignatedGovernmentEntity(irsData.GovtEntityEmployerInfoGrp);
            }
        }

        public IRSForm1094CTypeEmployerInformation() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ftb.ca.gov/healthcare-informationreturns")]
    public class IRSForm1094CTypeEmployerInformationContact {
        
        public HealthCareInformationReturnIndividualType Name;
        
        [System.Xml.Serialization.XmlElementAttribute("ForeignPhone", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("Phone", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType1 ItemElementName;

        public IRSForm1094CTypeEmployerInformationContact(ACAEmployerInformationGrp irsData) {
            this.Name = new HealthCareInformationReturnIndividualType(irsData.ContactNameGrp);
            this.Item = irsData.ContactPhoneNum;
            if (Helpers.IsForeignPhoneNumber(Item))
            {
                ItemElementName = ItemChoiceType1.ForeignPhone;
            }
            else
            {
                ItemElementName = ItemChoiceType1.Phone;
            }
        }

        public IRSForm1094CTypeEmployerInformationContact() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ftb.ca.gov/healthcare-informationreturns")]
    public class IRSForm1094CTypeEmployerInformationDesignatedGovernmentEntity {
        
        public BusinessNameType BusinessName;
        
        public string EIN;
        
        [System.Xml.Serialization.XmlElementAttribute("ForeignAddress", typeof(ForeignAddressType))]
        [System.Xml.Serialization.XmlElementAttribute("USAddress", typeof(USAddressType))]
        public object Item;
        
        public IRSForm1094CTypeEmployerInformationDesignatedGovernmentEntityContact Contact;
        public IRSForm1094CTypeEmployerInformationDesignatedGovernmentEntity(ACAEmployerInformationGrp irsData) {
            this.BusinessName = new BusinessNameType(irsData.BusinessName);
            this.EIN=irsData.EmployerEIN;
            try
            {
                this.Item = Helpers.CaAddressTypeFromMailingAddressGrp(irsData.MailingAddressGrp);
            }
            catch (MissingFieldException mfe)
            {
                throw new MissingFieldException(
                    $"Missing address field on 1094C GovtEntityEmployerInfoGrp EmployerInformationGrp {this.BusinessName}");
            }

            this.Contact = new IRSForm1094CTypeEmployerInformationDesignatedGovernmentEntityContact(irsData);
        }

        public IRSForm1094CTypeEmployerInformationDesignatedGovernmentEntity() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ftb.ca.gov/healthcare-informationreturns")]
    public class IRSForm1094CTypeEmployerInformationDesignatedGovernmentEntityContact {
        
        public HealthCareInformationReturnIndividualType Name;
        
        [System.Xml.Serialization.XmlElementAttribute("ForeignPhone", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("Phone", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType2 ItemElementName;

        public IRSForm1094CTypeEmployerInformationDesignatedGovernmentEntityContact(ACAEmployerInformationGrp irsData) {
            this.Name = new HealthCareInformationReturnIndividualType(irsData.ContactNameGrp);
            this.Item = irsData.ContactPhoneNum;
            if (Helpers.IsForeignPhoneNumber(Item))
            {
                ItemElementName = ItemChoiceType2.ForeignPhone;
            }
            else
            {
                ItemElementName = ItemChoiceType2.Phone;
            }
        }

        public IRSForm1094CTypeEmployerInformationDesignatedGovernmentEntityContact() {
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ftb.ca.gov/healthcare-informationreturns")]
    public class IRSForm1094CTypeOtherALEMember {
        
        public BusinessNameType BusinessName;
        
        public string EIN;
        public IRSForm1094CTypeOtherALEMember(OtherALEMembersGrp irsData) {
            this.BusinessName = new BusinessNameType(irsData.BusinessName);
            this.EIN = irsData.EmployerEIN;
        }

        public IRSForm1094CTypeOtherALEMember() {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.ftb.ca.gov/healthcare-informationreturns")]
    [System.Xml.Serialization.XmlRootAttribute("IRSForm1095C", Namespace="http://www.ftb.ca.gov/healthcare-informationreturns", IsNullable=false)]
    public class IRSForm1095CType {
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string RecordId;
        
        public string TestScenarioId;
        
        public OriginalSubmittedTransmissionSubmissionRecordType OriginalSubmittedInformation;
        
        public DigitBooleanType CorrectedInd;
        
        public IRSForm1095CTypeEmployeeInformation EmployeeInformation;
        
        [System.Xml.Serialization.XmlElementAttribute("ALEContactForeignPhone", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("ALEContactPhone", typeof(string))]
        [System.Xml.Serialization.XmlChoiceIdentifierAttribute("ItemElementName")]
        public string Item;
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public ItemChoiceType3 ItemElementName;
        
        public IRSForm1095CTypeEmployeeOfferOfCoverage EmployeeOfferOfCoverage;
        
        public DigitBooleanType EmployerProvidedCoverage;
        
        [System.Xml.Serialization.XmlElementAttribute("CoveredIndividual")]
        public CoveredIndividualType[] CoveredIndividual;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string documentId;
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string documentName;
        public IRSForm1095CType(Form1095CUpstreamDetail irsData) : this() {
            this.RecordId = irsData.RecordId.ToString();
            if (!String.IsNullOrEmpty(irsData.CorrectedRecordRecipientGrp?.CorrectedUniqueRecordId))
            {
                this.OriginalSubmittedInformation = new OriginalSubmittedTransmissionSubmissionRecordType(
                    irsData.CorrectedRecordRecipientGrp.CorrectedUniqueRecordId
                );
            }

            this.CorrectedInd = (DigitBooleanType)Enum.Parse(typeof(DigitBooleanType), irsData.CorrectedInd);
            this.EmployeeInformation = new IRSForm1095CTypeEmployeeInformation(irsData.EmployeeInfoGrp);
            this.Item = irsData.ALEContactPhoneNum;
            if (Helpers.IsForeignPhoneNumber(Item))
            {
                this.ItemElementName = ItemChoiceType3.ALEContactForeignPhone;
            }
            else
            {
                this.ItemElementName = ItemChoiceType3.ALEContactPhone;
            }

            this.EmployeeOfferOfCoverage = new IRSForm1095CTypeEmployeeOfferOfCoverage(irsData);
            if (irsData.CoveredIndividualGrp!=null && irsData.CoveredIndividualGrp.Count>0)
            {
                this.EmployerProvidedCoverage = DigitBooleanType.Item1;
                List<CoveredIndividualType> individuals = new List<CoveredIndividualType>();
                foreach (CoveredIndividualGrp grp in irsData.CoveredIndividualGrp)
                {
                    individuals.Add(new CoveredIndividualType(grp));
                }

                this.CoveredIndividual = individuals.ToArray();
            }
            else
            {
                this.EmployerProvidedCoverage = DigitBooleanType.Item0;
            }

            this.documentId = $"1095C-{RecordId}";
        }

        public IRSForm1095CType() {
            this.documentName = "IRSForm1095C";
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.ftb.ca.gov/healthcare-informationreturns")]
    public class IRSForm1095CTypeEmployeeInformation {
        
        public HealthCareInformationReturnIndividualType Name;
        
        public string SSN;
        
        [System.Xml.Serialization.XmlElementAttribute("ForeignAddress", typeof(ForeignAddressType))]
        [System.Xml.Serialization.XmlElementAttribute("USAddress", typeof(USAddressType))]
        public object Item;

        public IRSForm1095CTypeEmployeeInformation(ACAEmployeeInfoGrp irsData) {
            this.Name = new HealthCareInformationReturnIndividualType(irsData.OtherCompletePersonName);
            this.SSN = irsData.SSN;
            try
            {
                this.Item = Helpers.CaAddressTypeFromMailingAddressGrp(irsData.MailingAddressGrp);
            }
            catch (MissingFieldException mfe)
            {
                throw new MissingFieldException(
                    $"Missing address field on 1095C ACAEmployeeInfoGrp {this.Name}");
            }
        }

        public IRSForm1095CTypeEmployeeInformation() {
        }
    }
}
