/*
 * Describes database schema update number 7 as a version number plus one SQL Server batch, both
 * kept in two fields inherited from DbVerBase; nothing in this class runs the SQL itself. The
 * batch does three things. It creates a code-mapping table if the table is missing. It seeds that
 * table with tax code pairs for remote system M3. It registers a job class row. Each step sits
 * behind its own existence check, so running the batch on a database that already has some of this
 * work leaves those parts unchanged. The constructor does all the work, and the class declares no
 * other members.
 */
namespace SelleNex.JobProcessors.DbUpdates
{
	/// <summary>
	/// No access modifier is given, so the class is internal and only code in the same assembly can
	/// create it. Its identity as update 7 comes only from the number assigned in the constructor,
	/// not from the class name. Renaming the class does not change the version it reports. A copy
	/// made for a new step needs both its name and that number changed.
	/// </summary>
	class DbVer00007:DbVerBase
	{
		/// <summary>
		/// Both fields are set here on every construction. An instance is therefore complete as
		/// soon as it exists, and no separate initialisation call is needed before the fields are
		/// read.
		/// </summary>
		public DbVer00007()
		{
			// This number and the SQL below must stay paired, because the number is the only thing
			// that marks this step as distinct. The job class insert at the end uses a fixed GUID
			// literal, so every database that runs this step gets the same guidfield value for
			// CompanyImport.Net.
			_dbVersion = 7;
            // The primary key covers ItemType, TheirCode and RemoteSystem but not RPCode, so each
            // code maps to at most one RP code per item type and system. A value such as OH-MILD
            // can be TheirCode in one row and RPCode in another without a conflict. The seed guard
            // only checks whether any TaxCode row for M3 exists, so the block is all or nothing:
            // if even one such row is present, no listed pair is inserted, and pairs added to this
            // list later will not reach such a database. The job class guard checks only the
            // jobclass name, so that row's other columns are never refreshed.
            _sql = @"
            IF  NOT EXISTS (SELECT * FROM sys.objects WHERE object_id = OBJECT_ID(N'[dbo].[ReadyPayConversionMapping]') AND type in (N'U'))
            BEGIN
	            CREATE TABLE [dbo].[ReadyPayConversionMapping](
		            [ItemType] [varchar](50) NOT NULL,
		            [TheirCode] [varchar](50) NOT NULL,
		            [RPCode] [varchar](50) NOT NULL,
		            [RemoteSystem] [varchar](50) NOT NULL,
	             CONSTRAINT [PK_ReadyPayConversionMapping] PRIMARY KEY CLUSTERED 
	            (
		            [ItemType] ASC,
		            [TheirCode] ASC,
		            [RemoteSystem] ASC
	            )) ON [PRIMARY]
            END

            IF NOT EXISTS(SELECT * FROM ReadyPayConversionMapping WHERE ItemType = 'TaxCode' and RemoteSystem = 'M3')
            BEGIN
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','ARAST','','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','FITWVI','','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','MEDVI','','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','MEDVI-R','','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','SSVI','','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','SSVI-R','','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','HA43PR-SS','SS43PRR-CR','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','HA43-SS','SS43-R-CR','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','HAPR-SS','SSPR-R-CR','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','HA-SS','SS-R-CR','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','KSSUR','','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','MAHI','MAMAC','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','MIAST','MISUR','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','MOSUR','MOUAF','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','NVBND','NVBF','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','NVFBT','','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','NVGBT','','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','NYMCT','MY-MTA1','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-JER3','0% Tax ','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-JER4','0% Tax ','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-MILF','OH-MILD','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-MILD','OH-MILG','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-MILE','OH-MILH','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-MILG','OH-MILE','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-MILH','OH-MILF','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-NE1J','OH-NE15','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-NE1K','OH-NE16','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-NE1L','OH-NE17','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-NE1M','OH-NE18','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-NE1N','OH-NE1L','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-NE1O','OH-NE1M','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-NE1P','OH-NE1J','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-NE1Q','OH-NE1K','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-NO12','OH-NO13','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-NO13','OH-NO14','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-NO14','OH-NO12','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-PAT2','OH-PAT3','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-PAT3','OH-PAT4','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-PAT4','OH-PAT5','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-PAT5','OH-PAT6','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-WAY5','OH-WAY7','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-WAY6','OH-WAY8','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-WAY7','OH-WAY5','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','OH-WAY8','OH-WAY6','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','PAAMBC','PA-AMB6','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','PA-BUFB','PA-BUF6','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','PA-CL10','PA-CL12','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','PA-GEI5','PA-GEI4','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','PA-GEI6','PA-GEI3','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','PA-MTH3','PA-MTH2','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','PA-MTP9','PA-MO1X','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','PA-MUNH','PA-MUN6','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','PA-ONT3','PA-ONT2','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','PA-RAC2','','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','PA-RIV6','','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','PA-SAE3','PA-SAE2','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','PA-SO44','PA-SO36','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','PA-STL2','PA-SAIF','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','PA-TEX2','PA-TEX1','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','PA-YEA2','YEA1','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','PA-YOUH','PA-YOUM','M3')
	            Insert into ReadyPayConversionMapping(itemType,theirCode,RPCode,RemoteSystem) values('TaxCode','WV-HUN2','WV-HUN1','M3')

            END

            if not exists(select * From sjobclass where jobclass = 'CompanyImport.Net')
            begin
	            insert into SJobClass(jobClass,description,guidfield,allowResubmit,adminOnly,allowResubmitDone)
	            values('CompanyImport.Net','.Net Job to Import an M3 Company','A779F569-CE54-45BC-AE4A-9D9B5B1C5F46',0,0,0)
            end 
                        ";
		}
	}
}
