/*
 * Builds the vendor information group from a vendor code and a tax preparer record. It splits the
 * transmitter contact into first and last names and strips hyphens from the phone number. An empty
 * phone is omitted on write through ShouldSerializeContactPhoneNum.
 */
using System;
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
    [Serializable]
    public class ACAVendorInformationGrp
    {
        public ACAVendorInformationGrp()
        {
        }

        public ACAVendorInformationGrp(string vendorInd, STaxPrepInfo taxPreparer)
        {
            VendorCd = vendorInd;
            string firstName = "";
            string lastName = "";
            if (!string.IsNullOrEmpty(taxPreparer.TransmitterContact))
            {
                // Any comma sends the name to the comma split: 'Doe, Jane' gives last 'Doe' and
                // first 'Jane' after trimming, while 'Jane Doe' splits at the first space.
                if (taxPreparer.TransmitterContact.IndexOf(' ') > 0 && taxPreparer.TransmitterContact.IndexOf(',') < 0)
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
                        lastName = names[0].Trim();
                        firstName = names[1].Trim();
                    }
                }
            }

            ContactNameGrp = new ACAPerson(firstName, "", lastName, "");
            // Only hyphens are removed: '555-0100' becomes '5550100', and spaces or parentheses
            // stay.
            ContactPhoneNum = taxPreparer.TransmitterPhone.Replace("-", "");
        }

        public string VendorCd { get; set; }

        public ACAPerson ContactNameGrp { get; set; }

        public string ContactPhoneNum { get; set; }

        public bool ShouldSerializeContactPhoneNum()
        {
            return !string.IsNullOrEmpty(ContactPhoneNum);
        }
    }
}
