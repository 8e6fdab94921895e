using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using System.Linq;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A scheduled file import: where its files wait (ImportPath, those matching FileNamePattern)
    /// and go when imported (ArchivePath), its column configuration, its company (blank when the
    /// files name it), how records missing from a file are ended, whom to mail the summary, and
    /// the last file's result. While a file is imported it also holds the file's columns, rows,
    /// messages and errors.
    /// </summary>
    public class SFileImportSchedule : RPEntityBase
    {
        /// <summary>
        /// How the end date of the records missing from a file is set.
        /// </summary>
        public enum EndDateMethodType
        {
            TodayPlusFuture,
            PlusFuture,
            StaticDate
        }

        private SFileImportColumnMapping _columnConfig;
        private List<SFileImportColumnMappingDetail> _columnMappings;
        private List<SFileImportColumnType> _columnTypes;
        private List<SFileImportCodeMapping> _codeMappings;
        private string _currentCompany;

        #region Properties

        public string SFileImportScheduleID { get; set; }
        public string SFileImportTypeID { get; set; }
        public string SFileImportColumnMappingID { get; set; }
        public string Co { get; set; }
        public string Description { get; set; }
        public string Active { get; set; }

        /// <summary>
        /// When the next import is due; blank for any time.
        /// </summary>
        public string NextImportDate { get; set; }
        public string ImportPath { get; set; }
        public string FileNamePattern { get; set; }
        public string ArchivePath { get; set; }
        public string EndDateMethod { get; set; }
        public string EndDateValue { get; set; }
        public string IsReplacementFile { get; set; }
        public string SendEmailSummaryTo { get; set; }
        public string LastFile { get; set; }
        public string LastDate { get; set; }
        public string LastStatus { get; set; }
        public string Guidfield { get; set; }

        /// <summary>
        /// The company being imported: the schedule's own, else the one the file's row names.
        /// </summary>
        [NotMapped]
        public string currentCompany
        {
            get { return _currentCompany ?? Co; }
            set { _currentCompany = value; }
        }

        public SFileImportColumnMapping ColumnConfig => _columnConfig ?? (_columnConfig = SFileImportColumnMapping.GetByPrimaryKey(SFileImportColumnMappingID));

        /// <summary>
        /// Another name of ColumnConfig.
        /// </summary>
        public SFileImportColumnMapping ColumnMapping => ColumnConfig;

        public List<SFileImportColumnMappingDetail> ColumnMappings => _columnMappings ?? (_columnMappings = SFileImportColumnMappingDetail.GetList(SFileImportColumnMappingID));

        public List<SFileImportColumnType> ColumnTypes => _columnTypes ?? (_columnTypes = SFileImportColumnType.GetList());

        public List<SFileImportCodeMapping> CodeMappings => _codeMappings ?? (_codeMappings = SFileImportCodeMapping.GetList(SFileImportColumnMappingID));

        public List<string> RequiredColumns => (ColumnConfig.RequiredColumns ?? "").Split(',').Select(c => c.Trim()).Where(c => c.Length > 0).ToList();

        /// <summary>
        /// The names of the import logged with each action.
        /// </summary>
        public string LoggingDescription => ColumnConfig.ImportType.Description;

        /// <summary>
        /// The files waiting in ImportPath that match FileNamePattern ("*" when blank), by name.
        /// </summary>
        public List<string> FilesToImport
        {
            get
            {
                if (string.IsNullOrEmpty(ImportPath) || !Directory.Exists(ImportPath))
                {
                    return new List<string>();
                }
                var pattern = string.IsNullOrEmpty(FileNamePattern) ? "*" : FileNamePattern;
                return Directory.GetFiles(ImportPath, pattern).OrderBy(f => f, StringComparer.Ordinal).ToList();
            }
        }

        /// <summary>
        /// The file's column names, in the file's order.
        /// </summary>
        [NotMapped]
        public List<string> Columns { get; set; } = new List<string>();

        /// <summary>
        /// The file's rows, each value in the order of Columns.
        /// </summary>
        [NotMapped]
        public List<List<string>> Rows { get; set; } = new List<List<string>>();

        [NotMapped]
        public List<string> Messages { get; set; } = new List<string>();

        #endregion Properties

        #region Methods

        public static SFileImportSchedule GetByPrimaryKey(string id)
        {
            return GetByColumn<SFileImportSchedule>(nameof(SFileImportScheduleID), id);
        }

        /// <summary>
        /// The schedules of the import type; with activeOnly, those whose Active is true.
        /// </summary>
        public static List<SFileImportSchedule> GetListByImportType(string importTypeId, bool activeOnly)
        {
            var list = GetList<SFileImportSchedule>("SFileImportTypeID = @id", new Hashtable { { "id", importTypeId } });
            return activeOnly ? list.Where(s => s.Active.ToBool()).ToList() : list;
        }

        /// <summary>
        /// Whether the import is due: its NextImportDate (if any) has come and, with checkForFiles,
        /// a file is waiting.
        /// </summary>
        public bool IsTimeForImport(bool checkForFiles)
        {
            if (!string.IsNullOrEmpty(NextImportDate) && NextImportDate.ToDate() > DateTime.Now)
            {
                return false;
            }
            return !checkForFiles || FilesToImport.Count > 0;
        }

        /// <summary>
        /// Adds an error of the file being imported.
        /// </summary>
        public void AddError(string error)
        {
            Errors.Add(error);
        }

        #endregion Methods
    }
}
