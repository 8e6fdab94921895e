/*
 * Builds the transmittal-level record of an ACA electronic filing as an object for XmlSerializer.
 * The form constructor fills in the tax year, the correction and replacement identifiers, and the
 * employer's name, EIN and address. For each of those employer values it uses the form's value, or
 * the company record's value when the form's is null or empty. AddContact then sets the contact
 * person and phone, and SetCompanyInformation sets the authoritative-transmittal and
 * aggregated-group codes. Most ShouldSerialize methods read AuthoritativeTransmittalInd, TaxYr or
 * the member counts, so these must be set before serializing or the elements they guard are left
 * out.
 */
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
    [Serializable]
    [XmlRoot(ElementName = "Form1094CUpstreamDetail")]
	public class Form1094CUpstreamDetail : UpstreamDetail
        {
            /// <summary>
            /// Parameterless constructor for XmlSerializer. The -1 counts keep
            /// TotalForm1095CALEMemberCnt and ALEMemberInformationGrp out of the output until real
            /// counts are assigned, because both checks need a count above zero.
            /// EmployerInformationGrp stays null here.
            /// </summary>
            public Form1094CUpstreamDetail()
            {
                lineNum = "0";
                recordType = "String";
                Form1095CAttachedCnt = -1;
                TotalForm1095CALEMemberCnt = -1;
            }
			/// <summary>
			/// Pass original only for a correction; it adds the corrected-submission group that
			/// points at the earlier filing.
			/// </summary>
			public Form1094CUpstreamDetail(SelleNex.KYSSEntities.Entity.CAffordableCareActForm form, SelleNex.KYSSEntities.Entity.CAffordableCareActForm original = null)
            {
                lineNum = "0";
                recordType = "String";
                
                ALEMemberInformationGrp = new ALEMemberInformationGrp();
                OtherALEMembersGrp = new List<OtherALEMembersGrp>();
                TaxYr = form.PeriodEnd.ToDate().Year.ToString();
                // Example: IsCorrection converting to true gives "1"; any other result gives "0".
                CorrectedInd = form.IsCorrection.ToBool() == true ? "1" : "0";

                bool isReplacement = false;
                // The original submission id is read only when IsReplacement parses as true;
                // "false", a missing or an unparsable setting skips the lookup.
                if (bool.TryParse(ConfigurationManager.AppSettings["IsReplacement"], out isReplacement) && isReplacement)
                {
                    string id = ConfigurationManager.AppSettings["OriginalSubmissionID." + form.Co];
                    // An empty or missing per-company key leaves OriginalUniqueSubmissionId null,
                    // and XmlSerializer does not write a null string element.
                    if (!string.IsNullOrEmpty(id))
                    {
						OriginalUniqueSubmissionId = id;
                    }
                }

                if (original != null)
                {
                    CorrectedSubmissionInfoGrp = new ACACorrectedSubmissionInfoGrp();
                    CorrectedSubmissionInfoGrp.CorrectedSubmissionPayerName = new ACABusinessName(original.Name, "");
                    // Dashes are stripped, so 12-3456789 becomes 123456789. A null EIN stays null
                    // instead of reaching Replace.
                    CorrectedSubmissionInfoGrp.CorrectedSubmissionPayerTIN = original.Ein == null ? null : original.Ein.Replace("-", "");
                    // Keyed by the original form's company rather than the current one. Unlike the
                    // replacement lookup above, the value is taken without an empty check.
                    CorrectedSubmissionInfoGrp.CorrectedUniqueSubmissionId = ConfigurationManager.AppSettings["OriginalSubmissionID." + original.Co];
                }

                // The company record is loaded even when the form supplies every field, because
                // each value below may fall back to it on its own.
                CInfo company = CInfo.GetByPrimaryKey(form.Co);

                // Each field uses the form's value unless it is null or empty, then the company's.
                // A form with only Zip filled therefore takes its name, EIN and address lines from
                // the company record.
                string companyName = !string.IsNullOrEmpty(form.Name) ? form.Name : company.Name;
                string ein = !string.IsNullOrEmpty(form.Ein) ? form.Ein : company.Ein;
                string address1 = !string.IsNullOrEmpty(form.Address1) ? form.Address1 : company.Address1;
                string address2 = !string.IsNullOrEmpty(form.Address2) ? form.Address2 : company.Address2;
                string city = !string.IsNullOrEmpty(form.City) ? form.City : company.City;
                string state = !string.IsNullOrEmpty(form.State) ? form.State : company.State;
                string zip = !string.IsNullOrEmpty(form.Zip) ? form.Zip : company.Zip;

                EmployerInformationGrp = new ACAEmployerInformationGrp();
                EmployerInformationGrp.BusinessName = new ACABusinessName(companyName, "");
                EmployerInformationGrp.EmployerEIN = ein.Replace("-", "");
                EmployerInformationGrp.MailingAddressGrp.USAddressGrp.AddressLine1Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(address1);
                EmployerInformationGrp.MailingAddressGrp.USAddressGrp.AddressLine2Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(address2);
                EmployerInformationGrp.MailingAddressGrp.USAddressGrp.CityNm = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(city);
                // The state is upper-cased before it is cleaned.
                EmployerInformationGrp.MailingAddressGrp.USAddressGrp.USStateCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(state.ToUpper());
                // Dashes are removed before cleaning, so 12345-6789 is written as 123456789.
                EmployerInformationGrp.MailingAddressGrp.USAddressGrp.USZIPCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(zip.Replace("-", ""));
            }

            public int SubmissionId { get; set; }

			public string OriginalUniqueSubmissionId { get; set; }

            public string TestScenarioId { get; set; }
                
            public string TaxYr { get; set; }
     
            public string CorrectedInd { get; set; }

            public ACACorrectedSubmissionInfoGrp CorrectedSubmissionInfoGrp { get; set; }

            public ACAEmployerInformationGrp EmployerInformationGrp { get; set; }

            public ACAEmployerInformationGrp GovtEntityEmployerInfoGrp { get; set; }
         
            public int Form1095CAttachedCnt { get; set; }

            public int AuthoritativeTransmittalInd { get; set; }

            public int TotalForm1095CALEMemberCnt { get; set; }

            /// <summary>
            /// XmlSerializer calls a public ShouldSerializeX method to decide whether to write
            /// element X. This one writes QualifyingOfferMethodInd only when the transmittal
            /// indicator is 1.
            /// </summary>
            public bool ShouldSerializeQualifyingOfferMethodInd()
            {

                return (AuthoritativeTransmittalInd == 1);
            }

            public bool ShouldSerializeQlfyOfferMethodTrnstReliefInd()
            {

                // This is an exact string match: TaxYr "2015" qualifies, while "2016" or " 2015"
                // does not.
                return (AuthoritativeTransmittalInd == 1 && TaxYr == "2015");
            }

            public bool ShouldSerializeSection4980HReliefInd()
            {

                // Example: TaxYr "2016" gives 2016 < 2017, so the element is written when
                // authoritative; "2017" and later years omit it.
                return (AuthoritativeTransmittalInd == 1 && TaxYr.ToInt() < 2017);
            }

            public bool ShouldSerializeNinetyEightPctOfferMethodInd()
            {
                return (AuthoritativeTransmittalInd == 1);
            }

            public bool ShouldSerializeTotalForm1095CALEMemberCnt()
            {

                // Both conditions must hold: a positive member count, which the -1 or 0 starting
                // value fails, and an authoritative transmittal.
                return (TotalForm1095CALEMemberCnt > 0 && AuthoritativeTransmittalInd == 1);
            }

            public bool ShouldSerializeALEMemberInformationGrp()
            {

                // Unlike the total count, this group is written whenever the count is positive,
                // whether or not the transmittal is authoritative.
                return (TotalForm1095CALEMemberCnt > 0);
            }

			public string AggregatedGroupMemberCd { get; set; }

			public string QualifyingOfferMethodInd { get; set; }

			public string QlfyOfferMethodTrnstReliefInd { get; set; }

			public string Section4980HReliefInd { get; set; }

			public string NinetyEightPctOfferMethodInd { get; set; }

			public string JuratSignaturePIN { get; set; }

			public string PersonTitleTxt { get; set; }

			public string SignatureDt { get; set; }

			public ALEMemberInformationGrp ALEMemberInformationGrp { get; set; }

			/// <summary>
			/// Without a wrapper element, each list entry is written as its own repeated element
			/// directly inside this record.
			/// </summary>
			[XmlElement(ElementName = "OtherALEMembersGrp")]
            public List<OtherALEMembersGrp> OtherALEMembersGrp { get; set; }

            [XmlElement(ElementName="Form1095CUpstreamDetail")]
            public List<Form1095CUpstreamDetail> Form1095CUpstreamDetail { get; set; }

            /// <summary>
            /// recordType and lineNum are written as attributes of the record element; both
            /// constructors set them to "String" and "0".
            /// </summary>
            [XmlAttribute()]
            public string recordType { get; set; }

            [XmlAttribute()]
            public string lineNum { get; set; }

            [XmlIgnore()]
            private List<string> Errors { get; set; }

            /// <summary>
            /// Needs EmployerInformationGrp, which only the form constructor creates, so call this
            /// after that constructor.
            /// </summary>
            public void AddContact(CompanyContacts contact)
            {
                EmployerInformationGrp.ContactNameGrp = new ACAPerson(contact.FirstName, "", contact.LastName, "");
                EmployerInformationGrp.ContactPhoneNum = contact.WorkPhone;

                // The cell phone is used only when the work phone is null or empty, and whichever
                // number is chosen then goes through CleanPhoneNumber.
                if (string.IsNullOrEmpty(EmployerInformationGrp.ContactPhoneNum))
                {
                    EmployerInformationGrp.ContactPhoneNum = contact.CellPhone;
                }

                EmployerInformationGrp.ContactPhoneNum = CompanyACAUtility.CleanPhoneNumber(EmployerInformationGrp.ContactPhoneNum);
            }

            /// <summary>
            /// Sets the indicator that most ShouldSerialize methods test, so call this before
            /// serializing. Without the call the indicator stays 0 and those elements are omitted.
            /// </summary>
            public void SetCompanyInformation(CAffordableCareAct acaInfo)
            {
                AuthoritativeTransmittalInd = acaInfo.AuthoritativeTransmitter.ToInt();
                // Example: MemberOfAggregateGroup converting to true gives "1", otherwise "2".
                // Either value is then cleared to empty unless the indicator is 1.
                AggregatedGroupMemberCd = acaInfo.MemberOfAggregateGroup.ToBool() == true ? "1" : "2";

                if (AuthoritativeTransmittalInd != 1)
                {
                    AggregatedGroupMemberCd = "";
                }
            }

            public bool ShouldSerializeOtherALEMembersGrp()
            {
                // Other ALE members are written only when the list has entries and the transmittal
                // is authoritative.
                return (OtherALEMembersGrp.Count > 0 && AuthoritativeTransmittalInd == 1);
            }

        }
    }
