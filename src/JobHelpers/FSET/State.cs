/*
 * Reads a state acknowledgement XML file holding one ItemAcknowledgement into a single
 * GenericACKRecord. ReadStateFile takes the state EIN value and type as the account number and
 * type, and copies the status, return identifier and return type. It also collects the error list,
 * putting placeholders in for blank codes or messages. Optionally, it matches the account number
 * to exactly one CTax entry to set the company code. ReadAcknowledgementFile wraps that record in
 * a list without matching, and the data exchange reader returns an empty list.
 */
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace SelleNex.JobProcessors.JobHelpers.FSET
{
    public class State : IFSETFileHelperBase
    {
        public string FileName { get; set; }

        //This tax code is for filtering which records to read/write.
        public string TaxCode { get; set; }     //Will allow to pass in blank.

        //This tax effective date is for filtering which records to read/write.
        public DateTime EffectiveDate { get; set; }

        //This method returns a list of DataExchangeRecord in the DataExchange XML file.
        public List<DataExchangeRecord> ReadDataExchangeFile()
        {
            List<DataExchangeRecord> recordList = new List<DataExchangeRecord>();
            return recordList;
        }

        //This method returns a list of GenericACKRecords in the acknowledgement file.
        public List<GenericACKRecord> ReadAcknowledgementFile()
        {
            List<GenericACKRecord> records = new List<GenericACKRecord>();
            // Matching is turned off here, so records from this path have no Co set.
            var r = ReadStateFile(TaxCode, FileName, EffectiveDate, false);
            if (r != null)
            {
                records.Add(r);
            }
            return records;
        }

        public GenericACKRecord ReadStateFile(string taxCode, string fileName, DateTime effectiveDate, bool matchRecord = false)
        {
            GenericACKRecord r = new GenericACKRecord();
            r.TaxCode = taxCode;
            r.EffectiveDate = effectiveDate;

            System.Xml.Linq.XDocument doc;
            System.Xml.Linq.XElement root;
            doc = System.Xml.Linq.XDocument.Load(fileName);
            //Find the root item.
            root = doc.Root;
            // Names are compared by LocalName. Only the root and its direct children are searched
            // for ItemAcknowledgement.
            if (root.Name.LocalName != "ItemAcknowledgement")
            {
                root = root.Elements().Where(x => x.Name.LocalName == "ItemAcknowledgement").Take(1).SingleOrDefault();
            }

            // Both the account number and its type come from the StateEIN element.
            var stateEin = XmlUtility.GetChildNode(root, "StateEIN", false);
            r.AccountNumber = XmlUtility.ReadNode(stateEin, "StateEINValue");
            r.AccountNumberType = XmlUtility.ReadNode(stateEin, "TypeStateEIN");

            r.ItemStatus = XmlUtility.ReadNode(root, "ItemStatus");
            r.ReturnIdentifier = XmlUtility.ReadNode(root, "StateReturnIdentifier");
            r.ReturnType = XmlUtility.ReadNode(root, "ReturnType");

            //Obtain the error processing messages.
            var category = root.Elements().Where(x => x.Name.LocalName == "Errors").Take(1).SingleOrDefault();
            if (category != null)
            {
                XAttribute errorCountAttribute = category.Attribute("errorCount");
                int errorCount = errorCountAttribute.Value.ToString().ToInt();
                foreach (XElement detailItem in category.Elements())
                {
                    if (detailItem.Name.LocalName == "Error")
                    {
                        string errorCode = XmlUtility.ReadNode(detailItem, "ErrorCode");
                        string errorMessage = XmlUtility.ReadNode(detailItem, "ErrorMessage");
                        // Placeholders keep ErrorCodes and ErrorMessages the same length and
                        // aligned by index.
                        if (string.IsNullOrEmpty(errorCode))
                        {
                            errorCode = "-1";
                        }
                        if (string.IsNullOrEmpty(errorMessage))
                        {
                            errorMessage = "Unknown Error";
                        }
                        r.ErrorCodes.Add(errorCode);
                        r.ErrorMessages.Add(errorMessage);
                    }
                }
            }

            // A record without an account number is returned as read, with no matching attempted
            // even when matching is requested.
            if (!string.IsNullOrEmpty(r.AccountNumber))
            {
                if (matchRecord == true)
                {
                    var matches = CTax.GetByEIN(r.AccountNumber, effectiveDate, r.TaxCode);
                    // Any count other than exactly one match, for example 0 or 3, adds error -1
                    // with the count and leaves Co unset.
                    if (matches.Count != 1)
                    {
                        r.ErrorCodes.Add("-1");
                        r.ErrorMessages.Add(string.Format("Unable to match AccountNumber to CTax : {0} matches found.", matches.Count));
                    }
                    else
                    {
                        r.Co = matches[0].Co;
                    }
                }
            }

            return r;
        }
    }
}
