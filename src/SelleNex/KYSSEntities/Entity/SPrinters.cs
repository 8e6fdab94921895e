/*
 * Maps a printer row, with its code, name, physical printer, port and device driver, and looks one
 * up by printer code.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A printer that jobs send their output to.
    /// </summary>
    public class SPrinters : RPEntityBase
    {
        public string PrinterCode { get; set; }
        public string PrinterName { get; set; }
        public string PhysicalPrinter { get; set; }
        public string Port { get; set; }
        public string DeviceDriver { get; set; }

        /// <summary>
        /// PrinterCode is the key matched through GetByColumn.
        /// </summary>
        public static SPrinters GetByPrimaryKey(string printerCode)
        {
            return GetByColumn<SPrinters>(nameof(PrinterCode), printerCode);
        }
    }
}
