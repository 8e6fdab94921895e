/*
 * Builds one individual's 1095-B record for XmlSerializer from an EmployeeACACoverage row. The
 * constructor takes the record id from either the state id or the regular id. It uses the tax
 * year, before or from 2017, to choose whether the taxpayer number goes in SSN or TIN and which of
 * the two correction groups is built. It then attaches a mailing, home or foreign address.
 * AddCoveredIndividual is called once per dependent, and each call appends an entry carrying
 * either an annual indicator or twelve monthly flags.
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
    [Serializable()]
    public class Form1095BUpstreamDetail
    {
        /// <summary>
        /// Parameterless constructor for XmlSerializer; every group and the covered-individual list
        /// stay null.
        /// </summary>
        public Form1095BUpstreamDetail()
        {
            lineNum = "0";
            recordType = "String";
        }

        /// <summary>
        /// original and originalReceiptID describe the earlier filing and are used only when the
        /// coverage row is flagged as a correction.
        /// </summary>
        public Form1095BUpstreamDetail(EmployeeACACoverage coverage, bool useStateIds, EmployeeACACoverage original = null, string originalReceiptID = "")
        {
            lineNum = "0";
            recordType = "String";

            ResponsibleIndividualGrp = new ACAResponsibleIndividualGrp();
            ResponsibleIndividualGrp.FormYear = coverage.Year.ToInt();

            // Example: Year "2016" writes the number, with dashes removed, as SSN; "2017" writes
            // it as TIN.
            if (coverage.Year.ToInt() < 2017)
            {
                ResponsibleIndividualGrp.SSN = coverage.SSN.Replace("-", "");
            }
            else
            {
                ResponsibleIndividualGrp.TIN = coverage.SSN.Replace("-", "");
            }

            CorrectedInd = coverage.IsFormCorrection == true ? "1" : "0";

            // Both the correction flag and an original row are needed. A correction without an
            // original still gets CorrectedInd "1" but no correction group.
            if (coverage.IsFormCorrection && original != null)
            {
                if (coverage.Year.ToInt() < 2017)
                {
                    CorrectedRecordInfoGrp = new ACACorrectedRecordInfoGrp(original, originalReceiptID, useStateIds);
                }
                else
                {
                    CorrectedRecordRecipientGrp = new ACACorrectedRecordRecipientGrp(original, originalReceiptID, useStateIds);
                }

            }

            // The same useStateIds flag was handed to the correction group above, so both ids come
            // from the same numbering.
            if (useStateIds)
            {
                RecordId = coverage.StateRecordID.ToInt();
            }
            else
            {
                RecordId = coverage.RecordID.ToInt();
            }

            TaxYr = coverage.Year;


            // Both address objects are created, but only the one built in the chosen branch is
            // attached to MailingAddressGrp.
            USAddressGrp responsibleAddress = new USAddressGrp();
            ForeignAddressGrp foreignAddress = new ForeignAddressGrp();
            // As on the 1095-C record, a whitespace-only mailing line counts as absent here, so
            // the home address is used instead.
            if (!string.IsNullOrWhiteSpace(coverage.Mailing_Address1))
            {
                responsibleAddress.AddressLine1Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.Mailing_Address1, 35);
                responsibleAddress.AddressLine2Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.Mailing_Address2, 35);
                responsibleAddress.CityNm = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.Mailing_City);
                responsibleAddress.USStateCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.Mailing_State.ToUpper());
                responsibleAddress.USZIPCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.Mailing_Zip);
                ResponsibleIndividualGrp.MailingAddressGrp.USAddressGrp = responsibleAddress;
            }
            else if (!string.IsNullOrEmpty(coverage.Address1))
            {
                // The home address is tested with IsNullOrEmpty, so a whitespace-only Address1
                // still takes this branch instead of the foreign one.
                responsibleAddress.AddressLine1Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.Address1, 35);
                responsibleAddress.AddressLine2Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.Address2);
                responsibleAddress.CityNm = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.City);
                responsibleAddress.USStateCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.State.ToUpper());
                responsibleAddress.USZIPCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(coverage.Zip);
                ResponsibleIndividualGrp.MailingAddressGrp.USAddressGrp = responsibleAddress;
            }
            else
            {
                // When neither address line is present, the employee is loaded by company and id,
                // and that employee's foreign address fields are used.
                EInfo employee = EInfo.GetEmployee(coverage.Co, coverage.Id);
                foreignAddress.AddressLine1Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(employee.ForeignAddress1, 35);
                foreignAddress.AddressLine2Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(employee.ForeignAddress2);
                foreignAddress.CityNm = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(employee.ForeignCity);
                foreignAddress.ForeignProvinceNm = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(employee.ForeignProvince);
                foreignAddress.ForeignPostalCd = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(employee.ForeignPostalCode);
                foreignAddress.CountryNm = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(employee.Country);
                // The country code is looked up from the name after cleaning, so the lookup sees
                // the cleaned text.
                foreignAddress.CountryCd = CompanyACAEFileUtility.CountryCodeFromCountryName(foreignAddress.CountryNm);
                ResponsibleIndividualGrp.MailingAddressGrp.ForeignAddressGrp = foreignAddress;
            }

            ResponsibleIndividualGrp.ResponsibleIndividualName = new ACAPerson(coverage.FirstName, coverage.MiddleName, coverage.LastName, "");
            // The birth date is formatted as yyyy-MM-dd, for example 1980-03-07.
            ResponsibleIndividualGrp.BirthDt = coverage.BirthDate.ToDate().ToString("yyyy-MM-dd");

        }

        /// <summary>
        /// The list is created on the first call. A record that never gets a dependent keeps
        /// CoveredIndividualGrp null, and no covered-individual element is written.
        /// </summary>
        public void AddCoveredIndividual(EmployeeACACoverageDependents dependent)
        {
            if (CoveredIndividualGrp == null)
                CoveredIndividualGrp = new List<CoveredIndividualGrp>();

            CoveredIndividualGrp covered = new CoveredIndividualGrp();
            covered.CoveredIndividualName = new ACAPerson(dependent.FirstName, "", dependent.LastName, "");
            // BirthDt is written only when the birth date converts to something later than
            // DateTime.MinValue; otherwise it stays unset.
            if (dependent.BirthDate.ToDate() > DateTime.MinValue)
            {
                covered.BirthDt = dependent.BirthDate.ToDate().ToString("yyyy-MM-dd");
            }

            covered.SSN = dependent.Ssn.Replace("-", "");

            // The indicator is annual when all twelve month values equal Month1, whatever that
            // shared value is. Twelve equal values give "1"; a single differing month gives "0"
            // and adds the monthly group below.
            if (dependent.Month1 == dependent.Month2 && dependent.Month1 == dependent.Month3 && dependent.Month1 == dependent.Month4 && dependent.Month1 == dependent.Month5 && dependent.Month1 == dependent.Month6 && dependent.Month1 == dependent.Month7 && dependent.Month1 == dependent.Month8 && dependent.Month1 == dependent.Month9 && dependent.Month1 == dependent.Month10 && dependent.Month1 == dependent.Month11 && dependent.Month1 == dependent.Month12)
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
                // Each flag is "1" when that month's value converts to true, and "0" otherwise.
                covereIndividualMonthlyIndGrp.JanuaryInd = dependent.Month1.ToBool() ? "1" : "0";
                covereIndividualMonthlyIndGrp.FebruaryInd = dependent.Month2.ToBool() ? "1" : "0";
                covereIndividualMonthlyIndGrp.MarchInd = dependent.Month3.ToBool() ? "1" : "0";
                covereIndividualMonthlyIndGrp.AprilInd = dependent.Month4.ToBool() ? "1" : "0";
                covereIndividualMonthlyIndGrp.MayInd = dependent.Month5.ToBool() ? "1" : "0";
                covereIndividualMonthlyIndGrp.JuneInd = dependent.Month6.ToBool() ? "1" : "0";
                covereIndividualMonthlyIndGrp.JulyInd = dependent.Month7.ToBool() ? "1" : "0";
                covereIndividualMonthlyIndGrp.AugustInd = dependent.Month8.ToBool() ? "1" : "0";
                covereIndividualMonthlyIndGrp.SeptemberInd = dependent.Month9.ToBool() ? "1" : "0";
                covereIndividualMonthlyIndGrp.OctoberInd = dependent.Month10.ToBool() ? "1" : "0";
                covereIndividualMonthlyIndGrp.NovemberInd = dependent.Month11.ToBool() ? "1" : "0";
                covereIndividualMonthlyIndGrp.DecemberInd = dependent.Month12.ToBool() ? "1" : "0";
                covered.CoveredIndividualMonthlyIndGrp = covereIndividualMonthlyIndGrp;
                covered.CoveredIndividualAnnualInd = "0";
            }

            // No limit on the number of entries is applied here.
            CoveredIndividualGrp.Add(covered);
        }

        [XmlAttribute()]
        public string recordType { get; set; }

        [XmlAttribute()]
        public string lineNum { get; set; }

        public int RecordId { get; set; }

        public string TestScenarioId { get; set; }

        public string CorrectedInd { get; set; }

        /// <summary>
        /// IsNullable = false keeps a null correction group out of the output, so only the group
        /// built for the form's year appears.
        /// </summary>
        [XmlElement(IsNullable = false)]
        public ACACorrectedRecordInfoGrp CorrectedRecordInfoGrp { get; set; }

        [XmlElement(IsNullable = false)]
        public ACACorrectedRecordRecipientGrp CorrectedRecordRecipientGrp { get; set; }

        public string TaxYr { get; set; }

        public ACAResponsibleIndividualGrp ResponsibleIndividualGrp { get; set; }

        public ACASponsoringEmployerInfoGrp SponsoringEmployerInfoGrp { get; set; }

        public ACAIssuerInfoGrp IssuerInfoGrp { get; set; }

        [XmlElement(ElementName = "CoveredIndividualGrp")]
        public List<CoveredIndividualGrp> CoveredIndividualGrp { get; set; }
    }

}
