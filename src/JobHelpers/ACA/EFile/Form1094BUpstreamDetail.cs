/*
 * Builds the 1094-B header record of an ACA upstream transmittal in the shape XmlSerializer
 * writes. The form constructor fills tax year, business name, EIN and mailing address from a
 * CAffordableCareActForm, falling back to the company's CInfo record, and reads app settings for a
 * replacement submission. AddContact then sets the contact group and phone.
 */
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Xml.Serialization;
using System.Web;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
	[Serializable()]
	public class Form1094BUpstreamDetail : UpstreamDetail
	{
		public Form1094BUpstreamDetail()
		{
			lineNum = "0";
			recordType = "String";
		}
		public Form1094BUpstreamDetail(CAffordableCareActForm form)
		{
			lineNum = "0";
			recordType = "String";
			this.MailingAddressGrp = new MailingAddressGrp();
			TaxYr = form.PeriodEnd.ToDate().Year.ToString();
			XmlAttributeOverrides overrides = new XmlAttributeOverrides();
			this.BusinessName = new ACABusinessName(form.Name, "");

			this.TINRequestTypeCd = "BUSINESS_TIN";

			CInfo info = CInfo.GetByPrimaryKey(form.Co);
			// Each value falls back on its own: a form with its own city but an empty ZIP keeps
			// that city and takes the company record's ZIP.
			string ein = !string.IsNullOrEmpty(form.Ein) ? form.Ein : info.Ein;
			string add1 = !string.IsNullOrEmpty(form.Address1) ? form.Address1 : info.Address1;
			string add2 = !string.IsNullOrEmpty(form.Address2) ? form.Address2 : info.Address2;
			string city = !string.IsNullOrEmpty(form.City) ? form.City : info.City;
			string state = !string.IsNullOrEmpty(form.State) ? form.State : info.State;
			string zip = !string.IsNullOrEmpty(form.Zip) ? form.Zip : info.Zip;
			// Hyphens are stripped, so 12-3456789 becomes 123456789.
			this.EmployerEIN = ein.Replace("-", "");

			USAddressGrp address = new USAddressGrp();
			address.AddressLine1Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(add1, 0, false, false);
			address.AddressLine2Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(add2, 0, false, false);
			address.CityNm = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(city, 0, false, false);
			// State is upper-cased before cleaning, and the ZIP loses its hyphen, so 12345-6789 is
			// written as 123456789.
			address.USStateCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(state.ToUpper(), 0, false, false);
			address.USZIPCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(zip.Replace("-", ""), 0, false, false);
			this.MailingAddressGrp.USAddressGrp = address;

			bool IsReplacement = false;
			// Only an IsReplacement setting that parses as true turns this on. The ID then comes
			// from the key OriginalSubmissionID. plus form.Co, and if that setting is missing,
			// OriginalUniqueSubmissionId stays null.
			if (bool.TryParse(ConfigurationManager.AppSettings["IsReplacement"], out IsReplacement) && IsReplacement)
			{
				string OriginalSubmissionID = ConfigurationManager.AppSettings["OriginalSubmissionID." + form.Co];
				if (!string.IsNullOrEmpty(OriginalSubmissionID))
				{
					this.OriginalUniqueSubmissionId = OriginalSubmissionID;
				}
			}
		}

		public void AddContact(CompanyContacts contact)
		{
			// The work phone is used when present, otherwise the cell phone, and the chosen number
			// is passed through CleanPhoneNumber.
			ContactNameGrp = new ACAPerson(contact.FirstName, "", contact.LastName, "");
			ContactPhoneNum = contact.WorkPhone;
			if (string.IsNullOrEmpty(ContactPhoneNum))
			{
				ContactPhoneNum = contact.CellPhone;
			}
			ContactPhoneNum = CompanyACAUtility.CleanPhoneNumber(ContactPhoneNum);
		}
		[XmlAttribute()]
		public string recordType { get; set; }
		[XmlAttribute()]
		public string lineNum { get; set; }
		public int SubmissionId { get; set; }
		public string OriginalUniqueSubmissionId { get; set; }
		public string TestScenarioId { get; set; }
		public string TaxYr { get; set; }
		public ACABusinessName BusinessName { get; set; }
		public string BusinessNameControlTxt { get; set; }
		[XmlElement(Namespace = "urn:us:gov:treasury:irs:common")]
		public string TINRequestTypeCd { get; set; }
		[XmlElement(Namespace = "urn:us:gov:treasury:irs:common")]
		public string EmployerEIN { get; set; }
		public ACAPerson ContactNameGrp { get; set; }
		public string ContactPhoneNum { get; set; }
		public MailingAddressGrp MailingAddressGrp { get; set; }
		public int Form1095BAttachedCnt { get; set; }
		/// <summary>
		/// Each entry is written as its own Form1095BUpstreamDetail element, with no wrapping list
		/// element.
		/// </summary>
		[System.Xml.Serialization.XmlElementAttribute("Form1095BUpstreamDetail")]
		public List<Form1095BUpstreamDetail> Form1095BUpstreamDetail { get; set; }
		public string JuratSignaturePIN { get; set; }
		public string PersonTitleTxt { get; set; }
		public string SignatureDt { get; set; }
		/// <summary>
		/// XmlSerializer calls ShouldSerialize methods by naming convention, so the phone element
		/// is left out when ContactPhoneNum is null or empty, such as before AddContact runs.
		/// </summary>
		public bool ShouldSerializeContactPhoneNum() { return !string.IsNullOrEmpty(this.ContactPhoneNum); }
	}
}
