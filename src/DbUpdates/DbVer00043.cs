/*
 * Registers update 43, which adds the eight 2020 rows to SAffordableCareActFormOptionDetails. Each
 * INSERT is skipped when its FormCode is already present, so running the script again adds nothing
 * new.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
    internal class DbVer00043 : DbVerBase
    {
        public DbVer00043() {
            // Version 43 pairs with the rows below, which all carry the year prefix 20 and the
            // range 01/01/2020 to 12/31/2020, keeping them distinct from the earlier yearly sets.
            _dbVersion = 43;
            // Base '1094-B' covers three codes and base '1094-C' covers five. IsEmployeeForm is 0
            // for the 1094 codes and 1 for the 1095 codes. For example, '20B1095CCONT' gets base
            // '1094-C' and 1. Only FormCode is checked, so an existing row keeps its stored base,
            // dates and flag. The dates are month/day/year text converted under the session's date
            // format, and GO is a batch separator for client tools rather than a server statement.
            _sql = @"
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '20B1094B') 
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','20B1094B','01/01/2020','12/31/2020',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '20B1095B')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','20B1095B','01/01/2020','12/31/2020',1)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '20B1095BCONT')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-B','20B1095BCONT','01/01/2020','12/31/2020',1)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '20B1094C1')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','20B1094C1','01/01/2020','12/31/2020',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '20B1094C2')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','20B1094C2','01/01/2020','12/31/2020',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '20B1094C3')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','20B1094C3','01/01/2020','12/31/2020',0)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '20B1095C')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','20B1095C','01/01/2020','12/31/2020',1)
                IF NOT EXISTS(SELECT 1 FROM SAffordableCareActFormOptionDetails WHERE FormCode = '20B1095CCONT')
                    INSERT INTO SAffordableCareActFormOptionDetails(BaseFormCode,FormCode,BeginDate,EndDate, IsEmployeeForm) VALUES('1094-C','20B1095CCONT','01/01/2020','12/31/2020',1)
                GO -- Script Break
            ";
        }
    }
}
