/*
 * Loads an import file, either delimited text or the first table read from an Excel workbook, into
 * FileImportSched.Rows as lists of strings, one list per data row, then hands validation,
 * preprocessing and import to routines chosen by the import type code. Both readers walk each file
 * column by position against FileImportSched.Columns and look up its mapping. They apply id
 * padding, transforms or code mappings according to the column type flags, then append hard-coded
 * mapping values to the end of each row. ValidateFileData walks the rows the readers stored, so a
 * reader must fill FileImportSched.Rows before it runs. Failures are reported through AddError and
 * a false return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using Microsoft.VisualBasic.FileIO;

namespace SelleNex.JobProcessors.JobHelpers.DataImport
{
    public partial class GenericImport : DataImportFileBase
    {
        /// <summary>
        /// Parses the delimited file at m_FilePath with TextFieldParser, using the configured
        /// delimiter and quoting, skips the header and leading lines, and converts each remaining
        /// line into a row. It returns false when the file cannot be opened or read, or as soon as
        /// a line's field count differs from the number of non hard-coded mappings. Errors while
        /// converting a single line are logged but leave the result true.
        /// </summary>
        private bool GetDataFromDelimitedFile()
        {
            bool RetVal = true;
            try
            {
                // Rows are cleared first so a repeated read does not append to rows left from an
                // earlier pass.
                FileImportSched.Rows.Clear();
                using (TextFieldParser parser = new TextFieldParser(m_FilePath))
                {
                    parser.TextFieldType = FieldType.Delimited;
                    parser.SetDelimiters(FileImportSched.ColumnConfig.Delimiter);
                    // Fields are trimmed by the parser, so a value such as " 42 " reaches the
                    // mapping logic as "42".
                    parser.TrimWhiteSpace = true;
                    parser.HasFieldsEnclosedInQuotes = FileImportSched.ColumnConfig.HasFieldsEnclosedInQuotes.ToBool();

                    // Only a message is written here; the skipping itself happens inside the loop,
                    // by comparing parser.LineNumber with m_SkipNumberOfLines.
                    if (m_SkipNumberOfLines > 0)
                    {
                        if (FileImportSched.ColumnConfig.GetColumnNamesFromHeader.ToBool())
                        {
                            this.AddInfoMsg(string.Format("Skipping {0} lines, including 1 header line.", m_SkipNumberOfLines.ToString()));
                        }
                        else
                        {
                            this.AddInfoMsg(string.Format("Skipping {0} lines.", m_SkipNumberOfLines.ToString()));
                        }
                    }

                    //Related hard code insert data 
                    var hardCodeColType = FileImportSched.ColumnTypes.Where(t => t.Code.EqualsIgnoreCase("HardCode")).FirstOrDefault();
                    // A hard-coded mapping whose EntityField is co supplies the company; when its
                    // EntityCode is not blank, that value replaces any company lookup column in
                    // the file for every row.
                    var coCol = FileImportSched.ColumnMappings.Where(t => t.SFileImportColumnTypeID.EqualsIgnoreCase(hardCodeColType.SFileImportColumnTypeID) && t.EntityField.EqualsIgnoreCase("co")).FirstOrDefault();
                    var hardCodeCoVal = "";
                    if (coCol != null && !string.IsNullOrWhiteSpace(coCol.EntityCode))
                    {
                        hardCodeCoVal = coCol.EntityCode;
                    }

                    string[] CurrRow = null;
                    while (!parser.EndOfData)
                    {
                        //Process row
                        if (FileImportSched.ColumnConfig.GetColumnNamesFromHeader.ToBool() && parser.LineNumber == 1)
                        {
                            CurrRow = parser.ReadFields();
                            continue;
                        }

                        if (parser.LineNumber <= m_SkipNumberOfLines)
                        {
                            CurrRow = parser.ReadFields();
                            continue;
                        }

                        //Get value from file
                        CurrRow = parser.ReadFields();

                        // Hard-coded mappings have no file column, so only the other mappings are
                        // counted. With five mappings of which one is hard-coded, each line must
                        // have exactly four fields; a mismatch ends the whole read with false and
                        // keeps any rows already stored in FileImportSched.Rows.
                        var colCount = FileImportSched.ColumnMappings.Where(t => !t.SFileImportColumnTypeID.EqualsIgnoreCase(hardCodeColType.SFileImportColumnTypeID)).Count();
                        if (colCount != CurrRow.Count())
                        {
                            AddError(string.Format("There are {0} non hard coded columns mapped but import file has {1} columns. Check column count and be sure empty end columns do not have cell format other than general.", colCount, CurrRow.Count()));
                            return false;
                        }
                        
                        try
                        {
                            //Set current row
                            List<string> currRow = new List<string>();
                            int empIdx = 0;
                            // empIdx ties each field to the configured column name at the same
                            // position in FileImportSched.Columns, so that list's order must match
                            // the file's field order.
                            foreach (string nextval in CurrRow)
                            {
                                string colName = FileImportSched.Columns[empIdx];
                                var colMappingRow = FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase(colName)).FirstOrDefault();
                                var isDoNotImport = false;
                                // A column whose name mapping is flagged DoNotImport still takes a
                                // slot: an empty string is added so later values keep their
                                // positions.
                                if (colMappingRow != null && colMappingRow.IsExistingEntity && colMappingRow.ColumnType.DoNotImport.ToBool())
                                {
                                    isDoNotImport = true;
                                }

                                empIdx++;
                                // A configured name of *SKIP* is handled the same way and gives an
                                // empty placeholder instead of the file value.
                                if (colName.EqualsIgnoreCase("*SKIP*") || isDoNotImport)
                                {
                                    currRow.Add(string.Empty);
                                    continue;
                                }

                                // When no usable mapping matches by column name, the name is tried
                                // as an entity field instead; if that also fails, the field adds
                                // nothing to the row.
                                if (colMappingRow == null || !colMappingRow.IsExistingEntity)
                                {
                                    colMappingRow = FileImportSched.ColumnMappings.Where(t => t.EntityField.EqualsIgnoreCase(colName)).FirstOrDefault();

                                }

                                // The type flags below are tested one by one, not as alternatives,
                                // so a column type with several flags set adds several values for
                                // one field, and a type with none of them set adds nothing.
                                if (colMappingRow != null && colMappingRow.IsExistingEntity)
                                {
                                    // Without a hard-coded company, a company lookup column both
                                    // sets currentCompany and adds its raw value to the row. With
                                    // a hard-coded company, currentCompany is set from that value
                                    // for each mapped column, and the file's company value is not
                                    // added here.
                                    if (string.IsNullOrWhiteSpace(hardCodeCoVal))
                                    {
                                        if (colMappingRow.ColumnType.IsCoLookup.ToBool())
                                        {
                                            FileImportSched.currentCompany = nextval;
                                            currRow.Add(nextval);
                                        }
                                    }
                                    else
                                    {
                                        FileImportSched.currentCompany = hardCodeCoVal;
                                    }

                                    if (colMappingRow.ColumnType.IsEeLookup.ToBool())
                                    {
                                        if (colMappingRow.EntityField.EqualsIgnoreCase("id"))
                                        {
                                            // Employee ids are right-aligned to six characters
                                            // with leading spaces, so "123" becomes "   123";
                                            // values of six or more characters are unchanged.
                                            var tmpVal = nextval.PadLeft(6, ' ');
                                            currRow.Add(tmpVal);
                                        }
                                        else
                                        {
                                            currRow.Add(nextval);
                                        }
                                    }

                                    if (colMappingRow.ColumnType.IsItemLookup.ToBool())
                                    {
                                        // Item lookup and pivot columns go through
                                        // GetCompanyCodeMapping, which swaps a file code for its
                                        // configured mapped value or returns it unchanged.
                                        currRow.Add(this.GetCompanyCodeMapping(colMappingRow.EntityField, nextval));
                                    }

                                    if (colMappingRow.ColumnType.IsPivot.ToBool())
                                    {
                                        currRow.Add(this.GetCompanyCodeMapping(colMappingRow.EntityField, nextval));
                                    }

                                    if (colMappingRow.ColumnType.IsData.ToBool())
                                    {
                                        // A data column with a transform type runs the transform
                                        // and stores the trimmed result; if the transform type id
                                        // does not resolve, nothing is added for the field.
                                        if (!string.IsNullOrEmpty(colMappingRow.SFileImportTransformTypeID))
                                        {
                                            var transType = SFileImportTransformType.GetByPrimaryKey(colMappingRow.SFileImportTransformTypeID);
                                            if (transType != null)
                                            {
                                                var result = SFileImportTransformType.ProcessTransform(transType, nextval);
                                                {
                                                    currRow.Add(result.Trim());
                                                }
                                            }
                                        }
                                        else if (colMappingRow.EntityField.EqualsIgnoreCase("id"))
                                        {
                                            // Without a transform, an id data column is padded to
                                            // six characters before the code mapping lookup, so a
                                            // code mapping for an id only matches when its file
                                            // code is the padded form.
                                            var tmpVal = nextval.PadLeft(6, ' ');
                                            currRow.Add(this.GetCompanyCodeMapping(colMappingRow.EntityField, tmpVal));
                                        }
                                        else
                                        {
                                            currRow.Add(this.GetCompanyCodeMapping(colMappingRow.EntityField, nextval));
                                        }
                                    }

                                    // This branch is reached only when the mapping was found
                                    // through the entity field fallback, because a name match
                                    // flagged DoNotImport already became a placeholder above.
                                    if (colMappingRow.ColumnType.DoNotImport.ToBool())
                                    {
                                        currRow.Add(string.Empty);
                                    }
                                }
                            }

                            #region set hard code value
                            hardCodeColType = FileImportSched.ColumnTypes.Where(t => t.Code.EqualsIgnoreCase("HardCode")).FirstOrDefault();
                            // Each hard-coded mapping with a non-empty EntityCode is appended
                            // after the file values in ColumnSequence order; this is also how a
                            // hard-coded company code reaches the row.
                            var lstHardCode = FileImportSched.ColumnMappings.Where(t => t.SFileImportColumnTypeID.EqualsIgnoreCase(hardCodeColType.SFileImportColumnTypeID)).OrderBy(t => t.ColumnSequence.ToInt()).ToList();
                            foreach (var item in lstHardCode)
                            {
                                if (!string.IsNullOrEmpty(item.EntityCode))
                                {
                                    currRow.Add(item.EntityCode);
                                }
                            }
                            #endregion

                            // Once all the columns per row have been read and transformed into a readable format, they are added to the "Rows" collection
                            // so that the import process has all the required information.
                            if (currRow.Count > 0)
                            {
                                // A row that produced no values, such as one whose columns were
                                // all unmapped with no hard-coded values, is dropped.
                                FileImportSched.Rows.Add(currRow);
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure while converting one line is logged and that row is left
                            // out; reading goes on with the next line and the return value does
                            // not change.
                            AddError(string.Format("Error reading line {0}: {1}", parser.LineNumber, ex.Message));
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures outside the per-line handler are logged here and turn the result to
                // false. These include opening the file and the MalformedLineException that
                // ReadFields can throw, because ReadFields is called outside the per-line try.
                AddError(string.Format("Error reading file: {0}", e.Message));
                RetVal = false;
            }

            return RetVal;
        }

        /// <summary>
        /// Reads the first table returned by ExcelHelper.GetDataFromExcel and converts each row
        /// with the same column rules as the delimited reader. Unlike that reader, it checks the
        /// column count once against the table rather than per line, and it skips leading rows by
        /// counting table rows.
        /// </summary>
        private bool GetDataFromExcelFile()
        {
            bool RetVal = true;
            try
            {
                FileImportSched.Rows.Clear();
                // The header flag is passed to the helper, and this method itself skips no header
                // row.
                var theDataSet = ExcelHelper.GetDataFromExcel(m_FilePath, FileImportSched.ColumnMapping.GetColumnNamesFromHeader.ToBool());
                // A null data set ends the read with false; no error message is added in this
                // method.
                if (theDataSet == null)
                {
                    return false;
                }
                // Only the first table is read; any other tables in the data set are ignored.
                var tbl = theDataSet.Tables[0];

                //Related hard code insert data 
                var hardCodeColType = FileImportSched.ColumnTypes.Where(t => t.Code.EqualsIgnoreCase("HardCode")).FirstOrDefault();

                var colCount = FileImportSched.ColumnMappings.Where(t => !t.SFileImportColumnTypeID.EqualsIgnoreCase(hardCodeColType.SFileImportColumnTypeID)).Count();
                // The count is compared once with the table's columns, which every row shares;
                // with five mappings including one hard-coded, the table must have four columns.
                if (colCount != tbl.Columns.Count)
                {
                    AddError(string.Format("There are {0} non hard coded columns mapped but import file has {1} columns. Check column count and be sure empty end columns do not have cell format other than general.", colCount, tbl.Columns.Count));
                    return false;
                }

                var coCol = FileImportSched.ColumnMappings.Where(t => t.SFileImportColumnTypeID.EqualsIgnoreCase(hardCodeColType.SFileImportColumnTypeID) && t.EntityField.EqualsIgnoreCase("co")).FirstOrDefault();
                var hardCodeCoVal = "";
                if (coCol != null && !string.IsNullOrWhiteSpace(coCol.EntityCode))
                {
                    hardCodeCoVal = coCol.EntityCode;
                }

                int RowCounter = 0;
                foreach (System.Data.DataRow row in tbl.Rows)
                {
                    //Process row
                    RowCounter++;

                    // RowCounter numbers table rows from 1, so a SkipNumberOfLines of 2 drops the
                    // first two rows of the table.
                    if (RowCounter <= FileImportSched.ColumnMapping.SkipNumberOfLines.ToInt())
                    {
                        continue;
                    }

                    //Set current row
                    List<string> currRow = new List<string>();
                    int empIdx = 0;
                    foreach (System.Data.DataColumn column in tbl.Columns)
                    {
                        // FileImportSched.Columns is indexed by the table column's position, so
                        // its order must match the table's column order.
                        string colName = FileImportSched.Columns[empIdx];
                        var colMappingRow = FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase(colName)).FirstOrDefault();
                        var isDoNotImport = false;
                        if (colMappingRow != null && colMappingRow.IsExistingEntity && colMappingRow.ColumnType.DoNotImport.ToBool())
                        {
                            isDoNotImport = true;
                        }
                        // Cells are read with ToString, so an empty DBNull cell becomes an empty
                        // string.
                        string nextval = row[column.ColumnName].ToString();
                        empIdx++;
                        if (colName.EqualsIgnoreCase("*SKIP*") || isDoNotImport)
                        {
                            currRow.Add(string.Empty);
                            continue;
                        }

                        if (colMappingRow == null || !colMappingRow.IsExistingEntity)
                        {
                            colMappingRow = FileImportSched.ColumnMappings.Where(t => t.EntityField.EqualsIgnoreCase(colName)).FirstOrDefault();

                        }

                        // From here the column handling follows GetDataFromDelimitedFile: company
                        // selection, six-character id padding, code mappings, transforms and
                        // DoNotImport placeholders apply in the same order.
                        if (colMappingRow != null && colMappingRow.IsExistingEntity)
                        {
                            if (string.IsNullOrWhiteSpace(hardCodeCoVal))
                            {
                                if (colMappingRow.ColumnType.IsCoLookup.ToBool())
                                {
                                    FileImportSched.currentCompany = nextval;
                                    currRow.Add(nextval);
                                }
                            }
                            else
                            {
                                FileImportSched.currentCompany = hardCodeCoVal;
                            }

                            if (colMappingRow.ColumnType.IsEeLookup.ToBool())
                            {
                                if (colMappingRow.EntityField.EqualsIgnoreCase("id"))
                                {
                                    var tmpVal = nextval.PadLeft(6, ' ');
                                    currRow.Add(tmpVal);
                                }
                                else
                                {
                                    currRow.Add(nextval);
                                }
                            }

                            if (colMappingRow.ColumnType.IsItemLookup.ToBool())
                            {
                                currRow.Add(this.GetCompanyCodeMapping(colMappingRow.EntityField, nextval));
                            }

                            if (colMappingRow.ColumnType.IsPivot.ToBool())
                            {
                                currRow.Add(this.GetCompanyCodeMapping(colMappingRow.EntityField, nextval));
                            }

                            if (colMappingRow.ColumnType.IsData.ToBool())
                            {
                                if (!string.IsNullOrEmpty(colMappingRow.SFileImportTransformTypeID))
                                {
                                    var transType = SFileImportTransformType.GetByPrimaryKey(colMappingRow.SFileImportTransformTypeID);
                                    if (transType != null)
                                    {
                                        var result = SFileImportTransformType.ProcessTransform(transType, nextval);
                                        {
                                            currRow.Add(result.Trim());
                                        }
                                    }
                                }
                                else if (colMappingRow.EntityField.EqualsIgnoreCase("id"))
                                {
                                    var tmpVal = nextval.PadLeft(6, ' ');
                                    currRow.Add(this.GetCompanyCodeMapping(colMappingRow.EntityField, tmpVal));
                                }
                                else
                                {
                                    currRow.Add(this.GetCompanyCodeMapping(colMappingRow.EntityField, nextval));
                                }
                            }

                            if (colMappingRow.ColumnType.DoNotImport.ToBool())
                            {
                                currRow.Add(string.Empty);
                            }
                        }
                    }

                    #region set hard code value
                    hardCodeColType = FileImportSched.ColumnTypes.Where(t => t.Code.EqualsIgnoreCase("HardCode")).FirstOrDefault();
                    // Hard-coded values are appended to each row in ColumnSequence order, as in
                    // the delimited reader.
                    var lstHardCode = FileImportSched.ColumnMappings.Where(t => t.SFileImportColumnTypeID.EqualsIgnoreCase(hardCodeColType.SFileImportColumnTypeID)).OrderBy(t => t.ColumnSequence.ToInt()).ToList();
                    foreach (var item in lstHardCode)
                    {
                        if (!string.IsNullOrEmpty(item.EntityCode))
                        {
                            currRow.Add(item.EntityCode);
                        }
                    }
                    #endregion

                    if (currRow.Count > 0)
                    {
                        // Rows that produced no values are not stored.
                        FileImportSched.Rows.Add(currRow);
                    }
                }
            }
            catch (Exception e)
            {
                // There is no per-row handler here, so an exception while converting any row stops
                // the read and returns false, keeping the rows stored so far.
                AddError(string.Format("Error reading file: {0}", e.Message));
                RetVal = false;
            }

            return RetVal;
        }

        /// <summary>
        /// Picks the validator for the import type code and runs it on every stored row, after
        /// clearing the matching target list. A failing row is logged with its 1-based position in
        /// FileImportSched.Rows and sets AllowArchive to false, but the return value stays true;
        /// only an exception makes it false. Import type codes that are not listed are not
        /// validated and return true.
        /// </summary>
        private bool ValidateFileData()
        {
            bool RetVal = true;
            // sObjectData is passed by ref to every validator and is not reset between rows, so
            // each error message shows whatever the validator last stored in it.
            string sObjectData = string.Empty;
            try
            {


                // Run Validation on each Column Type
                switch (FileImportSched.ColumnConfig.ImportType.Code.ToLower())
                {
                    case "employeeaccrual":
                        //Set accruals list from rows
                        AccrualsToImport.Clear();
                        int RowCounter = 1;
                        // AllowArchive is set true before the loop and cleared by any failing row,
                        // so it reflects only this validation pass.
                        AllowArchive = true;
                        foreach (var row in FileImportSched.Rows)
                        {
                            
                            if (!EAccrValidateDataRow(row, ref sObjectData))
                            {
                                AddError(string.Format("Error validating employee accrual data in import file {0} row {1}.", sObjectData, RowCounter));
                                AllowArchive = false;
                            }

                            //Increment row counter
                            RowCounter++;
                        }
                        break;
                    // The remaining cases follow the same pattern, each with its own target list,
                    // validator and row counter.
                    case "employeededuction":
                        //Set deductions list from rows
                        DeductionsToImport.Clear();
                       int DedRowCounter = 1;
                        AllowArchive = true;
                        foreach (var row in FileImportSched.Rows)
                        {

                            if (!EDedValidateDataRow(row, ref sObjectData))
                            {
                                AddError(string.Format("Error validating employee deduction data in import file {0} row {1}.", sObjectData, DedRowCounter));
                                AllowArchive = false;
                            }

                            //Increment row counter
                            DedRowCounter++;
                        }
                        break;
                    case "employeedirectdeposit":
                        //Set direct deposits list from rows
                        DirectDepositsToImport.Clear();
                        int DDepRowCounter = 1;
                        AllowArchive = true;
                        foreach (var row in FileImportSched.Rows)
                        {

                            if (!EDirDepValidateDataRow(row, ref sObjectData))
                            {
                                AddError(string.Format("Error validating employee direct deposit data in import file {0} row {1}.", sObjectData, DDepRowCounter));
                                AllowArchive = false;
                            }

                            //Increment row counter
                            DDepRowCounter++;
                        }
                        break;
                    case "employeeinfo":
                        //Set employees list from rows
                        EmployeesToImport.Clear();
                        int InfoRowCounter = 1;
                        AllowArchive = true;
                        foreach (var row in FileImportSched.Rows)
                        {
                            if (!EInfoValidateDataRow(row, ref sObjectData))
                            {
                                // The employee info message names a missing employee lookup value
                                // in Primary or Secondary as a possible cause, where the other
                                // cases name only the import type.
                                AddError($"Error in data validation {sObjectData} data row {InfoRowCounter} may be missing employee lookup value in Primary or Secondary.");
                                AllowArchive = false;
                            }

                            //Increment row counter
                            InfoRowCounter++;
                        }
                        break;
                    case "employeeinsurance":
                        //Set insurance plans list from rows
                        InsurancePlansToImport.Clear();
                        int InsRowCounter = 1;
                        AllowArchive = true;
                        foreach (var row in FileImportSched.Rows)
                        {

                            if (!EInsValidateDataRow(row, ref sObjectData))
                            {
                                AddError(string.Format("Error validating employee insurance data in import file {0} row {1}.", sObjectData, InsRowCounter));
                                AllowArchive = false;
                            }

                            //Increment row counter
                            InsRowCounter++;
                        }
                        break;
                    case "employeerate":
                        //Set billing rates list from rows
                        RatesToImport.Clear();
                        int RateRowCounter = 1;
                        AllowArchive = true;
                        foreach (var row in FileImportSched.Rows)
                        {

                            if (!ERateValidateDataRow(row, ref sObjectData))
                            {
                                AddError(string.Format("Error validating employee rate data in import file {0} row {1}.", sObjectData, RateRowCounter));
                                AllowArchive = false;
                            }

                            //Increment row counter
                            RateRowCounter++;
                        }

                        break;
                }

            }
            catch (Exception ex)
            {
                AddError(string.Format("Error validating file data: {0}", ex.Message));
                RetVal = false;
            }

            //Extra error message at the end if there were any errors during validation
            if (!RetVal)
            {
                // This summary line is written after the exception message, and only when an
                // exception occurred; row validation failures alone do not add it.
                AddError(string.Format("There were errors in validating data:"));
            }

            return RetVal;
        }

        /// <summary>
        /// Runs a preprocessing step for the import types that have one: accrual, insurance and
        /// rate. Direct deposit and info need none, and deduction or any other code matches no
        /// case, so all of these return true.
        /// </summary>
        private bool Preprocess()
        {
            bool RetVal = true;
            try
            {
                // Run preprocessing on each Column Type
                switch (FileImportSched.ColumnConfig.ImportType.Code.ToLower())
                {
                    case "employeeaccrual":
                        // A false result from the type routine makes this method return false; no
                        // message is added here.
                        if (!EAccrPreprocess())
                        {
                            RetVal = false;
                        }
                        break;
                    case "employeedirectdeposit":
                        // No preprocessing needed
                        RetVal = true;
                        break;
                    case "employeeinfo":
                        // No preprocessing needed
                        RetVal = true;
                        break;
                    case "employeeinsurance":
                        if (!EInsPreprocess())
                        {
                            RetVal = false;
                        }
                        break;
                    case "employeerate":
                        if (!ERatePreprocess())
                        {
                            RetVal = false;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // An exception from any preprocessing routine is logged and turns the result to
                // false.
                AddError(string.Format("Error executing pre-processing steps: {0}", ex.Message));
                RetVal = false;
            }

            return RetVal;
        }

        /// <summary>
        /// Turns a file code into the configured mapped value for the given entity field. The field
        /// and the code both match case-insensitively, and only mappings marked IsExistingEntity
        /// count. Without a match, or when CodeMappings is null, the file code comes back
        /// unchanged. For example, a mapping for field dept from file code 10 to SALES turns 10
        /// into SALES, while 11 stays 11.
        /// </summary>
        private string GetCompanyCodeMapping(string FieldName, string FileCode)
        {
            var entityName = FileImportSched.ColumnConfig.ImportType.EntityType.EntityName;
            string RetVal = FileCode;
            if (FileImportSched.CodeMappings != null)
            {
                // FirstOrDefault takes the first match, so if that entry is not IsExistingEntity
                // the file code is kept even when a later entry would qualify.
                var codeMap = FileImportSched.CodeMappings.Where(t => t.EntityField.EqualsIgnoreCase(FieldName) && t.FileCode.EqualsIgnoreCase(FileCode)).FirstOrDefault();
                if (codeMap != null && codeMap.IsExistingEntity)
                {
                    RetVal = codeMap.MappedValue;
                }
            }

            return RetVal;
        }

        /// <summary>
        /// Hands the stored rows to the import routine for the import type code. A false result
        /// from the routine or any exception makes the method return false; an unlisted code
        /// imports nothing and returns true.
        /// </summary>
        private bool ImportFileData()
        {
            bool RetVal = true;
            try
            {
                // Import the file rows using each column type
                switch (FileImportSched.ColumnConfig.ImportType.Code.ToLower())
                {
                    case "employeeaccrual":
                        if (!EAccrImport())
                        {
                            RetVal = false;
                        }
                        break;
                    case "employeededuction":
                        if (!EDedImport())
                        {
                            RetVal = false;
                        }
                        break;
                    case "employeedirectdeposit":
                        if (!EDirDepImport())
                        {
                            RetVal = false;
                        }
                        break;
                    case "employeeinfo":
                        if (!EInfoImport())
                        {
                            RetVal = false;
                        }
                        break;
                    case "employeeinsurance":
                        if (!EInsImport())
                        {
                            RetVal = false;
                        }
                        break;
                    case "employeerate":
                        if (!ERateImport())
                        {
                            RetVal = false;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any import routine are caught here, logged with their message,
                // and reported as a false result.
                AddError($"Error importing file data: {ex.Message}");
                RetVal = false;
            }

            return RetVal;
        }
    }
}
