/*
 * Reads a state data exchange XML file into DataExchangeRecord objects, one per
 * ResponseExchangeDataState element. Each record carries the status message, state withholding
 * number, federal EIN and a list of rate details. ReadDataExchangeFile walks the XML and passes
 * each TaxRates entry through FixupDetail, which maps rate names to internal tax codes and scales
 * the rate. It then looks up the companies that share the record's federal EIN. Each non-parent
 * company gets its own copy of the record, added before the original, and the original is assigned
 * to the parent company when one is found.
 */
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace SelleNex.JobProcessors.JobHelpers.FSET
{
    public class California : IFSETFileHelperBase
    {
        public string FileName { get; set; }

        //This tax code is for filtering which records to read/write.
        public string TaxCode { get; set; }     //Will allow to pass in blank.

        //This tax effective date is for filtering which records to read/write.
        public DateTime EffectiveDate { get; set; }

        public bool BlockETT { get; set; }

        //This method returns a list of DataExchangeRecord in the DataExchange XML file.
        public List<DataExchangeRecord> ReadDataExchangeFile()
        {
            List<DataExchangeRecord> recordList = new List<DataExchangeRecord>();

            System.Xml.Linq.XDocument doc;
            System.Xml.Linq.XElement root;
            doc = System.Xml.Linq.XDocument.Load(FileName);

            //Find the root item.
            root = doc.Root;
            // The comparison uses the full XName, so a Transmission root in a namespace does not
            // match. Only direct children of the document root are searched, and if none is named
            // Transmission, root becomes null.
            if (root.Name != "Transmission")
            {
                root = root.Elements().Where(x => x.Name == "Transmission").Take(1).SingleOrDefault();
            }

            var state = XmlUtility.GetChildNode(root, "DataExchangeState", true);

            //State electronic transmission data exchange file

            foreach (System.Xml.Linq.XElement item in state.Elements())
            {
                // Other child elements of DataExchangeState are skipped.
                if (item.Name == "ResponseExchangeDataState")
                {
                    DataExchangeRecord r = new DataExchangeRecord();

                    // The status message and state EIN are read through nested lookups, each
                    // guarded so that a missing parent or child only leaves the property unset.
                    var status = XmlUtility.GetChildNode(item, "StatusOfRequest", true);
                    XElement msg = null;
                    if (status != null)
                    {
                        msg = XmlUtility.GetChildNode(status, "StatusMessage", true);
                    }
                    if (msg != null)
                    {
                        r.StatusMessage = msg.Value;
                    }
                    var stateEin = XmlUtility.GetChildNode(item, "StateEIN", true);
                    if (stateEin != null)
                    {
                        XElement value = XmlUtility.GetChildNode(stateEin, "StateEINValue", true);
                        if (value != null)
                        {
                            r.StateWithholdingNumber = value.Value;
                        }
                    }

                    var fedEin = XmlUtility.GetChildNode(item, "FederalEIN", true);
                    if (fedEin != null)
                    {
                        r.FederalEIN = fedEin.Value;
                    }

                    // Every TaxRates child becomes one detail. The lookups inside the loop are not
                    // null-checked, so each TaxRates entry is expected to carry TypeOfRate, Rate
                    // and both effective dates.
                    var details = item.Elements().Where(x => x.Name == "TaxRates").ToList();
                    if (details != null)
                    {
                        foreach (XElement detailItem in details)
                        {
                            DataExchangeRecordDetail d = new DataExchangeRecordDetail();

                            var taxType = XmlUtility.GetChildNode(detailItem, "TypeOfRate", true);
                            d.TaxCode = taxType.Value;

                            var rate = XmlUtility.GetChildNode(detailItem, "Rate", true);
                            d.TaxRate = rate.Value.ToDouble();

                            var begin = XmlUtility.GetChildNode(detailItem, "BeginRateEffectiveDate", true);
                            d.StartDate = begin.Value.ToShortDate();

                            var end = XmlUtility.GetChildNode(detailItem, "EndRateEffectiveDate", true);
                            d.EndDate = end.Value.ToShortDate();

                            // FixupDetail must run before the checks below, because they compare
                            // the mapped code and the rate already divided by 100.
                            d = FixupDetail(d);

                            // For example, a rate of 6.2 for unemployment insurance becomes CASUI
                            // at .062, which marks the record to block the employment training
                            // tax.
                            if (d.TaxCode == "CASUI" && d.TaxRate == .062)
                            {
                                r.BlockETT = true;
                            }

                            // Disability insurance is mapped to an empty code, so it is dropped
                            // here.
                            if (!string.IsNullOrEmpty(d.TaxCode))
                            {
                                r.Details.Add(d);
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(r.FederalEIN))
                    {
                        // A nine-digit EIN such as 123456789 is reformatted as 12-3456789 before
                        // it is used as the Ein search filter.
                        if (!r.FederalEIN.Contains("-"))
                        {
                            string fEIN = r.FederalEIN.Substring(0, 2) + "-" + r.FederalEIN.Substring(2);
                            r.FederalEIN = fEIN;
                        }
                        Hashtable searchFilter = new Hashtable();
                        searchFilter.Add(CInfo.DBFieldName.Ein.ToString(), r.FederalEIN);

                        List<CInfo> companyList = CInfo.SearchCompanies(searchFilter, true);
                        if (companyList == null)
                        {
                            companyList = new List<CInfo>();
                        }
                        // A company whose ParentCompany equals its own Co is the parent and is
                        // attached to the original record; every other company gets its own copy.
                        // If several parents match, the last one wins.
                        foreach (var i in companyList)
                        {
                            if (i.ParentCompany == i.Co)
                            {
                                r.Company = i;
                                r.Co = i.Co;
                            }
                            else
                            {
                                DataExchangeRecord drCo = new DataExchangeRecord();
                                drCo.BlockETT = r.BlockETT;
                                // The copy shares the same Details list instance as the original,
                                // so changing one record's details changes all of them.
                                drCo.Details = r.Details;
                                drCo.FederalEIN = r.FederalEIN;
                                drCo.StateWithholdingNumber = r.StateWithholdingNumber;
                                drCo.StatusMessage = r.StatusMessage;
                                drCo.Company = i;
                                drCo.Co = i.Co;

                                recordList.Add(drCo);
                            }
                        }
                    }
                    // The original record is always added after any copies. This happens even when
                    // no EIN was read or no parent company matched, in which case Company and Co
                    // stay unset.
                    recordList.Add(r);
                }
            }

            return recordList;
        }

        //This method takes one DataExchangeRecordDetail object and translates it into KYSS expectations.
        public DataExchangeRecordDetail FixupDetail(DataExchangeRecordDetail item)
        {
            // Matching uses the lowered code, and unrecognized names keep their original text. The
            // rate is divided by 100 in every case, so 0.1 becomes .001.
            switch (item.TaxCode.ToLower())
            {
                case "unemployment insurance":
                    item.TaxCode = "CASUI";
                    break;
                case "disability insurance":
                    item.TaxCode = "";
                    break;
                case "employment training tax":
                    item.TaxCode = "CAETT";
                    break;
            }
            item.TaxRate = (item.TaxRate/100);
            return item;
        }

        //This method returns a list of GenericACKRecords in the acknowledgement file.
        public List<GenericACKRecord> ReadAcknowledgementFile()
        {
            // Acknowledgement files are not parsed for this state, so callers get an empty list.
            var records = new List<GenericACKRecord>();

            return records;
        }
    }
}
