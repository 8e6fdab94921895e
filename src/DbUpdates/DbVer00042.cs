/*
 * Registers update 42, which creates the nonclustered index IX_CCalendarVerifyDetail on
 * verificationId and then calendarId of CCalendarVerifyDetail. The index is created only if
 * sys.indexes does not already list that name on the table.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    internal class DbVer00042 : DbVerBase
    {
        public DbVer00042() {
            _dbVersion = 42;
            _sql = @"
				IF NOT EXISTS (SELECT * FROM sys.indexes WHERE object_id = OBJECT_ID(N'[dbo].[CCalendarVerifyDetail]') AND name = N'IX_CCalendarVerifyDetail')
				BEGIN
					CREATE NONCLUSTERED INDEX [IX_CCalendarVerifyDetail]
					ON [dbo].[CCalendarVerifyDetail] ([verificationId],[calendarId])
				END
            ";
        }
    }
}
