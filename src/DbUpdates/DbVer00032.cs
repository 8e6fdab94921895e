/*
 * Registers update 32, which adds one ReadyPayConversionMapping row. The row maps TheirCode
 * 'OR-TRA1' to RPCode 'ORSTT-E' for RemoteSystem 'M3'.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    internal class DbVer00032 : DbVerBase
    {
        public DbVer00032() {
            _dbVersion = 32;
            // The check matches TheirCode alone, so an existing row with that code under any
            // ItemType or RemoteSystem prevents the insert.
            _sql = @"

            IF NOT EXISTS(SELECT 1 FROM ReadyPayConversionMapping WHERE TheirCode = 'OR-TRA1') BEGIN
                INSERT INTO [ReadyPayConversionMapping] ([ItemType],[TheirCode],[RPCode],[RemoteSystem]) VALUES('TaxCode','OR-TRA1','ORSTT-E','M3')
            END

            GO -- Script Break
           
            ";
        }
    }
}
