/*
 * Defines the groups that XmlSerializer turns into ACA e-file XML: issuer, employer, employee,
 * responsible individual, covered individuals, monthly or yearly ALE member data, and correction
 * references. The plain classes rely on ShouldSerialize methods to drop empty, all-zero or
 * off-year values, and on XmlElement attributes to place some elements in the common namespace.
 * The person, business-name and address classes implement IXmlSerializable, so their XML comes
 * from their own WriteXml, which cleans text through StringUtility. Constructors preset
 * TINRequestTypeCd and create empty MailingAddressGrp objects that the address checks read.
 * Serializing an address rewrites its ZIP or postal fields, so writing changes the object.
 */
using System;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
    /// <summary>
    /// Responsible-individual group whose output depends on FormYear and on which identifiers are
    /// set. ShouldSerialize methods choose between a TIN and a birth date, and between
    /// PolicyOriginCd and HealthCoverageOriginCd by year. The constructor presets the individual
    /// TIN request type and an empty mailing address so the address checks have objects to read.
    /// </summary>
    [Serializable]
    public class ACAResponsibleIndividualGrp
	{
        /// <summary>
        /// Backing field, so the getter can substitute a default when nothing has been set.
        /// </summary>
        private string _healthCoverageOriginCd;

        public ACAResponsibleIndividualGrp()
        {
			TINRequestTypeCd = "INDIVIDUAL_TIN";
			MailingAddressGrp = new MailingAddressGrp();
        }

        public ACAPerson ResponsibleIndividualName {get; set;}
		public ACABusinessName ResponsibleBusinessName {get; set;}
        [XmlElement(Namespace="urn:us:gov:treasury:irs:common")]
        public string TINRequestTypeCd {get; set;}
        [XmlElement(Namespace="urn:us:gov:treasury:irs:common")]
        public string SSN {get; set;}
		public string TIN {get; set;}
        public string BirthDt {get; set;}
        public MailingAddressGrp MailingAddressGrp {get; set;}
        public string PolicyOriginCd {get; set;}
        /// <summary>
        /// Never written to the XML; it only steers the year-based ShouldSerialize choices below.
        /// Left at its default of 0, it counts as a year before 2017.
        /// </summary>
        [XmlIgnore]
        public int FormYear {get; set;}
        public string HealthCoverageOriginCd
        {
            get
            {
                // An unset or empty code reads back as "B", so neither callers nor the serializer
                // see an empty value here.
                if (string.IsNullOrEmpty(this._healthCoverageOriginCd))
                    return "B";

                return this._healthCoverageOriginCd;
            }
            set { this._healthCoverageOriginCd = value; }
        }
        [XmlElement(Namespace="urn:us:gov:treasury:irs:common")]
        public string SHOPIdentificationNum { get; set; }

		/// <summary>
		/// BirthDt is emitted only if it is non-empty, parses as a date, is later than
		/// DateTime.MinValue, and TIN is blank or whitespace. A valid date is still dropped once a
		/// TIN is present. SSN plays no part in this check.
		/// </summary>
		public bool ShouldSerializeBirthDt()
		{
			DateTime tempBirthDate = new DateTime();
			return !(string.IsNullOrEmpty(BirthDt) || !DateTime.TryParse(BirthDt, out tempBirthDate) || tempBirthDate <= DateTime.MinValue || !string.IsNullOrWhiteSpace(TIN));
		}

		/// <summary>
		/// An SSN of nine zeros counts as absent, the same as null or empty.
		/// </summary>
		public bool ShouldSerializeSSN()
		{
			return !(string.IsNullOrEmpty(SSN) || SSN.Equals("000000000"));
		}

	    public bool ShouldSerializeTIN()
	    {
			return !(string.IsNullOrEmpty(TIN) || TIN.Equals("000000000"));
		}

        /// <summary>
        /// The two origin codes are split by year: before 2017 only PolicyOriginCd can appear, and
        /// only when set; from 2017 on only HealthCoverageOriginCd can appear.
        /// </summary>
        public bool ShouldSerializePolicyOriginCd()
        {
            return FormYear < 2017 && !string.IsNullOrEmpty(PolicyOriginCd);
        }

        /// <summary>
        /// Because the getter substitutes "B" for empty values, this comes down to FormYear being
        /// 2017 or later. For example, FormYear 2016 omits the code even when one is set, and 2017
        /// writes "B" when none is set.
        /// </summary>
        public bool ShouldSerializeHealthCoverageOriginCd()
        {
            return !(FormYear < 2017 || string.IsNullOrEmpty(HealthCoverageOriginCd));
        }
    }
	/// <summary>
	/// Sponsoring-employer group. The constructor presets the business TIN request type and an
	/// empty mailing address, and EIN is omitted when null or empty.
	/// </summary>
	[Serializable()]
	public class ACASponsoringEmployerInfoGrp
	{
		public ACASponsoringEmployerInfoGrp()
		{
			TINRequestTypeCd = "BUSINESS_TIN";
			MailingAddressGrp = new MailingAddressGrp();
		}

		public ACABusinessName BusinessName {get; set;}
		public string BusinessNameControlTxt {get; set;}
        [XmlElement(Namespace="urn:us:gov:treasury:irs:common")]
        public string EIN { get; set; }
		public bool ShouldSerializeEIN()
		{
			return !String.IsNullOrEmpty(EIN);
		}

		[XmlElement(Namespace="urn:us:gov:treasury:irs:common")]
        public string TINRequestTypeCd {get; set;}
		public MailingAddressGrp MailingAddressGrp {get; set;}
	}

	/// <summary>
	/// Holds both address forms. Each is emitted only when its first address line has
	/// non-whitespace text, so filling just one of them yields just that form. Both sub-groups must
	/// stay non-null, because the checks read AddressLine1Txt without a null test.
	/// </summary>
	[Serializable()]
	public class MailingAddressGrp
	{
		public MailingAddressGrp()
		{
			USAddressGrp = new USAddressGrp();
			ForeignAddressGrp = new ForeignAddressGrp();
		}

		public USAddressGrp USAddressGrp {get; set;}
		public ForeignAddressGrp ForeignAddressGrp {get; set;}

		public bool ShouldSerializeUSAddressGrp()
		{
			return !string.IsNullOrWhiteSpace(USAddressGrp.AddressLine1Txt);
		}

		public bool ShouldSerializeForeignAddressGrp()
		{
			return !string.IsNullOrWhiteSpace(ForeignAddressGrp.AddressLine1Txt);
		}

	}

	/// <summary>
	/// Issuer group, set up the same way as the employer groups; the contact phone element is left
	/// out when the number is null or empty.
	/// </summary>
	[Serializable()]
	public class ACAIssuerInfoGrp
	{
		public ACAIssuerInfoGrp()
		{
			TINRequestTypeCd = "BUSINESS_TIN";
			MailingAddressGrp = new MailingAddressGrp();
		}

		public ACABusinessName BusinessName {get; set;}
		public string BusinessNameControlTxt {get; set;}

		[XmlElement(Namespace="urn:us:gov:treasury:irs:common")]
        public string TINRequestTypeCd { get; set; }
		[XmlElement(Namespace="urn:us:gov:treasury:irs:common")]
        public string EIN { get; set; }
		public string ContactPhoneNum {get; set;}
		public MailingAddressGrp MailingAddressGrp {get; set;}
		public bool ShouldSerializeContactPhoneNum()
		{
			return !string.IsNullOrEmpty(ContactPhoneNum);
		}
	}

	/// <summary>
	/// Person name whose XML comes from WriteXml rather than from member-by-member serialization.
	/// </summary>
	[Serializable()]
	public class ACAPerson : IXmlSerializable
	{
		public ACAPerson()
		{
		}

		/// <summary>
		/// The first, middle and last names each pass through StringUtility.CleanPersonName with a
		/// limit argument of 20; the suffix is stored as given.
		/// </summary>
		public ACAPerson(string firstName, string middle, string lastName, string suffix)
		{
			PersonFirstNm = StringUtility.CleanPersonName(firstName, 20);
			PersonMiddleNm = StringUtility.CleanPersonName(middle, 20);
			PersonLastNm = StringUtility.CleanPersonName(lastName, 20);
			SuffixNm = suffix;
		}

		[XmlElement(Namespace="urn:us:gov:treasury:irs:common")]
		public string PersonFirstNm {get; set;}
		[XmlElement(Namespace = "urn:us:gov:treasury:irs:common")]
        public string PersonMiddleNm {get; set;}
		[XmlElement(Namespace = "urn:us:gov:treasury:irs:common")]
		public string PersonLastNm {get; set;}
		[XmlElement(Namespace="urn:us:gov:treasury:irs:common")]
		public string SuffixNm {get; set;}

		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}

		/// <summary>
		/// Each name part becomes an element only when it is non-empty, in the order first, middle,
		/// last, suffix. A person with only first and last names yields two elements, and no
		/// namespace is passed to these writes.
		/// </summary>
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			if (!string.IsNullOrEmpty(PersonFirstNm))
			{
				writer.WriteElementString("PersonFirstNm", PersonFirstNm);
			}
			if (!string.IsNullOrEmpty(PersonMiddleNm))
			{
				writer.WriteElementString("PersonMiddleNm", PersonMiddleNm);
			}
			if (!string.IsNullOrEmpty(PersonLastNm))
			{
				writer.WriteElementString("PersonLastNm", PersonLastNm);
			}
			if (!string.IsNullOrEmpty(SuffixNm))
			{
				writer.WriteElementString("SuffixNm", SuffixNm);
			}
		}

		public void ReadXml(System.Xml.XmlReader reader)
		{
			PersonFirstNm = reader.GetAttribute("PersonFirstNm");
			PersonMiddleNm = reader.GetAttribute("PersonMiddleNm");
			PersonLastNm = reader.GetAttribute("PersonLastNm");
			SuffixNm = reader.GetAttribute("SuffixNm");
		}

		/// <summary>
		/// Joins the parts as "Last, First Middle Suffix" with no trimming, so missing parts leave
		/// their separators. For example, last L and first F alone give "L, F" followed by two
		/// spaces.
		/// </summary>
		public override string ToString()
		{
			return PersonLastNm + ", " + PersonFirstNm + " " + PersonMiddleNm + " " + SuffixNm;
		}
	}

	/// <summary>
	/// US address written by its own WriteXml, which normalizes the ZIP fields and cleans each text
	/// value before writing it.
	/// </summary>
	[Serializable()]
	public class USAddressGrp : IXmlSerializable
	{
		public USAddressGrp()
		{
		}

		public string AddressLine1Txt {get; set;}
		public string AddressLine2Txt {get; set;}
		public string CityNm {get; set;}
		public string USStateCd {get; set;}
		public string USZIPCd {get; set;}
		public string USZIPExtensionCd {get; set;}

		public bool ShouldSerializeUSZIPExtensionCd()
		{
			return !(string.IsNullOrEmpty(USZIPExtensionCd) || USZIPExtensionCd.Length != 4);
		}

		public XmlSchema GetSchema()
		{
			 return null;
		}

		public void WriteXml(XmlWriter writer)
		{
		    // Writing changes this object: USZIPCd is reassigned with its dashes removed, and a
		    // null ZIP becomes an empty string.
		    USZIPCd = !string.IsNullOrEmpty(USZIPCd) ? USZIPCd.Replace("-", "") : "";

		    // A ZIP longer than five characters is split. "12345-6789" becomes "123456789", then
		    // USZIPCd "12345" and extension "6789". "123456" leaves a one-character remainder,
		    // which is cleared. A ZIP of five characters or fewer keeps whatever extension was
		    // already set.
		    if (!string.IsNullOrEmpty(USZIPCd) && USZIPCd.Length > 5)
		    {
		        USZIPExtensionCd = USZIPCd.Substring(5);
		        USZIPCd = USZIPCd.Substring(0, 5);
                if(USZIPExtensionCd.Length != 4) USZIPExtensionCd = string.Empty;
            }

			// Address lines are cleaned with a limit argument of 35 and the city with 22. Only the
			// city and ZIP elements are given the common namespace; the other elements are written
			// without an explicit one.
			if (!string.IsNullOrEmpty(AddressLine1Txt))
			{
				writer.WriteElementString("AddressLine1Txt", StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(AddressLine1Txt, 35, false, false));
			}
			if (!string.IsNullOrEmpty(AddressLine2Txt))
			{
				writer.WriteElementString("AddressLine2Txt", StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(AddressLine2Txt, 35, false, false));
			}
			if (!string.IsNullOrEmpty(CityNm))
			{
				writer.WriteElementString("CityNm", "urn:us:gov:treasury:irs:common", StringUtility.CleanCityName(CityNm, 22, false));
			}
			if (!string.IsNullOrEmpty(USStateCd))
			{
				// The state code is uppercased but not otherwise cleaned.
				writer.WriteElementString("USStateCd", USStateCd.ToUpper());
			}
			if (!string.IsNullOrEmpty(USZIPCd))
			{
				writer.WriteElementString("USZIPCd", "urn:us:gov:treasury:irs:common", StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(USZIPCd, 0, false, false));
			}
		    if (!string.IsNullOrEmpty(USZIPExtensionCd))
		    {
		        writer.WriteElementString("USZIPExtensionCd", "urn:us:gov:treasury:irs:common", StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(USZIPExtensionCd, 0, false, false));
		    }
		}

		public void ReadXml(XmlReader reader)
		{
			AddressLine1Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(reader.GetAttribute("AddressLine1Txt"), 0, false, false);
			AddressLine2Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(reader.GetAttribute("AddressLine2Txt"), 0, false, false);
			CityNm = StringUtility.CleanCityName(reader.GetAttribute("CityNm"), 22, false);
			USStateCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(reader.GetAttribute("USStateCd").ToUpper(), 0, false, false);
			USZIPCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(reader.GetAttribute("USZipCd"), 0, false, false);
			USZIPExtensionCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(reader.GetAttribute("USZipExtension"), 0, false, false);
		}
	}

	/// <summary>
	/// Foreign address written by its own WriteXml, with the same line and city cleaning as the US
	/// form.
	/// </summary>
	[Serializable()]
	public class ForeignAddressGrp : IXmlSerializable
	{
		public ForeignAddressGrp()
		{
		}

		public string AddressLine1Txt {get; set;}
		public string AddressLine2Txt {get; set;}
		public string CityNm {get; set;}
		public string CountryCd {get; set;}
		public string CountryNm {get; set;}
		public string ForeignProvinceNm {get; set;}
		public string ForeignPostalCd {get; set;}

		public XmlSchema GetSchema()
		{
			 return null;
		}

		public void WriteXml(XmlWriter writer)
		{
			// Dashes are stripped from the postal code and the result is stored back, so
			// serializing changes ForeignPostalCd. A null code becomes an empty string.
			ForeignPostalCd = !string.IsNullOrEmpty(ForeignPostalCd) ? ForeignPostalCd.Replace("-", "") : "";

			if (!string.IsNullOrEmpty(AddressLine1Txt))
			{
				writer.WriteElementString("AddressLine1Txt", StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(AddressLine1Txt, 35, false, false));
			}
			if (!string.IsNullOrEmpty(AddressLine2Txt))
			{
				writer.WriteElementString("AddressLine2Txt", StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(AddressLine2Txt, 35, false, false));
			}
			if (!string.IsNullOrEmpty(CityNm))
			{
				writer.WriteElementString("CityNm", "urn:us:gov:treasury:irs:common", StringUtility.CleanCityName(CityNm, 22, false));
			}
			// WriteXml emits the country code and the country name whenever each is non-empty, so
			// both can appear together.
			if (!string.IsNullOrEmpty(CountryCd))
			{
			    writer.WriteElementString("CountryCd", StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(CountryCd, 0, false, false));
			}

		    if (!string.IsNullOrEmpty(CountryNm))
		    {
		        writer.WriteElementString("CountryNm", StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(CountryNm, 0, false, false));
            }

			if (!string.IsNullOrEmpty(ForeignProvinceNm))
			{
				// The province is uppercased but not passed through the cleaner.
				writer.WriteElementString("ForeignProvinceNm", ForeignProvinceNm.ToUpper());
			}
			if (!string.IsNullOrEmpty(ForeignPostalCd))
			{
				writer.WriteElementString("ForeignPostalCd", StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(ForeignPostalCd, 0, false, false));
			}
		}

		public void ReadXml(XmlReader reader)
		{
			AddressLine1Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(reader.GetAttribute("AddressLine1Txt"), 0, false, false);
			AddressLine2Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(reader.GetAttribute("AddressLine2Txt"), 0, false, false);
			CityNm = StringUtility.CleanCityName(reader.GetAttribute("CityNm"), 22, false);
			ForeignProvinceNm = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(reader.GetAttribute("ForeignProvinceNm").ToUpper(), 0, false, false);
			ForeignPostalCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(reader.GetAttribute("ForeignPostalCd"), 0, false, false);
			CountryNm = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(reader.GetAttribute("CountryNm"), 0, false, false);
			CountryCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(reader.GetAttribute("CountryCd"), 0, false, false);
		}

	    public bool ShouldSerializeCountryNm()
	    {
	        return string.IsNullOrWhiteSpace(CountryCd);
	    }

        public bool ShouldSerializeCountryCd()
	    {
	        return string.IsNullOrWhiteSpace(CountryNm);
	    }
	}




	/// <summary>
	/// Business name of up to two lines, written by its own WriteXml.
	/// </summary>
	[Serializable()]
	public class ACABusinessName : IXmlSerializable
	{


		public ACABusinessName()
		{
		}

		public ACABusinessName(string businessName1, string businessName2)
		{
			businessName1 = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(businessName1, 75, true, false);
			businessName2 = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(businessName2, 0, true, false);
			if (string.IsNullOrEmpty(businessName2) && businessName1.Length > 75)
			{
				businessName2 = businessName1.Substring(75);
				businessName1 = businessName1.Substring(0, 75);
			}
			this.BusinessNameLine1Txt = businessName1;
			this.BusinessNameLine2Txt = businessName2;
		}

		public XmlSchema GetSchema()
		{
			 return null;
		}

		public string BusinessNameLine1Txt {get; set;}
		public string BusinessNameLine2Txt {get; set;}

		/// <summary>
		/// Each line is written only when non-empty and exactly as stored; the constructor is where
		/// the text gets cleaned.
		/// </summary>
		public void WriteXml(XmlWriter writer)
		{
			if (!string.IsNullOrEmpty(BusinessNameLine1Txt))
			{
				writer.WriteElementString("BusinessNameLine1Txt", BusinessNameLine1Txt);
			}
			if (!string.IsNullOrEmpty(BusinessNameLine2Txt))
			{
				writer.WriteElementString("BusinessNameLine2Txt", BusinessNameLine2Txt);
			}
		}

		public void ReadXml(XmlReader reader)
		{
			BusinessNameLine1Txt = reader.GetAttribute("BusinessNameLine1Txt");
			BusinessNameLine2Txt = reader.GetAttribute("BusinessNameLine2Txt");
		}

		/// <summary>
		/// Joins both lines with the platform newline; a null second line leaves just a trailing
		/// newline.
		/// </summary>
		public override string ToString()
		{
			return BusinessNameLine1Txt + Environment.NewLine + BusinessNameLine2Txt;
		}
	}


	/// <summary>
	/// Reference to an earlier submission. It is serialized member by member, and null members are
	/// left out.
	/// </summary>
	[Serializable()]
	public class ACACorrectedSubmissionInfoGrp
	{
		public ACACorrectedSubmissionInfoGrp()
		{
		}
		
		public string CorrectedUniqueSubmissionId {get; set;}
		public ACABusinessName CorrectedSubmissionPayerName {get; set;}
		public string CorrectedSubmissionPayerTIN {get; set;}
	}


	[Serializable()]
	public class ACACorrectedRecordInfoGrp
	{
		public ACACorrectedRecordInfoGrp()
		{
		}


        /// <summary>
        /// Builds the reference to an original coverage record from an EmployeeACACoverage and the
        /// receipt ID of its filing. The original's SSN must be non-null, since its dashes are
        /// removed directly.
        /// </summary>
        public ACACorrectedRecordInfoGrp(EmployeeACACoverage original, string originalReceiptID, bool useStateIds)
        {
            var origSubID = original.SubmissionID;
            var origRecID = original.RecordID;
            // With useStateIds, the state submission and record IDs replace the federal ones in
            // the reference.
            if (useStateIds)
            {
                origSubID = original.StateSubmissionID;
                origRecID = original.StateRecordID;
            }

            // The three parts are joined with pipes. For example, receipt R, submission 7 and
            // record 12 give "R|7|12".
            this.CorrectedUniqueRecordId = string.Format("{0}|{1}|{2}", originalReceiptID, origSubID, origRecID);
            // Stripping the dashes turns an ddd-dd-dddd SSN into nine digits. The payee name is
            // rebuilt through the cleaning ACAPerson constructor with an empty suffix.
            this.CorrectedRecordPayeeTIN = original.SSN.Replace("-", "");
            this.CorrectedRecordPayeeName = new ACAPerson(original.FirstName, original.MiddleName, original.LastName, "");
        }

		public string CorrectedUniqueRecordId {get; set;}
		public ACAPerson CorrectedRecordPayeeName {get; set;}
		public string CorrectedRecordPayeeTIN {get; set;}
	}

	[Serializable()]
	public class ACACorrectedRecordRecipientGrp
	{
		public ACACorrectedRecordRecipientGrp()
		{
		}

	    /// <summary>
	    /// Builds the same pipe-joined ID, bare TIN and person name as ACACorrectedRecordInfoGrp,
	    /// but into the recipient fields. CorrectedRecRecipientName, the business form, stays null
	    /// and is omitted.
	    /// </summary>
	    public ACACorrectedRecordRecipientGrp(EmployeeACACoverage original, string originalReceiptID, bool useStateIds)
	    {
            var origSubID = original.SubmissionID;
            var origRecID = original.RecordID;
            if (useStateIds)
            {
                origSubID = original.StateSubmissionID;
                origRecID = original.StateRecordID;
            }

	        this.CorrectedUniqueRecordId = string.Format("{0}|{1}|{2}", originalReceiptID, origSubID, origRecID);
	        this.CorrectedRecRecipientTIN = original.SSN.Replace("-", "");
	        this.CorrectedRecRecipientPrsnName = new ACAPerson(original.FirstName, original.MiddleName, original.LastName, "");
	    }

		public string CorrectedUniqueRecordId {get; set;}
		public ACAPerson CorrectedRecRecipientPrsnName {get; set;}
		public ACABusinessName CorrectedRecRecipientName {get; set;}
		public string CorrectedRecRecipientTIN {get; set;}
	}

	/// <summary>
	/// Covered individual. Either the SSN with its TIN request type is emitted or the birth date,
	/// and either the annual flag or the monthly flags.
	/// </summary>
	[Serializable()]
	public class CoveredIndividualGrp
	{

		public CoveredIndividualGrp()
		{
			TINRequestTypeCd = "INDIVIDUAL_TIN";
		}
		
		public ACAPerson CoveredIndividualName {get; set;}
		public string PersonNameControlTxt {get; set;}
		[XmlElement(Namespace="urn:us:gov:treasury:irs:common")]
		public string TINRequestTypeCd {get; set;}
		[XmlElement(Namespace="urn:us:gov:treasury:irs:common")]
		public string SSN {get; set;}
		public string BirthDt {get; set;}
		public string CoveredIndividualAnnualInd {get; set;}
		[XmlElement]
		public CoveredIndividualMonthlyIndGrp CoveredIndividualMonthlyIndGrp {get; set;}

		/// <summary>
		/// An annual indicator of "1" emits that flag alone. "0" suppresses it and emits the
		/// monthly group instead. Any other value, including null, emits neither.
		/// </summary>
		public bool ShouldSerializeCoveredIndividualAnnualInd()
		{
			return CoveredIndividualAnnualInd == "1";
		}

		public bool ShouldSerializeCoveredIndividualMonthlyIndGrp()
		{
			return CoveredIndividualAnnualInd == "0";
		}

		/// <summary>
		/// A birth date is emitted only when it is non-empty, parses, is later than
		/// DateTime.MinValue, and the SSN is missing or all zeros. This mirrors ShouldSerializeSSN,
		/// so a valid SSN and a birth date are not written together.
		/// </summary>
		public bool ShouldSerializeBirthDt()
		{
			DateTime tempBirthDate = new DateTime();
			return !(string.IsNullOrEmpty(BirthDt) || !DateTime.TryParse(BirthDt, out tempBirthDate) || tempBirthDate <= DateTime.MinValue || (!(string.IsNullOrEmpty(SSN) || SSN.Equals("000000000"))));
		}

        public bool ShouldSerializeSSN()
        {
            return SSN != "000000000" && !string.IsNullOrEmpty(SSN);
        }

        /// <summary>
        /// The TIN request type is tied to the SSN: without a usable SSN, neither element is
        /// written.
        /// </summary>
        public bool ShouldSerializeTINRequestTypeCd()
        {
            return SSN != "000000000" && !string.IsNullOrEmpty(SSN);
        }
    }

    /// <summary>
    /// Twelve per-month flags used when the annual indicator is "0". Each month is written only
    /// when its value is non-null.
    /// </summary>
    [Serializable()]
	public class CoveredIndividualMonthlyIndGrp
	{
		public string JanuaryInd {get; set;}
		public string FebruaryInd {get; set;}
		public string MarchInd {get; set;}
		public string AprilInd {get; set;}
		public string MayInd {get; set;}
		public string JuneInd {get; set;}
		public string JulyInd {get; set;}
		public string AugustInd {get; set;}
		public string SeptemberInd {get; set;}
		public string OctoberInd {get; set;}
		public string NovemberInd {get; set;}
		public string DecemberInd { get; set; }

	    public CoveredIndividualMonthlyIndGrp()
	    {
	    }
    }

    /// <summary>
    /// ALE member data as either twelve monthly groups or one yearly detail. Setting
    /// YearlyALEMemberDetail suppresses every monthly group, even non-null ones. Leaving it null
    /// lets each non-null month appear.
    /// </summary>
    [Serializable()]
	public class ALEMemberInformationGrp
	{
		public JanALEMonthlyInfoGrp JanALEMonthlyInfoGrp {get; set;}
		public FebALEMonthlyInfoGrp FebALEMonthlyInfoGrp {get; set;}
		public MarALEMonthlyInfoGrp MarALEMonthlyInfoGrp {get; set;}
		public AprALEMonthlyInfoGrp AprALEMonthlyInfoGrp {get; set;}
		public MayALEMonthlyInfoGrp MayALEMonthlyInfoGrp {get; set;}
		public JunALEMonthlyInfoGrp JunALEMonthlyInfoGrp {get; set;}
		public JulALEMonthlyInfoGrp JulALEMonthlyInfoGrp {get; set;}
		public AugALEMonthlyInfoGrp AugALEMonthlyInfoGrp {get; set;}
		/// <summary>
		/// The September group is written under the element name SeptALEMonthlyInfoGrp, not under
		/// its property name.
		/// </summary>
		[XmlElement(ElementName = "SeptALEMonthlyInfoGrp")]
		public SepALEMonthlyInfoGrp SepALEMonthlyInfoGrp {get; set;}
		public OctALEMonthlyInfoGrp OctALEMonthlyInfoGrp {get; set;}
		public NovALEMonthlyInfoGrp NovALEMonthlyInfoGrp {get; set;}
		public DecALEMonthlyInfoGrp DecALEMonthlyInfoGrp {get; set;}
        public YearlyALEMemberDetail YearlyALEMemberDetail { get; set; }

        /// <summary>
        /// A non-null yearly detail is the switch that the twelve monthly checks below all test.
        /// </summary>
        public bool ShouldSerializeYearlyALEMemberDetail()
        {
            return YearlyALEMemberDetail != null;
        }

		public bool ShouldSerializeJanALEMonthlyInfoGrp()
		{
            return YearlyALEMemberDetail == null;
		}

		public bool ShouldSerializeFebALEMonthlyInfoGrp()
		{
            return YearlyALEMemberDetail == null;
		}

		public bool ShouldSerializeMarALEMonthlyInfoGrp()
		{
            return YearlyALEMemberDetail == null;
		}

		public bool ShouldSerializeAprALEMonthlyInfoGrp()
		{
            return YearlyALEMemberDetail == null;
		}

		public bool ShouldSerializeMayALEMonthlyInfoGrp()
		{
            return YearlyALEMemberDetail == null;
		}

		public bool ShouldSerializeJunALEMonthlyInfoGrp()
		{
            return YearlyALEMemberDetail == null;
		}

		public bool ShouldSerializeJulALEMonthlyInfoGrp()
		{
            return YearlyALEMemberDetail == null;
		}

		public bool ShouldSerializeAugALEMonthlyInfoGrp()
		{
            return YearlyALEMemberDetail == null;
		}


        public bool ShouldSerializeSepALEMonthlyInfoGrp()
        {
            return YearlyALEMemberDetail == null;
        }

        public bool ShouldSerializeOctALEMonthlyInfoGrp()
        {
            return YearlyALEMemberDetail == null;
        }

        public bool ShouldSerializeNovALEMonthlyInfoGrp()
        {
            return YearlyALEMemberDetail == null;
        }

        public bool ShouldSerializeDecALEMonthlyInfoGrp()
        {
            return YearlyALEMemberDetail == null;
        }
    }

	/// <summary>
	/// Employer information group. The constructor presets the business TIN request type and an
	/// empty mailing address, and the contact phone is omitted when empty.
	/// </summary>
	[Serializable()]
	public class ACAEmployerInformationGrp
	{
		public ACAEmployerInformationGrp()
		{
			TINRequestTypeCd = "BUSINESS_TIN";
			MailingAddressGrp = new MailingAddressGrp();
		}

		public ACABusinessName BusinessName {get; set;}
		public string BusinessNameControlTxt {get; set;}
		[XmlElement(Namespace="urn:us:gov:treasury:irs:common")]
		public string TINRequestTypeCd {get; set;}
		[XmlElement(Namespace="urn:us:gov:treasury:irs:common")]
		public string EmployerEIN {get; set;}
		public MailingAddressGrp MailingAddressGrp {get; set;}
		public ACAPerson ContactNameGrp {get; set;}
		public string ContactPhoneNum {get; set;}

		public bool ShouldSerializeContactPhoneNum()
		{
			return !string.IsNullOrEmpty(ContactPhoneNum);
		}
	}

	/// <summary>
	/// Employee group. The SSN is dropped when it is empty or all zeros, while the TIN request type
	/// is still written.
	/// </summary>
	[Serializable()]
	public class ACAEmployeeInfoGrp
	{
		public ACAEmployeeInfoGrp()
		{
			MailingAddressGrp = new MailingAddressGrp();
			TINRequestTypeCd = "INDIVIDUAL_TIN";
		}

		public ACAPerson OtherCompletePersonName {get; set;}
		public string PersonNameControlTxt {get; set;}
		[XmlElement(Namespace="urn:us:gov:treasury:irs:common")]
		public string TINRequestTypeCd {get; set;}
		[XmlElement(Namespace="urn:us:gov:treasury:irs:common")]
		public string SSN {get; set;}
		public MailingAddressGrp MailingAddressGrp {get; set;}

		public bool ShouldSerializeSSN()
		{
			return !(string.IsNullOrEmpty(SSN) || SSN.Equals("000000000"));
		}
	}

	/// <summary>
	/// Other ALE member, identified by business name and EIN with a preset business TIN request
	/// type.
	/// </summary>
	[Serializable()]
	public class OtherALEMembersGrp
	{
		public OtherALEMembersGrp()
		{
			TINRequestTypeCd = "BUSINESS_TIN";
		}

		public ACABusinessName BusinessName {get; set;}
		public string BusinessNameControlTxt {get; set;}
		[XmlElement(Namespace="urn:us:gov:treasury:irs:common")]
		public string TINRequestTypeCd {get; set;}
        /// <summary>
        /// The EmployerEIN property is written as an element named EIN in the common namespace.
        /// </summary>
        [XmlElement(Namespace="urn:us:gov:treasury:irs:common", ElementName="EIN")]
        public string EmployerEIN {get; set;}
	}
    
    /// <summary>
    /// Each month subclass adds no members. It gives each month property of ALEMemberInformationGrp
    /// its own declared type while sharing the base's fields.
    /// </summary>
    [Serializable()]
	public class JanALEMonthlyInfoGrp : ACAALEMonthlyInfoGroup
	{
	}

	[Serializable()]
	public class FebALEMonthlyInfoGrp : ACAALEMonthlyInfoGroup
	{
	}
	
	[Serializable()]
	public class MarALEMonthlyInfoGrp : ACAALEMonthlyInfoGroup
	{
	}
	
	[Serializable()]
	public class AprALEMonthlyInfoGrp : ACAALEMonthlyInfoGroup
	{
	}

	[Serializable()]
	public class MayALEMonthlyInfoGrp : ACAALEMonthlyInfoGroup
	{
	}
	
	[Serializable()]
	public class JunALEMonthlyInfoGrp : ACAALEMonthlyInfoGroup
	{
	}
	
	[Serializable()]
	public class JulALEMonthlyInfoGrp : ACAALEMonthlyInfoGroup
	{
	}
	
	[Serializable()]
	public class AugALEMonthlyInfoGrp : ACAALEMonthlyInfoGroup
	{
	}
	
	[Serializable()]
	public class SepALEMonthlyInfoGrp : ACAALEMonthlyInfoGroup
	{
	}
	
	[Serializable()]
	public class OctALEMonthlyInfoGrp : ACAALEMonthlyInfoGroup
	{
	}
	
	[Serializable()]
	public class NovALEMonthlyInfoGrp : ACAALEMonthlyInfoGroup
	{
	}
	
	[Serializable()]
	public class DecALEMonthlyInfoGrp : ACAALEMonthlyInfoGroup
	{
	}

    /// <summary>
    /// The yearly detail shares the monthly base. ALEMemberInformationGrp emits it in place of the
    /// twelve month groups when it is set.
    /// </summary>
    [Serializable()]
    public class YearlyALEMemberDetail : ACAALEMonthlyInfoGroup
    {
    }
}
