/*
 * Registers update 44, which inserts the eight 2021 rows into SAffordableCareActFormOptionDetails.
 * Every INSERT runs only when no row with its FormCode exists, so partial or repeated runs end
 * with one row per code.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    internal class DbVer00044 : DbVerBase
    {
        public DbVer00044() {
            // Version 44 is tied to the 2021 set below. Update 45 later adds a ninth 2021 code,
            // '21B1095CCONT2', that this script does not include.
            _dbVersion = 44;
            // The codes start with 21 to match the range 01/01/2021 to 12/31/2021. The three
            // '1094-B' rows and the five '1094-C' rows follow the same split as earlier years:
            // IsEmployeeForm is 0 for 1094 codes and 1 for 1095 codes, so '21B1094C3' gets 0 and
            // '21B1095C' gets 1. An existing row is matched on FormCode alone and is not modified.
            // The date text is parsed as month/day/year under the session setting, and GO is a
            // client-side batch separator.
            _sql = @"
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '21B1094B') 
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','21B1094B','01/01/2021','12/31/2021',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '21B1095B')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','21B1095B','01/01/2021','12/31/2021',1)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '21B1095BCONT')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','21B1095BCONT','01/01/2021','12/31/2021',1)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '21B1094C1')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','21B1094C1','01/01/2021','12/31/2021',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '21B1094C2')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','21B1094C2','01/01/2021','12/31/2021',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '21B1094C3')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','21B1094C3','01/01/2021','12/31/2021',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '21B1095C')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','21B1095C','01/01/2021','12/31/2021',1)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '21B1095CCONT')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','21B1095CCONT','01/01/2021','12/31/2021',1)
                GO -- Script Break
            ";
        }
    }
}
