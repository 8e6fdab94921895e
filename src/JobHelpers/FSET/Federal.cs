/*
 * Reads a federal acknowledgement XML file into GenericACKRecord objects, one per
 * ItemAcknowledgement found under the Body, AcknowledgementAction, Acknowledgement,
 * TransmissionAcknowledgement and OriginAcknowledgement chain. Each record is stamped with the
 * helper's TaxCode and EffectiveDate and collects its EIN, status, return type, content location
 * and error list. When matching is requested, the records are then tied to a company through CTax.
 * A batch uses one list lookup, while a single record uses an EIN search. The data exchange reader
 * returns an empty list.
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
    public class Federal : IFSETFileHelperBase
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
            // The parameterless interface method always asks for company matching.
            return ReadAcknowledgementFile(true);
        }

        public List<GenericACKRecord> ReadAcknowledgementFile(bool matchRecords)
        {
            List<GenericACKRecord> records = new List<GenericACKRecord>();

            System.Xml.Linq.XDocument doc;
            System.Xml.Linq.XElement root;
            doc = System.Xml.Linq.XDocument.Load(FileName);
            //Find the root item.
            root = doc.Root;
            // Names here are compared by LocalName, so namespaced elements still match. Only the
            // document root and its direct children are checked for Body.
            if (root.Name.LocalName != "Body")
            {
                root = root.Elements().Where(x => x.Name.LocalName == "Body").Take(1).SingleOrDefault();
            }

            // If any level of the chain is missing, the read ends with an empty list rather than
            // an exception.
            var actionGroup = XmlUtility.GetChildNode(root, "AcknowledgementAction", false);
            if (actionGroup == null)
            {
                return records;
            }
            var ackGroup = XmlUtility.GetChildNode(actionGroup, "Acknowledgement", false);
            if (ackGroup == null)
            {
                return records;
            }
            var tpasGroup = XmlUtility.GetChildNode(ackGroup, "TransmissionAcknowledgement", false);
            if (tpasGroup == null)
            {
                return records;
            }
            var originGroup = XmlUtility.GetChildNode(tpasGroup, "OriginAcknowledgement", false);
            if (originGroup == null)
            {
                return records;
            }

            foreach (var item in originGroup.Elements())
            {
                // Each ItemAcknowledgement gives exactly one record, whatever its status.
                if (item.Name.LocalName.EqualsIgnoreCase("ItemAcknowledgement"))
                {
                    GenericACKRecord r = new GenericACKRecord();
                    r.TaxCode = TaxCode;
                    r.EffectiveDate = EffectiveDate;
                    r.AccountNumber = XmlUtility.ReadNode(item, "EIN");
                    r.AccountNumberType = "EIN";

                    r.ItemStatus = XmlUtility.ReadNode(item, "ItemStatus");
                    r.ReturnType = XmlUtility.ReadNode(item, "ReturnType");
                    r.ReturnIdentifier = XmlUtility.ReadNode(item, "OrigTransContentLocation");

                    //Obtain the error processing messages.
                    var category = item.Elements().Where(x => x.Name.LocalName == "Errors").Take(1).SingleOrDefault();
                    if (category != null)
                    {
                        foreach (XElement detailItem in category.Elements())
                        {
                            if (detailItem.Name.LocalName == "Error")
                            {
                                string errorCode = XmlUtility.ReadNode(detailItem, "ErrorCode");
                                string errorMessage = XmlUtility.ReadNode(detailItem, "ErrorMessage");
                                // A blank code or message gets a placeholder, so ErrorCodes and
                                // ErrorMessages always grow together and stay aligned by index.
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
                    records.Add(r);
                }
            }

            if (matchRecords == true)
            {
                // With no records, nothing is matched.
                if (records.Count > 1)
                {
                    //Batch mode
                    //Go get the list of this tax code
                    var taxList = CTax.GetListByTCode(TaxCode, EffectiveDate);

                    //Find the matching Ein within the batch of acks.
                    foreach (var item in records)
                    {
                        if (!string.IsNullOrEmpty(item.AccountNumber))
                        {
                            // The first tax record whose Ein equals the account number supplies
                            // Co. Records with no EIN or no match keep Co unset and, unlike single
                            // mode, get no error added.
                            var tax = taxList.Where(t => t.Ein == item.AccountNumber).Take(1).SingleOrDefault();
                            if (tax != null)
                            {
                                item.Co = tax.Co;
                            }
                        }
                    }
                }
                else if (records.Count == 1)
                {
                    //SingleMode 
                    var matches = CTax.GetByEIN(records[0].AccountNumber, EffectiveDate, records[0].TaxCode);
                    // Any count other than exactly one match, for example 0 or 2, adds error code
                    // -1 with a message giving the count, and Co stays unset.
                    if (matches.Count != 1)
                    {
                        records[0].ErrorCodes.Add("-1");
                        records[0].ErrorMessages.Add(string.Format("Unable to match AccountNumber to CTax : {0} matches found.", matches.Count));
                    }
                    else
                    {
                        records[0].Co = matches[0].Co;
                    }
                }
            }

            return records;
        }
    }

}
