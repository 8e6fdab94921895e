/*
 * Runs one scheduled file import from start to finish for csv, xls and xlsx files. ImportFile
 * drives a fixed chain of steps: format check, required-column check, invalid-column check, data
 * gathering, data validation, optional pre-processing, then import and optional archive. The first
 * step that returns false records an error, logs the file results and ends the run. The format
 * step fills FileImportSched.Columns, either from the file header resolved through the column
 * mappings or from the mappings in ColumnSequence order. Both column checks then read that list,
 * so the format step must come first. Per-file state sits in the m_ fields, which ImportFile sets
 * at the start of each call.
 */
using Microsoft.VisualBasic.FileIO;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSSQL;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Data;

namespace SelleNex.JobProcessors.JobHelpers.DataImport
{
    public partial class GenericImport : DataImportFileBase
    {
        /// <summary>
        /// Path of the file being imported. It is set again on every ImportFile call and read by
        /// the header readers and the logging and archive calls.
        /// </summary>
        private String m_FilePath;
        /// <summary>
        /// Built fresh on each ImportFile call, with this importer passed in.
        /// </summary>
        private Validators m_Validator;
        /// <summary>
        /// Number of leading lines to pass over before data rows. It is set in ValidateFileFormat.
        /// If that method does not assign it, it keeps its earlier value, which is 0 on a new
        /// instance.
        /// </summary>
        private int m_SkipNumberOfLines;

        /// <summary>
        /// Returns true only when every step succeeds. Each failing branch calls LogFileResults
        /// before returning false, so results are logged on every exit path.
        /// </summary>
        public override Boolean ImportFile(String filePath)
        {
            m_FilePath = filePath;
            m_Validator = new Validators(this);

            // The Added, Ended and Updated counters are reset so that counts from an earlier file
            // on the same instance don't carry over.
            Added = 0;
            Ended = 0;
            Updated = 0;

            AddInfoMsg(string.Format("Processing Import File: {0}.", m_FilePath));

            // The pre-processing end date is only set up when an end-date method is configured.
            // The same test gates the Preprocess step further down.
            if (!string.IsNullOrEmpty(FileImportSched.EndDateMethod))
            {
                if (FileImportSched.EndDateMethod.EqualsIgnoreCase(SFileImportSchedule.EndDateMethodType.TodayPlusFuture.ToString()))
                {
                    m_PreprocessEndDate = DateTime.Today.ToShortDateString();
                }
                else if (FileImportSched.EndDateMethod.EqualsIgnoreCase(SFileImportSchedule.EndDateMethodType.PlusFuture.ToString()))
                {
                }
                else if (FileImportSched.EndDateMethod.EqualsIgnoreCase(SFileImportSchedule.EndDateMethodType.StaticDate.ToString()))
                {
                    m_PreprocessEndDate = FileImportSched.EndDateValue;
                }
                AddInfoMsg(string.Format("Pre-Processing Steps Enabled; End Date Method: {0}, End Date Value: {1}",
                    FileImportSched.EndDateMethod, m_PreprocessEndDate.ToShortDateString()));
            }

            // This check runs before any step opens the file. Because of it, the header and data
            // readers only ever see a path that existed at this moment.
            Boolean fileExists = File.Exists(this.m_FilePath);
            if (!fileExists)
            {
                AddError("Import file does not exist.");
                LogFileResults(this.m_FilePath);
                return false;
            }

            AddInfoMsg("Validating Import File Format");
            // Apart from checking the format, this call fills FileImportSched.Columns and
            // m_SkipNumberOfLines, which the later steps rely on.
            if (!ValidateFileFormat())
            {
                AddError("File format does not match expected format.");
                LogFileResults(this.m_FilePath);
                return false;
            }
            AddInfoMsg("Checking for Required Columns");
            if (!CheckForRequiredColumns())
            {
                AddError("File missing required columns.");
                LogFileResults(this.m_FilePath);
                return false;
            }
            AddInfoMsg("Checking for Invalid Columns");
            if (!CheckForInvalidColumns())
            {
                AddError("File contains invalid columns.");
                LogFileResults(this.m_FilePath);
                return false;
            }
            AddInfoMsg("Gathering Data from Import File");
            if (!GetDataFromFile())
            {
                AddError("Data gathering failed.");
                LogFileResults(this.m_FilePath);
                return false;
            }
            AddInfoMsg("Validating Import File Data");
            if (!ValidateFileData())
            {
                // From the data validation step on, errors are recorded through
                // FileImportSched.AddError rather than this class's AddError.
                FileImportSched.AddError("File data failed validations.");
                LogFileResults(this.m_FilePath);
                return false;
            }
            if (!string.IsNullOrEmpty(FileImportSched.EndDateMethod))
            {
                AddInfoMsg("Performing Pre-Processing Actions");
                if (!Preprocess())
                {
                    FileImportSched.AddError("Pre-processing steps failed.");
                    LogFileResults(this.m_FilePath);
                    return false;
                }
            }
            AddInfoMsg("Importing Data from File");
            if (!ImportFileData())
            {
                FileImportSched.AddError("File data import failed.");
                LogFileResults(this.m_FilePath);
                return false;
            }

            // Archiving happens only after the import succeeded, and only when AllowArchive is
            // set.
            if (AllowArchive && fileExists)
            {
                ArchiveFile(this.m_FilePath);
            }
            LogFileResults(this.m_FilePath);

            return fileExists;
        }

        /// <summary>
        /// An unrecognised FileFormat falls through to default and returns true without adding any
        /// columns. In that case the two column checks that follow return true at once, because
        /// Columns is empty.
        /// </summary>
        private Boolean GetColumnNamesFromHeader()
        {
            Boolean rtn = true;

            switch (FileImportSched.ColumnConfig.FileFormat.ToLower())
            {
                case "csv":
                    if (!GetColumnNamesFromDelimitedFileHeader())
                        rtn = false;
                    break;
                case "xls":
                case "xlsx":
                    if (!GetColumnNamesFromExcelFileHeader())
                        rtn = false;
                    break;
                default:
                    break;
            }
            return rtn;
        }

        /// <summary>
        /// Reads only the first record of the file as the header and resolves each header name to a
        /// column name through FileImportSched.ColumnMappings. It keeps going after a bad column,
        /// so every unmapped or duplicate header column is reported in one pass.
        /// </summary>
        private Boolean GetColumnNamesFromDelimitedFileHeader()
        {
            Boolean rtn = true;
            AddInfoMsg("Getting column names from file header");

            using (TextFieldParser parser = new TextFieldParser(m_FilePath))
            {
                try
                {
                    parser.TextFieldType = FieldType.Delimited;
                    // The delimiter and the quoting rule come from the schedule's column
                    // configuration, so the same parser setup also handles files that are not
                    // comma-separated.
                    parser.SetDelimiters(FileImportSched.ColumnConfig.Delimiter);
                    parser.TrimWhiteSpace = true;
                    parser.HasFieldsEnclosedInQuotes = FileImportSched.ColumnConfig.HasFieldsEnclosedInQuotes.ToBool();
                    String[] headerLine = parser.ReadFields();
                    foreach (String colName in headerLine)
                    {
                        // A header cell literally named *SKIP* adds nothing to Columns. This is
                        // different from a mapping of type Skip, which adds a "*SKIP*" entry.
                        if (!colName.EqualsIgnoreCase("*SKIP*"))
                        {
                            SFileImportColumnMappingDetail entityMapping =
                                FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase(colName)).FirstOrDefault();
                            // The lookup first matches the file's column name. If there is no
                            // match, or the match is a new entity, it tries the header name as an
                            // entity field. This way a header that already uses the field name,
                            // such as "EmployeeId", resolves even when no mapping has that column
                            // name.
                            if (entityMapping == null || entityMapping.IsNewEntity)
                            {
                                entityMapping =
                                    FileImportSched.ColumnMappings.Where(t => t.EntityField.EqualsIgnoreCase(colName)).FirstOrDefault();
                            }
                            if (entityMapping != null && entityMapping.IsExistingEntity)
                            {
                                if (!entityMapping.ColumnType.Code.EqualsIgnoreCase("Skip"))
                                {
                                    // A non-pivot column is renamed to its mapped entity field,
                                    // while a pivot column keeps the header text from the file.
                                    // For example, a header "Emp ID" mapped to entity field
                                    // "EmployeeId" is stored as "EmployeeId".
                                    if (!entityMapping.ColumnType.IsPivot.ToBool())
                                    {
                                        // Duplicates are compared after mapping and without regard
                                        // to case. Two headers that map to the same entity field
                                        // are reported here, and the second one is still appended.
                                        if (FileImportSched.Columns.Contains(entityMapping.EntityField, StringComparer.OrdinalIgnoreCase))
                                        {
                                            String errTxt = String.Format("Duplicate header column found: {0}. Column names must be unique or mapped to be unique.", colName);
                                            AddError(errTxt);
                                            rtn = false;
                                        }
                                        FileImportSched.Columns.Add(entityMapping.EntityField);
                                    }
                                    else
                                    {
                                        FileImportSched.Columns.Add(colName);
                                    }
                                }
                                else
                                {
                                    FileImportSched.Columns.Add("*SKIP*");
                                }
                            }
                            else
                            {
                                AddError(String.Format("Non-mapped header column found: {0}. All columns must be mapped.", colName));
                                rtn = false;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    AddError(String.Format("Error reading file header: {0}", ex.Message));
                    rtn = false;
                }
            }
            return rtn;
        }

        /// <summary>
        /// Follows the same mapping rules as the delimited header reader, but takes the header
        /// names from the column names of the first table that ExcelHelper returns. A null DataSet
        /// makes it return false without recording an error of its own.
        /// </summary>
        private Boolean GetColumnNamesFromExcelFileHeader()
        {
            Boolean rtn = true;
            AddInfoMsg("Getting column names from file header");

            try
            {
                // Column names are taken only from Tables[0]. Any later sheets in the result are
                // not read here.
                DataSet ds = ExcelHelper.GetDataFromExcel(m_FilePath, true);
                if (ds == null)
                {
                    return false;
                }
                DataTable headerRow = ds.Tables[0];
                foreach (DataColumn dc in headerRow.Columns)
                {
                    string colName = dc.ColumnName;
                    if (!colName.EqualsIgnoreCase("*SKIP*"))
                    {
                        SFileImportColumnMappingDetail entityMapping =
                            FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase(colName)).FirstOrDefault();
                        if (entityMapping == null || entityMapping.IsNewEntity)
                        {
                            entityMapping =
                                FileImportSched.ColumnMappings.Where(t => t.EntityField.EqualsIgnoreCase(colName)).FirstOrDefault();
                        }
                        if (entityMapping != null && entityMapping.IsExistingEntity)
                        {
                            if (!entityMapping.ColumnType.Code.EqualsIgnoreCase("Skip"))
                            {
                                if (!entityMapping.ColumnType.IsPivot.ToBool())
                                {
                                    if (FileImportSched.Columns.Contains(entityMapping.EntityField, StringComparer.OrdinalIgnoreCase))
                                    {
                                        String errTxt = String.Format("Duplicate header column found: {0}. Column names must be unique or mapped to be unique.", colName);
                                        AddError(errTxt);
                                        rtn = false;
                                    }
                                    FileImportSched.Columns.Add(entityMapping.EntityField);
                                }
                                else
                                {
                                    FileImportSched.Columns.Add(colName);
                                }
                            }
                            else
                            {
                                FileImportSched.Columns.Add("*SKIP*");
                            }
                        }
                        else
                        {
                            AddError(String.Format("Non-mapped header column found: {0}. All columns must be mapped.", colName));
                            rtn = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                AddError(String.Format("Error reading file header: {0}", ex.Message));
                rtn = false;
            }

            return rtn;
        }

        /// <summary>
        /// Builds the column list from one of two sources and sets how many lines to skip. Any
        /// failure while reading the header makes this method return false, which stops ImportFile.
        /// </summary>
        private Boolean ValidateFileFormat()
        {
            Boolean rtn = true;

            if (FileImportSched.ColumnConfig.GetColumnNamesFromHeader.ToBool())
            {
                rtn = GetColumnNamesFromHeader();
                // The header line itself counts as a skipped line, added to the configured count.
                // For example, a SkipNumberOfLines of "2" gives 3: the header line plus two more.
                m_SkipNumberOfLines = 1 + FileImportSched.ColumnConfig.SkipNumberOfLines.ToInt();
                if (rtn)
                {
                    String tmpCols = String.Join(",", FileImportSched.Columns);
                    AddDebugMsg(String.Format("Columns parsed from file header: {0}.", tmpCols));
                }
                else
                {
                    AddError("Error getting column names from file header.");
                    return false;
                }
            }
            else
            {
                // Without a header, the column positions come from ColumnSequence. Each mapping's
                // ColumnName is added in that order, so the order of the mappings must match the
                // column order in the file.
                foreach (SFileImportColumnMappingDetail t in
                    FileImportSched.ColumnMappings.OrderBy(t => t.ColumnSequence.ToInt()))
                {
                    FileImportSched.Columns.Add(t.ColumnName);
                }
                // The configured skip count is used as it is, with no header line added. An empty
                // setting leaves m_SkipNumberOfLines unchanged.
                if (!string.IsNullOrEmpty(FileImportSched.ColumnConfig.SkipNumberOfLines))
                {
                    m_SkipNumberOfLines = FileImportSched.ColumnConfig.SkipNumberOfLines.ToInt();
                }
                
                String tmpCols = String.Join(",", FileImportSched.Columns);
                AddDebugMsg(String.Format("Columns gathered from column mapping configuration: {0}.", tmpCols));
            }

            return rtn;
        }

        /// <summary>
        /// Returns true, skipping the check, when no columns are required or when no columns were
        /// gathered. Otherwise every missing column is collected before a single error is raised.
        /// </summary>
        private Boolean CheckForRequiredColumns()
        {
            Boolean rtn = true;
            if ((FileImportSched.RequiredColumns.Count == 0) ||
                (FileImportSched.Columns.Count == 0))
                return true;

            String tmpReqCols = String.Join(",", FileImportSched.RequiredColumns);
            AddDebugMsg(String.Format("Required columns: {0}", tmpReqCols));

            bool isValid = true;
            StringBuilder not_found = new StringBuilder();
            foreach (string reqCol in FileImportSched.RequiredColumns)
            {
                // A required name counts as present if it appears in Columns, ignoring case. If
                // not, the mapping whose EntityField equals it is found, and that mapping's file
                // ColumnName is looked for in Columns. This covers columns that were gathered
                // under their file name rather than their field name.
                bool found = FileImportSched.Columns.Contains(reqCol, StringComparer.OrdinalIgnoreCase);
                if (!found)
                {
                    SFileImportColumnMappingDetail mapping = 
                        FileImportSched.ColumnMappings.Where(t => t.EntityField.EqualsIgnoreCase(reqCol)).FirstOrDefault();
                    if (mapping != null &&
                        mapping.IsExistingEntity)
                    {
                        found = FileImportSched.Columns.Contains(mapping.ColumnName, StringComparer.OrdinalIgnoreCase);
                    }
                }
                if (!found)
                {
                    isValid = false;
                    // Missing names are joined with a "; " separator. For example, a file missing
                    // "ssn" and "clock" gives the text "ssn; clock; " in the error message.
                    not_found.Append(reqCol + "; ");
                }
            }
            if (!isValid)
            {
                AddError(string.Format("One or more of the required columns is missing or not configured in the column mapping: {0}", not_found.ToString()));
                return false;
            }
            return rtn;


        }

        /// <summary>
        /// Returns true, skipping the check, when the import type lists no valid columns or when no
        /// columns were gathered.
        /// </summary>
        private Boolean CheckForInvalidColumns()
        {
            Boolean rtn = true;

            if ((FileImportSched.ColumnConfig.ImportType.ValidColumns.Count == 0) || 
                (FileImportSched.Columns.Count == 0))
                return true;

            String tmpValidCols = String.Join(",", FileImportSched.ColumnConfig.ImportType.ValidColumns);
            // The extra names are added only to the debug text. The check below tests against
            // ValidColumns alone.
            tmpValidCols += ",ssn,clock";
            AddDebugMsg(String.Format("Valid columns: {0}", tmpValidCols));

            StringBuilder invalidCols = new StringBuilder();
            foreach (string col in FileImportSched.Columns)
            {
                // A column outside ValidColumns is reported only if four things hold. Its file
                // name matches a mapping, that mapping is an existing entity, the mapping's
                // EntityField is also not valid, and the mapping's type is not Skip. A column with
                // no mapping under that file name is not reported.
                if (!FileImportSched.ColumnConfig.ImportType.ValidColumns.Contains(col, StringComparer.OrdinalIgnoreCase))
                {
                    SFileImportColumnMappingDetail entityMapping =
                        FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase(col)).FirstOrDefault();
                    if (entityMapping != null && entityMapping.IsExistingEntity &&
                        !FileImportSched.ColumnConfig.ImportType.ValidColumns.Contains(entityMapping.EntityField,
                            StringComparer.OrdinalIgnoreCase) &&
                        !entityMapping.ColumnType.Code.EqualsIgnoreCase("Skip"))
                    {
                        invalidCols.Append(col + "; ");
                    }
                }
            }

            // All invalid columns are reported together in one error, separated by "; ".
            if (!string.IsNullOrEmpty(invalidCols.ToString()))
            {
                AddError(string.Format("The following columns were found in the file but are not valid fields in the payroll database or have not been configured properly in column mappings. Please check your spelling and spacing. {0}", invalidCols.ToString()));
                return false;
            }


            return rtn;
        }

        /// <summary>
        /// Unlike the header step, an unrecognised FileFormat returns false here, so ImportFile
        /// stops with "Data gathering failed."
        /// </summary>
        private Boolean GetDataFromFile()
        {
            bool rtn = false;
            switch (FileImportSched.ColumnConfig.FileFormat.ToLower())
            {
                case "csv":
                    rtn = GetDataFromDelimitedFile();
                    break;
                case "xls":
                case "xlsx":
                    rtn = GetDataFromExcelFile();
                    break;
                default:
                    break;
            }

            return rtn;
        }

    }

}
