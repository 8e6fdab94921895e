/*
 * Builds one employee's 1095-C record for XmlSerializer from an EmployeeACACoverage row. The
 * constructor sets the record id, correction group, tax year, SSN, name and a mailing, home or
 * foreign address. It passes the row to ACAEmployeeOfferAndCoverageGrp for the offer and coverage
 * part. AddCoveredIndividual is called per dependent with a list of two-digit month strings, and a
 * dependent's month is flagged only when the dependent's flag is true and that month is in the
 * list. ShouldSerialize methods omit the correction info group, contact phone, age and
 * covered-individual list when they hold no usable value.
 */
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
    [Serializable]
    public class Form1095CUpstreamDetail
    {
        /// <summary>
        /// Parameterless constructor for XmlSerializer; with HasCoveredDependent false, no
        /// covered-individual element is written.
        /// </summary>
        public Form1095CUpstreamDetail()
        {
            lineNum = "0";
            recordType = "String";
            HasCoveredDependent = false;
        }

        /// <summary>
        /// original and originalReceiptID are used only when the coverage row is flagged as a
        /// correction.
        /// </summary>
        public Form1095CUpstreamDetail(EmployeeACACoverage coverage, bool useStateIds, EmployeeACACoverage original = null, string originalReceiptID = "")
        {
            lineNum = "0";
            recordType = "String";
            HasCoveredDependent = false;

            if (useStateIds)
            {
                RecordId = coverage.StateRecordID.ToInt();
            }
            else
            {
                RecordId = coverage.RecordID.ToInt();
            }

            // Example: IsFormCorrection true gives "1", and ShouldSerializeCorrectedRecordInfoGrp
            // then allows that group; false gives "0".
            CorrectedInd = coverage.IsFormCorrection == true ? "1" : "0";

            if (coverage.IsFormCorrection && original != null)
            {
                // Years before 2017 use the record-info shape; 2017 and later use the recipient
                // shape.
                if (coverage.Year.ToInt() < 2017)
                {
                    CorrectedRecordInfoGrp = new ACACorrectedRecordInfoGrp(original, originalReceiptID, useStateIds);
                }
                else
                {
                    CorrectedRecordRecipientGrp = new ACACorrectedRecordRecipientGrp(original, originalReceiptID, useStateIds);
                }
            }

            TaxYr = coverage.Year;

            // EmployeeInfoGrp is created before the address branches because each of them assigns
            // into its MailingAddressGrp.
            EmployeeInfoGrp = new ACAEmployeeInfoGrp();
            USAddressGrp addressEmployee = new USAddressGrp();
            ForeignAddressGrp foreignAddress = new ForeignAddressGrp();
            // The mailing address is used when its first line has visible text. Otherwise the home
            // address is used when its first line has visible text, and otherwise the foreign
            // address from the employee record.
            if (!string.IsNullOrWhiteSpace(coverage.Mailing_Address1))
            {
                addressEmployee.AddressLine1Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.Mailing_Address1, 35);
                addressEmployee.AddressLine2Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.Mailing_Address2, 35);
                addressEmployee.CityNm = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.Mailing_City);
                addressEmployee.USStateCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.Mailing_State.ToUpper());
                addressEmployee.USZIPCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.Mailing_Zip);
                EmployeeInfoGrp.MailingAddressGrp.USAddressGrp = addressEmployee;
            }
            else if (!string.IsNullOrWhiteSpace(coverage.Address1))
            {
                addressEmployee.AddressLine1Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.Address1, 35);
                addressEmployee.AddressLine2Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.Address2);
                addressEmployee.CityNm = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.City);
                addressEmployee.USStateCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.State.ToUpper());
                addressEmployee.USZIPCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.Zip);
                EmployeeInfoGrp.MailingAddressGrp.USAddressGrp = addressEmployee;
            }
            else
            {
                // With no usable address line, the employee is loaded by company and id to get the
                // foreign address.
                EInfo employee = EInfo.GetEmployee(coverage.Co, coverage.Id);
                foreignAddress.AddressLine1Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(employee.ForeignAddress1, 35);
                foreignAddress.AddressLine2Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(employee.ForeignAddress2);
                foreignAddress.CityNm = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(employee.ForeignCity);
                foreignAddress.ForeignProvinceNm = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(employee.ForeignProvince);
                foreignAddress.ForeignPostalCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(employee.ForeignPostalCode);
                foreignAddress.CountryNm = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(employee.Country);
                // The country code is looked up from the already cleaned country name.
                foreignAddress.CountryCd = CompanyACAEFileUtility.CountryCodeFromCountryName(foreignAddress.CountryNm);
                EmployeeInfoGrp.MailingAddressGrp.ForeignAddressGrp = foreignAddress;
            }

            EmployeeInfoGrp.SSN = coverage.SSN.Replace("-", "");
            EmployeeInfoGrp.OtherCompletePersonName = new ACAPerson(coverage.FirstName, coverage.MiddleName, coverage.LastName, "");

            // The offer and coverage group is built from the same coverage row by that class's
            // constructor.
            EmployeeOfferAndCoverageGrp = new ACAEmployeeOfferAndCoverageGrp(coverage);

            // The list starts empty and is not written until AddCoveredIndividual sets
            // HasCoveredDependent.
            CoveredIndividualGrp = new List<CoveredIndividualGrp>();

        }

        [XmlAttribute()]
        public string recordType { get; set; }

        [XmlAttribute()]
        public string lineNum { get; set; }

        public int RecordId { get; set; }

        public string CorrectedInd { get; set; }

        public ACACorrectedRecordInfoGrp CorrectedRecordInfoGrp { get; set; }

        public ACACorrectedRecordRecipientGrp CorrectedRecordRecipientGrp { get; set; }

        public string TaxYr { get; set; }

        public ACAEmployeeInfoGrp EmployeeInfoGrp { get; set; }

        public string ALEContactPhoneNum { get; set; }

        public string StartMonthNumberCd { get; set; }

        public string AgeNum { get; set; }

        public ACAEmployeeOfferAndCoverageGrp EmployeeOfferAndCoverageGrp { get; set; }

        public string CoveredIndividualInd { get; set; }

        [XmlElement(ElementName = "CoveredIndividualGrp")]
        public List<CoveredIndividualGrp> CoveredIndividualGrp { get; set; }

        /// <summary>
        /// Set by AddCoveredIndividual and read by ShouldSerializeCoveredIndividualGrp. Because it
        /// is private, XmlSerializer does not write it.
        /// </summary>
        private bool HasCoveredDependent { get; set; }

        /// <summary>
        /// selfCoverageMonths holds two-digit month strings "01" to "12". It both decides whether
        /// the indicator can be annual and masks each monthly flag.
        /// </summary>
        public void AddCoveredIndividual(EmployeeACACoverageDependents dependent, List<string> selfCoverageMonths)
        {
            DateTime tempDate;

            // A parsable birth date is rewritten on the caller's dependent object as yyyy-MM-dd,
            // parsed with the current culture. An unparsable value passes through unchanged into
            // BirthDt.
            if (DateTime.TryParse(dependent.BirthDate, out tempDate)) {
                dependent.BirthDate = tempDate.ToString("yyyy-MM-dd");
                }

            CoveredIndividualGrp covered = new CoveredIndividualGrp();
            covered.CoveredIndividualName = new ACAPerson(dependent.FirstName, "", dependent.LastName, "");
            covered.BirthDt = dependent.BirthDate;
            covered.SSN = dependent.Ssn.Replace("-", "");

            // Annual requires all twelve dependent month values to be equal and selfCoverageMonths
            // to hold exactly twelve entries. Example: a dependent true in every month, with
            // selfCoverageMonths {"01","02","03"}, gets "0".
            if (dependent.Month1 == dependent.Month2 && dependent.Month1 == dependent.Month3 && dependent.Month1 == dependent.Month4 && dependent.Month1 == dependent.Month5 && dependent.Month1 == dependent.Month6 && dependent.Month1 == dependent.Month7 && dependent.Month1 == dependent.Month8 && dependent.Month1 == dependent.Month9 && dependent.Month1 == dependent.Month10 && dependent.Month1 == dependent.Month11 && dependent.Month1 == dependent.Month12 && selfCoverageMonths.Count == 12)
            {
                covered.CoveredIndividualAnnualInd = "1";
            }
            else
            {
                covered.CoveredIndividualAnnualInd = "0";
            }

            if (covered.CoveredIndividualAnnualInd == "0")
            {
                CoveredIndividualMonthlyIndGrp covereIndividualMonthlyIndGrp = new CoveredIndividualMonthlyIndGrp();
                // Continuing that example, January to March get "1" and April to December get "0".
                // Each month needs the dependent's flag true and its two-digit string present in
                // selfCoverageMonths.
                covereIndividualMonthlyIndGrp.JanuaryInd = dependent.Month1.ToBool() && (selfCoverageMonths.IndexOf("01") >= 0)  ? "1" : "0";
                covereIndividualMonthlyIndGrp.FebruaryInd = dependent.Month2.ToBool() && (selfCoverageMonths.IndexOf("02") >= 0) ? "1" : "0";
                covereIndividualMonthlyIndGrp.MarchInd = dependent.Month3.ToBool() && (selfCoverageMonths.IndexOf("03") >= 0) ? "1" : "0";
                covereIndividualMonthlyIndGrp.AprilInd = dependent.Month4.ToBool() && (selfCoverageMonths.IndexOf("04") >= 0) ? "1" : "0";
                covereIndividualMonthlyIndGrp.MayInd = dependent.Month5.ToBool() && (selfCoverageMonths.IndexOf("05") >= 0) ? "1" : "0";
                covereIndividualMonthlyIndGrp.JuneInd = dependent.Month6.ToBool() && (selfCoverageMonths.IndexOf("06") >= 0) ? "1" : "0";
                covereIndividualMonthlyIndGrp.JulyInd = dependent.Month7.ToBool() && (selfCoverageMonths.IndexOf("07") >= 0) ? "1" : "0";
                covereIndividualMonthlyIndGrp.AugustInd = dependent.Month8.ToBool() && (selfCoverageMonths.IndexOf("08") >= 0) ? "1" : "0";
                covereIndividualMonthlyIndGrp.SeptemberInd = dependent.Month9.ToBool() && (selfCoverageMonths.IndexOf("09") >= 0) ? "1" : "0";
                covereIndividualMonthlyIndGrp.OctoberInd = dependent.Month10.ToBool() && (selfCoverageMonths.IndexOf("10") >= 0) ? "1" : "0";
                covereIndividualMonthlyIndGrp.NovemberInd = dependent.Month11.ToBool() && (selfCoverageMonths.IndexOf("11") >= 0) ? "1" : "0";
                covereIndividualMonthlyIndGrp.DecemberInd = dependent.Month12.ToBool() && (selfCoverageMonths.IndexOf("12") >= 0) ? "1" : "0";
                covered.CoveredIndividualMonthlyIndGrp = covereIndividualMonthlyIndGrp;
            }

            // At most 99 entries are kept; the 100th and later dependents are not added.
            if (CoveredIndividualGrp.Count < 99)
            {
                CoveredIndividualGrp.Add(covered);
            }

            // The flag is set even when the cap dropped the entry, so the list is written whenever
            // this method has been called.
            HasCoveredDependent = true;
        }

        /// <summary>
        /// The group is written only when CorrectedInd parses as a positive integer, so "0", empty
        /// or null omits it.
        /// </summary>
        public bool ShouldSerializeCorrectedRecordInfoGrp()
        {
            int val = 0;
            return int.TryParse(CorrectedInd, out val) && val > 0;
        }

        /// <summary>
        /// A null or empty phone number leaves the element out.
        /// </summary>
        public bool ShouldSerializeALEContactPhoneNum()
        {
            return !string.IsNullOrEmpty(ALEContactPhoneNum);
        }

        /// <summary>
        /// Ages 1 to 99 inclusive are written; "0", "100", empty or non-numeric text omits AgeNum.
        /// </summary>
        public bool ShouldSerializeAgeNum()
        {
            int age = 0;
            if (int.TryParse(AgeNum, out age))
            {
                if (age > 0 && age < 100)
                {
                    return true;
                }

                return false;
            }

            return false;
        }

        /// <summary>
        /// The constructor always creates the list, so this flag, not the list being null, decides
        /// whether the element appears.
        /// </summary>
        public bool ShouldSerializeCoveredIndividualGrp()
        {
            return HasCoveredDependent;
        }
    }
}
