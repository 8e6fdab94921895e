/*
 * Database update step 28 inserts one job class row into SJobClass, but only if no row already has
 * its fixed guidfield.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    class DbVer00028 : DbVerBase
    {
        public DbVer00028() : base()
        {
            _dbVersion = 28;
            // This regular literal spells line breaks as \r\n and tabs as \t. The IF NOT EXISTS
            // guard makes a rerun skip the insert instead of adding a duplicate row.
            _sql = "\r\n\r\n            IF NOT EXISTS (SELECT 1 FROM [SJobClass] WHERE [guidfield] = 'F4A77FB7-5BB5-4CD5-91E7-72C86C93D551')\r\n            BEGIN\r\n\t            INSERT INTO [SJobClass] \r\n\t\t            ([jobClass], [description], [processor], [props], [logLevel], [warningUser], [errorUser], [guidfield], \r\n\t\t\t            [jobDescriptionFormat], [allowResubmit], [adminOnly], [allowResubmitDone])\r\n\t            VALUES \r\n\t\t            ('FileImport.Net', 'FileImport.Net - File Imports Job', NULL, NULL, NULL, NULL, NULL, 'F4A77FB7-5BB5-4CD5-91E7-72C86C93D551', \r\n\t\t\t            NULL, 1, 1, 1)\r\n            END\r\n            GO -- Script Break\r\n            ";
        }
    }
}
