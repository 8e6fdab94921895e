/*
 * Registers update 34, which adds the priorDate and calendarId columns to EEmployeeEligibilityLog.
 * It also adds a foreign key from calendarId to CCalendar and a check that calendarId is not null.
 * Each step first tests whether its column or constraint already exists, so the script can be
 * rerun.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    internal class DbVer00034 : DbVerBase
    {
        public DbVer00034() {
            _dbVersion = 34;
            // The GO lines split the steps into separate batches, so each constraint is compiled
            // after calendarId exists. WITH NOCHECK skips validating existing rows, so those rows
            // may keep a null calendarId, while later inserts and updates must supply one.
            _sql = @"
                IF COL_LENGTH('EEmployeeEligibilityLog', 'priorDate') IS NULL
                BEGIN
                    ALTER TABLE EEmployeeEligibilityLog
                    ADD priorDate datetime NULL
                END
                GO -- Script Break

                IF COL_LENGTH('EEmployeeEligibilityLog', 'calendarId') IS NULL
                BEGIN
                    ALTER TABLE EEmployeeEligibilityLog
                    ADD calendarId uniqueidentifier NULL
                END
                GO -- Script Break

                IF OBJECT_ID('FK_EEmployeeEligibilityLog_CCalendar', 'F') IS NULL
                BEGIN
                    ALTER TABLE EEmployeeEligibilityLog
                    ADD CONSTRAINT FK_EEmployeeEligibilityLog_CCalendar FOREIGN KEY (calendarId) REFERENCES CCalendar (calendarId)
                END
                GO -- Script Break

                IF OBJECT_ID('CK_EEmployeeEligibilityLog_CalendarId', 'C') IS NULL
                BEGIN
                    ALTER TABLE EEmployeeEligibilityLog
                    WITH NOCHECK
                    ADD CONSTRAINT CK_EEmployeeEligibilityLog_CalendarId CHECK (CalendarId IS NOT NULL)
                END
                GO -- Script Break
            ";
        }
    }
}
