/*
 * Holds the version 21 script, which redefines QuaraNix_ACA_SetCoverage_SubmissionData. For one
 * company and year, that procedure gives each selected employee a SubmissionID and a sequential
 * RecordID on their EmployeeACACoverage rows.
 */
using System.Data.SqlClient;
namespace SelleNex.JobProcessors.DbUpdates
{
    class DbVer00021 : DbVerBase
    {
        public DbVer00021()
        {
            _dbVersion = 21;
            // ALTER PROCEDURE needs the procedure to exist already, and it must be the first
            // statement of its batch, which is why only whitespace comes before it. When
            // @IsCorrection = 1, the cursor picks distinct ids with at least one IsCorrection1..12
            // flag set. Otherwise it picks ids with all twelve flags at 0. The cursor has no ORDER
            // BY, so the order in which ids receive numbers is not fixed. The counter starts at 1,
            // so with ids A then B, A's rows get RecordID 1 and B's get 2. The UPDATE also filters
            // on the IsCorrection column, so an id's rows whose IsCorrection does not equal
            // @IsCorrection keep their old values.
            _sql = @"

          
            ALTER PROCEDURE [dbo].[QuaraNix_ACA_SetCoverage_SubmissionData]
            (
                @Co varchar(10)
                , @Year int 
                , @IsCorrection bit 
                , @SubmissionID int
            )
            AS

                -- This stored procedure goes throught EmployeeACACoverage table and updates the RecordID and SubmissionID values for EFile Processing
                -- This was added via ProcessServer.Net 
                
                -- counter will be our recordID which is a sequential value
                -- it will get incremented in our loop
                declare @counter int
                set @counter = 1

            	declare @id varchar(10)

	            
					IF @IsCorrection = 1 BEGIN
						DECLARE CoverageData CURSOR LOCAL SCROLL FOR
						SELECT DISTINCT id FROM EmployeeACACoverage
			                WHERE co = @Co and year = @Year
					            and (IsCorrection1 = 1 OR IsCorrection2 = 1 OR IsCorrection3 = 1
									OR IsCorrection4 = 1 OR IsCorrection5 = 1 OR IsCorrection6 = 1
									OR IsCorrection7 = 1 OR IsCorrection8 = 1 OR IsCorrection9 = 1
									OR IsCorrection10 = 1 OR IsCorrection11 = 1 OR IsCorrection12 = 1)
						END
					ELSE
						BEGIN
							DECLARE CoverageData CURSOR LOCAL SCROLL FOR
							SELECT DISTINCT id FROM EmployeeACACoverage
			                WHERE co = @Co and year = @Year
					            and (IsCorrection1 = 0 AND IsCorrection2 = 0 AND IsCorrection3 = 0
									AND IsCorrection4 = 0 AND IsCorrection5 = 0 AND IsCorrection6 = 0
									AND IsCorrection7 = 0 AND IsCorrection8 = 0 AND IsCorrection9 = 0
									AND IsCorrection10 = 0 AND IsCorrection11 = 0 AND IsCorrection12 = 0)
					END
					
			            

			

	            OPEN CoverageData
	            FETCH NEXT FROM CoverageData INTO @id
	            WHILE @@FETCH_STATUS = 0
	            BEGIN

		            UPDATE EmployeeACACoverage
		            SET SubmissionID = @SubmissionID, RecordID = @counter
		            WHERE co = @Co and id = @id and YEAR = @Year
			            and IsCorrection = @IsCorrection
			
		            SET @counter = @counter + 1
		            FETCH NEXT FROM CoverageData INTO @id
	            END
	            CLOSE CoverageData
	            DEALLOCATE CoverageData
     GO -- Script Break       
            ";
        }
    }
}
