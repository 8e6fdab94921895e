using SelleNex.KYSSEntities.Entity;
using System.Configuration;
using System.Management;

namespace SelleNex.JobProcessors.JobHelpers {
    public class PrintUtility {

        ///<summary>Get the reader path</summary>
        ///<remarks>There is a meta key value pair for the ppss process.  Look the specific PDFReaderPath key, if no key value exist in the config the adobereader default path</remarks>
        /// <returns>The reader path from the config</returns>
        public static string GetReaderPath(string processType = "") {
            // The processType suffix selects a per-process key; an empty suffix reads the plain
            // "PDFReaderPath" key. A missing or empty value falls back to "AdobeReaderPath".
            string readerPath = ConfigurationManager.AppSettings.Get("PDFReaderPath" + processType);
            if (string.IsNullOrEmpty(readerPath)) {
                //use the default path
                readerPath = ConfigurationManager.AppSettings.Get("AdobeReaderPath");
            }
            return readerPath;
        }

        ///<summary>Get the reader arguments</summary>
        ///<remarks>There is a meta key value pair for the ppss process.  Look the specific PDFReaderArguments key, if no key value exist in the config the AdobeReaderArguments default path</remarks>
        /// <returns>The reader arguments string from the config</returns>
        public static string GetReaderArguments(string processType = "") {
            // Same suffix rule as the reader path, with "AdobeReaderArguments" as the fallback.
            string readerArguments = ConfigurationManager.AppSettings.Get("PDFReaderArguments" + processType);
            if (string.IsNullOrEmpty(readerArguments)) {
                //use the default printer arguments
                readerArguments = ConfigurationManager.AppSettings.Get("AdobeReaderArguments");
            }
            return readerArguments;
        }

        /// <param name="printerObj">This instance is to and from variable. This parameter expects a valid sprinter object</param>
        /// <param name="lookupPrinterByPrinterCode">true : if you want to resolve a physical printer based off of a valid sql server geo_station.printer_code.  false is intended for job processors so you can resolve to a physical printer based off of a matching sprinter.physical_printer</param>
        /// <returns>A hydrated sprinter so you can resolve the physical printer and printer driver</returns>
        public static SPrinters GetPrinter(SPrinters printerObj, bool lookupPrinterByPrinterCode = false) {
            // The same instance is updated and returned, so the caller's object changes. If
            // nothing matches, it comes back with its fields unchanged.
            SPrinters printer = printerObj;
            ManagementObjectSearcher searchPrinters = new ManagementObjectSearcher("SELECT * from Win32_Printer");
            ManagementObjectCollection printerCollection = searchPrinters.Get();
            foreach (ManagementObject printerObject in printerCollection) {
                object printerName = printerObject.GetPropertyValue("Name");
                object printerShareName = printerObject.GetPropertyValue("ShareName");
                object printerComputerName = printerObject.GetPropertyValue("SystemName");
                object descriptionVal = printerObject.GetPropertyValue("DriverName");
                object printerPortVal = printerObject.GetPropertyValue("PortName");
                // Only shared printers take part in the share path lookup; printers with no share
                // name are skipped in that mode.
                if (!lookupPrinterByPrinterCode && (printerShareName != null && !string.IsNullOrEmpty(printerShareName.ToString()))) {
                    //physical printer lookup
                    SPrinters tempPrinter = new SPrinters();
                    tempPrinter.PrinterCode = printerName.ToString();
                    tempPrinter.PrinterName = printerName.ToString();
                    // Builds the UNC share path from the WMI host and share name, e.g. SystemName
                    // "PS01" and ShareName "Lab2" give "\\PS01\Lab2".
                    tempPrinter.PhysicalPrinter = string.Format("\\\\{0}\\{1}", printerComputerName.ToString(), printerShareName.ToString());
                    if (printerPortVal != null && !string.IsNullOrEmpty(printerPortVal.ToString())) {
                        tempPrinter.Port = printerPortVal.ToString();
                    }
                    // The comparison ignores case, so a stored share path in any casing matches
                    // the built "\\server\share" form. It dereferences printer.PhysicalPrinter,
                    // which must be set on the incoming object in this mode.
                    if (tempPrinter.PhysicalPrinter.ToLower() == printer.PhysicalPrinter.ToLower()) {
                        printer.PrinterName = tempPrinter.PrinterName;
                        printer.DeviceDriver = descriptionVal.ToString();
                        printer.Port = tempPrinter.Port;
                        break;
                    }
                } else if (lookupPrinterByPrinterCode && printerName.ToString().ToLower() == printer.PrinterCode.ToLower()) {
                    printer.PrinterName = printerName.ToString();
                    printer.DeviceDriver = descriptionVal.ToString();
                    printer.PhysicalPrinter = printerName.ToString();
                    printer.Port = printerPortVal.ToString();
                    break;
                }
            }
            return printer;
        }
    }
}
