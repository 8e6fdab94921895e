// Stand-in for WMI's System.Management (ManagementObjectSearcher over Win32_Printer), which Mono
// does not implement. The installed printers come from a plain list, the file that AppSetting
// PrinterList names: one printer a line, "name,share path,driver,port", for example
// "P1,\\PS01\P1,Generic PDF,LPT1:". A share path \\PS01\P1 answers SystemName PS01 and ShareName
// P1; a printer without one is not shared and answers the local machine's name.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        /// <summary>
        /// Only Win32_Printer is asked for, so the query is not read.
        /// </summary>
        public ManagementObjectSearcher(string query)
        {
        }

        /// <summary>
        /// The printers of the list, in its order; none when the list is not there.
        /// </summary>
        public ManagementObjectCollection Get()
        {
            var printers = new ManagementObjectCollection();
            var list = ConfigurationManager.AppSettings["PrinterList"];
            if (string.IsNullOrEmpty(list) || !File.Exists(list))
            {
                return printers;
            }
            foreach (var line in File.ReadAllLines(list))
            {
                if (line.Trim().Length == 0)
                {
                    continue;
                }
                var fields = (line + ",,,").Split(',');
                var share = fields[1].Trim().TrimStart('\\').Split(new[] { '\\' }, 2);
                var printer = new ManagementObject();
                printer.Properties["Name"] = fields[0].Trim();
                printer.Properties["SystemName"] = share.Length == 2 ? share[0] : Environment.MachineName;
                printer.Properties["ShareName"] = share.Length == 2 ? share[1] : null;
                printer.Properties["DriverName"] = fields[2].Trim();
                printer.Properties["PortName"] = fields[3].Trim();
                printers.Add(printer);
            }
            return printers;
        }
    }

    public class ManagementObjectCollection : List<ManagementObject>
    {
    }

    public class ManagementObject
    {
        internal Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        public object GetPropertyValue(string propertyName)
        {
            return Properties.TryGetValue(propertyName, out var value) ? value : null;
        }
    }
}
