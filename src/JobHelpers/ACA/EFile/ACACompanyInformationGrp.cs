/*
 * Maps a tax preparer record onto the company information group of a transmittal. The transmitter
 * name is copied as is, and the address fields pass through StringUtility cleaners with fixed
 * length arguments. The contact name is split into first and last parts, and the phone number is
 * cleaned by CompanyACAUtility. The parameterless constructor leaves every field unset except an
 * empty mailing address.
 */
#region using
using System;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
#endregion

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
    [Serializable]
    public class ACACompanyInformationGrp
    {
        public ACACompanyInformationGrp()
        {
            // Both constructors create the address group first, and the other constructor writes
            // into MailingAddressGrp.USAddressGrp right after.
            MailingAddressGrp = new MailingAddressGrp();
        }

        public ACACompanyInformationGrp(STaxPrepInfo taxPreparer)
        {
            MailingAddressGrp = new MailingAddressGrp();
            CompanyNm = taxPreparer.TransmitterName;
            // Street lines pass 35 as the length argument and the city passes 22; state and ZIP
            // pass 0.
            MailingAddressGrp.USAddressGrp.AddressLine1Txt =
                StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(taxPreparer.TransmitterAddress, 35, false, false);
            MailingAddressGrp.USAddressGrp.AddressLine2Txt = StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(
                taxPreparer.TransmitterAddress2, 35, false, false);
            MailingAddressGrp.USAddressGrp.CityNm = StringUtility.CleanCityName(taxPreparer.TransmitterCity, 22, false);
            MailingAddressGrp.USAddressGrp.USStateCd =
                StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(taxPreparer.TransmitterState.ToUpper(), 0, false, false);
            MailingAddressGrp.USAddressGrp.USZIPCd =
                StringUtility.CleanNonLettersAndDigitsSpacesAndHypens(taxPreparer.TransmitterZip, 0, false, false);

            string firstName = "";
            string lastName = "";
            // A space after the first character wins: 'Jane Ann Doe' gives first 'Jane' and last
            // 'Ann Doe'. Otherwise the comma form 'Doe,Jane' gives last 'Doe' and first 'Jane',
            // untrimmed. A single word leaves both names empty.
            if (!string.IsNullOrEmpty(taxPreparer.TransmitterContact))
            {
                if (taxPreparer.TransmitterContact.IndexOf(' ') > 0)
                {
                    firstName = taxPreparer.TransmitterContact.Substring(0,
                        taxPreparer.TransmitterContact.IndexOf(' '));
                    lastName = taxPreparer.TransmitterContact.Substring(taxPreparer.TransmitterContact.IndexOf(' ') + 1);
                }
                else
                {
                    string[] names = taxPreparer.TransmitterContact.Split(',');
                    if (names.Length > 1)
                    {
                        lastName = names[0];
                        firstName = names[1];
                    }
                }
            }

            ContactNameGrp = new ACAPerson(firstName, "", lastName, "");
            ContactPhoneNum = CompanyACAUtility.CleanPhoneNumber(taxPreparer.TransmitterPhone);
        }

        public string CompanyNm { get; set; }

        public MailingAddressGrp MailingAddressGrp { get; set; }

        [System.Xml.Serialization.XmlElement()]
        public ACAPerson ContactNameGrp { get; set; }

        public string ContactPhoneNum { get; set; }

        /// <summary>
        /// XmlSerializer calls this by naming convention and leaves out ContactPhoneNum when it is
        /// null or empty.
        /// </summary>
        public bool ShouldSerializeContactPhoneNum()
        {
            return !string.IsNullOrEmpty(ContactPhoneNum);
        }
    }
}
