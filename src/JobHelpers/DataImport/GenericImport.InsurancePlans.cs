/*
 * Turns spreadsheet rows into employee insurance plan records and their dependents, then writes
 * them in a separate step. EInsValidateDataRow checks each cell of a row against its mapped column
 * and collects records in the shared lists InsurancePlansToImport and DependentsToImport. A pivot
 * column, whose mapping names a plan code, fills one collected record per employee and plan rather
 * than one per row. EInsImport later runs over those lists. It fills in default dates, copies the
 * S125 flag from the matching company plan, and then adds a new record, end-dates a stored one or
 * skips it. EInsIsUpdated decides whether a row that matches a stored record differs from it, and
 * dependents are saved only after every plan has succeeded.
 */
using SelleNex.KYSSEntities;
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace SelleNex.JobProcessors.JobHelpers.DataImport
{
  public partial class GenericImport : DataImportFileBase
  {
    /// <summary>
    /// Validates the Excel row against Exceed770 Entity Rules.
    /// </summary>
    /// <param name="RowData">The row.</param>
    /// <param name="passIDs">Receives the employee and company description when the row is invalid.</param>
    /// <returns>
    ///   <c>true</c> if [is valid data row] [the specified row data]; otherwise, <c>false</c>.
    /// </returns>
    private bool EInsValidateDataRow(List<string> RowData, ref string passIDs)
    {
      // isValid gathers failures across the whole row so every bad cell gets checked; only the
      // company, employee and pivot checks return early.
      bool isValid = true;

      // planCode names the plan for a non-pivot row, and startDate and endDate are captured only
      // when they parse, feeding the end-before-start check.
      string planCode = string.Empty;
      string startDate = string.Empty;
      string endDate = string.Empty;
      string identity = string.Empty;

      // ispivot becomes true once any column maps to a pivot plan; pivotColumns keeps the
      // zero-based positions of those columns so the second pass does not write their values onto
      // the row's plan record.
      bool ispivot = false;
      HashSet<int> pivotColumns = new HashSet<int>();
      EInfo employee = null;

      // When the lookup check fails, no cell is read and passIDs is left unchanged, because
      // employee is still null.
      if (RowDataLookupsAreGood(RowData))
      {
        //Get Revelant Information to Validate Against
        CInfo company = GetCompany(RowData);
        if (company == null)
        {
          FileImportSched.AddError("Company not found in Row.");
          return false;
        }
        else
        {
          // The company code is stored on the schedule here and copied to the validator before any
          // cell is validated.
          FileImportSched.currentCompany = company.Co;
        }

        // A missing employee ends validation with false; this code adds no error and does not set
        // passIDs.
        employee = GetEmployee(RowData, false, false);

        if (employee == null)
        {
          return false;
        }

        m_Validator.currentCompany = FileImportSched.currentCompany;
        // i is the cell's position in RowData and must line up with FileImportSched.Columns. It is
        // raised before the skip test so skipped columns keep later cells aligned, which is why
        // the pivot code stores i - 1.
        int i = 0;
        foreach (string data in RowData)
        {
          string colName = FileImportSched.Columns[i];
          SFileImportColumnMappingDetail mapping = FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase(colName)).FirstOrDefault();
          bool isDoNotImportEmpty = false;
          // A mapped column whose column type is flagged DoNotImport is ignored in both passes,
          // the same as a *SKIP* column.
          if (mapping != null && mapping.IsExistingEntity && mapping.ColumnType.DoNotImport.ToBool())
          {
            isDoNotImportEmpty = true;
          }

          i++;
          if (colName.EqualsIgnoreCase("*SKIP*") || isDoNotImportEmpty)
            continue;

          // Cells are checked by their lowercased column name. A name with no case here passes
          // unchecked, and the id and ssn cases do nothing.
          switch (colName.ToLower())
          {
            case "icode":
              if (!m_Validator.InsurancePlan(data, CompanyInsurancePlans))
              {
                isValid = false;
              }

              planCode = data;
              break;
            case "ovdedfreqcalc":
              if (!m_Validator.Frequency(data, CompanyFrequencies))
                isValid = false;

              break;
            // A start or end date is remembered only after it passes the date check, so a bad date
            // never reaches the order check below.
            case "startdate":
              if (!m_Validator.IsValidDate(colName, data))
              {
                isValid = false;
                break;
              }
              startDate = data;
              break;
            case "enddate":
              if (!m_Validator.IsValidDate(colName, data))
              {
                isValid = false;
                break;
              }
              endDate = data;
              break;
            case "calculateddeductiondate":
            case "lastdate":
            case "prenotedate":
            case "dependentstartdate":
            case "dependentbirthdate":
            case "dependentenddate":
              if (!m_Validator.IsValidDate(colName, data))
                isValid = false;

              break;
            case "calculatedannualpremium":
            case "priority":
            case "calculatedcoverage":
            case "ovcoverageamount":
            case "overcontribution":
            case "arrear":
            case "calculatedcontribution":
            case "calculateddeduction":
            case "overcontributionmax":
            case "cobraadnminfee":
            case "ovpremiumamount":
              if (!m_Validator.IsNumber(colName, data))
                isValid = false;

              break;
            case "isoncobra":
            case "ovpremium":
            case "dependent":
            case "iscobra":
            case "deduct":
            case "same3rdpartyaccount":
            case "bankcheckinger":
            case "ovcontribution":
            case "dependentsmoker":
            case "bankchecking":
            case "ovcoverage":
            case "s125":
            case "dependenthandicapped":
            case "dependentbeneficiary":
              if (!m_Validator.IsBoolean(colName, data))
                isValid = false;

              break;
            case "physician":
              if (!m_Validator.StringLength(colName, data, 100))
                isValid = false;

              break;
            case "bankaccount3rdparty":
            case "bankaccount3rdpartyer":
              if (!m_Validator.StringLength(colName, data, 9))
                isValid = false;

              break;
            case "banktransit3rdparty":
            case "banktransit3rdpartyer":
              if (!m_Validator.TransitRoutingNumber(data))
                isValid = false;

              break;
            case "instype":
              if (!m_Validator.InsuranceType(data))
                isValid = false;

              break;
            case "ovdepplan":
            case "lastplantype":
              if (!m_Validator.InsuranceCoverageType(data))
                isValid = false;

              break;
            case "dependentstate":
              if (!m_Validator.State(data, States))
                isValid = false;

              break;
            case "dependentsex":
              if (!m_Validator.Sex(data))
              {
                isValid = false;
              }

              break;
            case "id":
              break;
            case "ssn":
              break;
          }

          // Once both dates have been seen, an end date earlier than the start date fails the row.
          // For example, a start in one month with an end in the month before adds the error and
          // sets isValid to false.
          if (!string.IsNullOrEmpty(startDate) && !string.IsNullOrEmpty(endDate))
          {
            if (endDate.ToDate() < startDate.ToDate())
            {
              AddError(string.Join(";\n", new string[] { "End Date cannot be before Start Date" }));
              isValid = false;
            }

          }

          // The mapping is looked up again, this time by column name together with the cell value
          // as EntityCode. When nothing matches, the schedule's mapping for the column name is
          // used instead.
          Hashtable searchCriteria = new Hashtable();
          searchCriteria.Add("ColumnName", colName);
          searchCriteria.Add("EntityCode", data);

          SFileImportColumnMappingDetail mappingDetail = SFileImportColumnMappingDetail.GetEntity(searchCriteria);
          if (mappingDetail == null)
          {
            mappingDetail = FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase(colName)).FirstOrDefault();
          }

          // A pivot column has a stored mapping with a pivot column type and a non-empty
          // EntityCode. EntityCode supplies the plan code, and the cell holds the value for the
          // field named by EntityField.
          if (mappingDetail != null && mappingDetail.IsExistingEntity && mappingDetail.ColumnType.IsPivot.ToBool() && !string.IsNullOrEmpty(mappingDetail.EntityCode))
          {
            ispivot = true;
            pivotColumns.Add(i - 1);

            // The same checks run again, keyed by the mapped entity field rather than the column
            // header, so a pivot column is checked as the field it writes to.
            switch (mappingDetail.EntityField.ToLower())
            {
              case "icode":
                if (!m_Validator.InsurancePlan(data, CompanyInsurancePlans))
                {
                  isValid = false;
                }

                planCode = data;
                break;
              case "ovdedfreqcalc":
                if (!m_Validator.Frequency(data, CompanyFrequencies))
                  isValid = false;

                break;
              case "startdate":
                if (!m_Validator.IsValidDate(colName, data))
                {
                  isValid = false;
                  break;
                }
                startDate = data;
                break;
              case "enddate":
                if (!m_Validator.IsValidDate(colName, data))
                {
                  isValid = false;
                  break;
                }
                endDate = data;
                break;
              case "calculateddeductiondate":
              case "lastdate":
              case "prenotedate":
              case "dependentstartdate":
              case "dependentbirthdate":
              case "dependentenddate":
                if (!m_Validator.IsValidDate(colName, data))
                  isValid = false;

                break;
              case "calculatedannualpremium":
              case "priority":
              case "calculatedcoverage":
              case "ovcoverageamount":
              case "overcontribution":
              case "arrear":
              case "calculatedcontribution":
              case "calculateddeduction":
              case "overcontributionmax":
              case "cobraadnminfee":
              case "ovpremiumamount":
                if (!m_Validator.IsNumber(colName, data))
                  isValid = false;

                break;
              case "isoncobra":
              case "ovpremium":
              case "dependent":
              case "iscobra":
              case "deduct":
              case "same3rdpartyaccount":
              case "bankcheckinger":
              case "ovcontribution":
              case "dependentsmoker":
              case "bankchecking":
              case "ovcoverage":
              case "s125":
              case "dependenthandicapped":
              case "dependentbeneficiary":
                if (!m_Validator.IsBoolean(colName, data))
                  isValid = false;

                break;
              case "physician":
                if (!m_Validator.StringLength(colName, data, 100))
                  isValid = false;

                break;
              case "bankaccount3rdparty":
              case "bankaccount3rdpartyer":
                if (!m_Validator.StringLength(colName, data, 9))
                  isValid = false;

                break;
              case "banktransit3rdparty":
              case "banktransit3rdpartyer":
                if (!m_Validator.TransitRoutingNumber(data))
                  isValid = false;

                break;
              case "instype":
                if (!m_Validator.InsuranceType(data))
                  isValid = false;

                break;
              case "ovdepplan":
              case "lastplantype":
                if (!m_Validator.InsuranceCoverageType(data))
                  isValid = false;

                break;
              case "dependentstate":
                if (!m_Validator.State(data, States))
                  isValid = false;

                break;
              case "dependentsex":
                if (!m_Validator.Sex(data))
                {
                  isValid = false;
                }

                break;
              case "id":
                break;
              case "ssn":
                break;
            }

            // Any failure so far in the row, from this column or an earlier one, stops validation
            // before a pivot record is created or changed.
            if (!isValid) return isValid;

            // The plan code comes from the mapping, not the cell, and must be one of the company's
            // insurance plans or the row fails.
            string icode = mappingDetail.EntityCode;
            if (!m_Validator.InsurancePlan(icode, CompanyInsurancePlans))
            {
              return false;
            }

            // One collected record is kept per company, employee and plan code. Later pivot
            // columns for the same three, in this row or another, set their field on that record;
            // for example, two columns mapped to plan X with fields StartDate and Priority fill
            // one record.
            EIns tempIns = InsurancePlansToImport.Where(t => t.Co.EqualsIgnoreCase(employee.Co) && t.Id.EqualsIgnoreCase(employee.Id) && t.Icode.EqualsIgnoreCase(icode)).FirstOrDefault();

            if (tempIns == null)
            {
              tempIns = EIns.CreateEntity(true);
              tempIns.Co = employee.Co;
              tempIns.Id = employee.Id;
              tempIns.Icode = icode;
              InsurancePlansToImport.Add(tempIns);
            }

            tempIns.SetProperty(mappingDetail.EntityField, data);
          }
        }
      }
      else
      {
        isValid = false;
      }

      // passIDs is set only when the employee was resolved; a company lookup failure returns
      // before this point.
      if (!isValid)
      {
        if (employee != null)
        {
          passIDs = string.Format("for employee {0} in company {1} at", employee.Id, employee.Co);
        }

        return isValid;
      }

      // A non-pivot row builds a fresh plan record from the captured planCode, and it joins the
      // list only after the second pass succeeds.
      EIns insPlanToImport = null;
      if (!ispivot)
      {
        insPlanToImport = EIns.CreateEntity(true);
        insPlanToImport.Co = Company.Co;
        insPlanToImport.Id = employee.Id;
        insPlanToImport.Icode = planCode;
      }
      else
      {
        // For a pivot row, the first collected record for this employee is reused whatever its
        // plan code. It receives the row's non-pivot columns and any dependent link.
        var check = InsurancePlansToImport.Where(t => t.Co.EqualsIgnoreCase(employee.Co) && t.Id.EqualsIgnoreCase(employee.Id)).FirstOrDefault();
        if (check != null)
        {
          insPlanToImport = check;
        }
      }

      // A non-pivot row gets a new EinsID, and a reused pivot record keeps the one it first got. A
      // dependent built below links to this ID unless a stored plan already exists.
      if (!ispivot || string.IsNullOrEmpty(insPlanToImport.EinsID))
        insPlanToImport.EinsID = Guid.NewGuid().ToString();

      if (!isValid)
      {
        return isValid;
      }

      // Reset deductions
      insPlanToImport.Deductions = new List<EDed>();

      EDep depToSave = null;

      // isRowAllGood tracks only property-setting failures in this second pass; it controls what
      // is added to the lists but does not change the returned isValid.
      bool isRowAllGood = true;
      int index = 0;

      // The second pass walks the cells with the same alignment rule as the first. It passes over
      // hire date, status, ssn, clock, guidfield and class columns, which are not written onto the
      // plan.
      foreach (string data in RowData)
      {
        string colName = FileImportSched.Columns[index];
        SFileImportColumnMappingDetail mapping = FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase(colName)).FirstOrDefault();
        bool isDoNotImportEmpty = false;
        if (mapping != null && mapping.IsExistingEntity && mapping.ColumnType.DoNotImport.ToBool())
        {
          isDoNotImportEmpty = true;
        }

        index++;
        if (colName.EqualsIgnoreCase("*SKIP*") || isDoNotImportEmpty)
          continue;

        if (colName.EqualsIgnoreCase(EDed.DBFieldName.HireDate.ToString()))
          continue;

        if (colName.EqualsIgnoreCase(EDed.DBFieldName.EmpStatus.ToString()))
          continue;

        if (colName.EqualsIgnoreCase("ssn") || colName.EqualsIgnoreCase("clock") || colName.EqualsIgnoreCase("guidfield"))
          continue;

        if (colName.EqualsIgnoreCase(EDed.DBFieldName.Class.ToString()))
          continue;

        string columnName = colName.ToLower();
        switch (columnName)
        {
          // All dependent columns in a row go onto one dependent record, created on first use with
          // the plan's company and employee.
          case "dependentfirstname":
          case "dependenttelephone":
          case "dependentbirthdate":
          case "dependentstartdate":
          case "dependentlastname":
          case "dependentaddress1":
          case "dependentaddress2":
          case "dependentssn":
          case "dependentzip":
          case "dependentsex":
          case "dependentcity":
          case "dependentstate":
          case "dependentcountry":
          case "dependentenddate":
          case "dependentrelationship":
          case "dependentsmoker":
          case "dependentstudentstatus":
          case "dependent":
          case "dependenthandicapped":
          case "dependentbeneficiary":

            // The field name is the column name with "dependent" removed, so dependentfirstname
            // sets firstname; the bare column "dependent" would become empty and is kept as
            // "dependent".
            string dependentDBField = columnName.ToLower().Replace("dependent", "");
            if (string.IsNullOrWhiteSpace(dependentDBField))
            {
              dependentDBField = "dependent";
            }

            if (depToSave == null)
            {
              depToSave = EDep.CreateEntity(true);
              depToSave.Co = insPlanToImport.Co;
              depToSave.Id = insPlanToImport.Id;
            }

            // A value that cannot be set is logged with its column and value and marks the row as
            // not all good, but the remaining cells are still processed.
            try
            {
              depToSave.SetProperty(dependentDBField, data);
            }
            catch (Exception ex)
            {
              AddError(string.Format("Error setting {0} field '{1}' value to '{2}': {3}.", FileImportSched.LoggingDescription, colName, data, ex.Message));
              isRowAllGood = false;
            }
            break;
          default:
            // Pivot columns were already written to their own records in the first pass, so they
            // are passed over here.
            if (pivotColumns.Contains(index - 1))
              break;
            try
            {
              // Any other column is set on the plan record by its header name, with the same
              // logging and loop continuation on failure as for dependents.
              EntityBaseClass.SetProperty(insPlanToImport, colName, data);
            }
            catch (Exception ex)
            {
              AddError(string.Format("Error setting {0} field '{1}' value to '{2}': {3}.", FileImportSched.LoggingDescription, colName, data, ex.Message));
              isRowAllGood = false;
            }
            break;
        }
      }

      // A non-pivot record is added only if every field was set and it has a plan code; pivot
      // records are already in the list.
      if (isRowAllGood && !string.IsNullOrEmpty(insPlanToImport.Icode) && !ispivot)
      {
        InsurancePlansToImport.Add(insPlanToImport);
      }

      // A dependent links to the EinsID of a stored plan with the same company, employee, plan
      // code and start date when one exists, and otherwise to the ID of the plan being imported.
      if (isRowAllGood && depToSave != null)
      {
        EIns einsCheck = EIns.GetList(Company.Co, insPlanToImport.Id, insPlanToImport.Icode, insPlanToImport.StartDate.ToShortDate()).FirstOrDefault();
        if (einsCheck != null && einsCheck.IsExistingEntity)
        {
          depToSave.einsID = einsCheck.EinsID;
        }
        else
        {
          depToSave.einsID = insPlanToImport.EinsID;
        }

        DependentsToImport.Add(depToSave);
      }

      return isValid;
    }

    /// <summary>
    /// Imports the collected insurance plans and, when all succeed, their dependents.
    /// </summary>
    /// <returns>
    ///   <c>true</c> if all data was imported; otherwise, <c>false</c>.
    /// </returns>
    private bool EInsImport()
    {
      // alldataGood turns false on any failed add or end-dating step, which then blocks saving
      // dependents. A missing company plan instead returns false at once, leaving later plans
      // unprocessed.
      bool alldataGood = true;

      // Plans with no end date get this far-future one. It is also checked below so that a
      // defaulted end date never counts as a new end date.
      DateTime defaultInsEndDate = new DateTime(2100, 12, 31);

      foreach (EIns newEntity in InsurancePlansToImport)
      {
        EInfo emp = EInfo.GetEmployee(newEntity.Co, newEntity.Id);
        // The schedule's current company is switched to each plan's company before that plan is
        // handled.
        FileImportSched.currentCompany = newEntity.Co;
        CInfo company = CInfo.GetByPrimaryKey(newEntity.Co);

        // Default a few missing fields
        if (string.IsNullOrEmpty(newEntity.StartDate) || newEntity.StartDate.ToDate() <= new DateTime(1900, 1, 1))
        {
          newEntity.StartDate = System.DateTime.Now.ToShortDateString();
        }

        if (string.IsNullOrEmpty(newEntity.EndDate))
        {
          newEntity.EndDate = defaultInsEndDate.ToShortDateString();
        }

        // The company plan must have the same code and a date range that covers the new start
        // date: a plan running through one year matches a start inside that year but not one after
        // it.
        CInsPlan companyInsurance = CompanyInsurancePlans.Where(
                                                                                       t => t.Icode.EqualsIgnoreCase(newEntity.Icode) &&
                                                                                       t.StartDate.ToDate() <= newEntity.StartDate.ToDate() &&
                                                                                       t.EndDate.ToDate() >= newEntity.StartDate.ToDate()
                                                                                       ).FirstOrDefault();
        // The employee record's S125 flag is copied from the company plan's Allow125 setting. A
        // missing or unsaved company plan logs an error and stops the whole import with false.
        if (companyInsurance != null && companyInsurance.IsExistingEntity)
        {
          newEntity.S125 = companyInsurance.Allow125;
        }
        else
        {
          AddError(string.Format("Error cannot find company level insurance ({0}): {1}.", newEntity.Co, newEntity.Icode));

          return false;
        }

        // A stored record is matched by company, employee, plan code and start date, and the first
        // match is used.
        EIns existingEntity = EIns.GetList(Company.Co, newEntity.Id, newEntity.Icode, newEntity.StartDate.ToShortDate()).FirstOrDefault();
        bool isExistingEntity = false;
        // isExistingEntity is true when the imported record carries none of these detail fields:
        // every listed text field is empty and every listed number is zero or less. Such a row
        // never adds a new record; at most it end-dates a stored one.
        if (newEntity.OvDedFreqCalc == "" &&
            newEntity.CalculatedDeductionDate == "" &&
            newEntity.LastDate == "" &&
            newEntity.PrenoteDate == "" &&
            newEntity.Arrear.ToDouble() <= 0 &&
            newEntity.CalculatedAnnualPremium.ToDouble() <= 0 &&
            newEntity.CalculatedContribution.ToDouble() <= 0 &&
            newEntity.CalculatedCoverage.ToDouble() <= 0 &&
            newEntity.CalculatedDeduction.ToDouble() <= 0 &&
            newEntity.CobraAdminFee.ToDouble() <= 0 &&
            newEntity.OvCoverageAmount.ToDouble() <= 0 &&
            newEntity.OvERContribution.ToDouble() <= 0 &&
            newEntity.OvERContributionMax.ToDouble() <= 0 &&
            newEntity.OvPremiumAmount.ToDouble() <= 0 &&
            newEntity.Priority.ToDouble() <= 0 &&
            newEntity.Physician == "" &&
            newEntity.BankAccount3rdParty == "" &&
            newEntity.BankAccount3rdPartyER == "" &&
            newEntity.BankTransit3rdParty == "" &&
            newEntity.BankTransit3rdPartyER == "" &&
            newEntity.LastPlanType == "" &&
            newEntity.OvDepPlan == ""
        )
        {
          isExistingEntity = true;
        }

        bool isEmployee = false;
        // When a stored record matches, a replacement file leaves it untouched and adds nothing;
        // otherwise the row is compared with it.
        if (existingEntity != null && existingEntity.IsExistingEntity)
        {
          if (!FileImportSched.IsReplacementFile.ToBool())
          {
            // These debug lines log the compared amounts and dates of both records.
            AddDebugMsg(string.Format("newEntity.Arrear = {0}              newEntity.CalculatedAnnualPremium = {1}     newEntity.CalculatedContribution = {2}", newEntity.Arrear, newEntity.CalculatedAnnualPremium, newEntity.CalculatedContribution));
            AddDebugMsg(string.Format("newEntity.CalculatedCoverage = {0}  newEntity.CalculatedDeduction = {1}         newEntity.CobraAdminFee = {2}", newEntity.CalculatedCoverage, newEntity.CalculatedDeduction, newEntity.CobraAdminFee));
            AddDebugMsg(string.Format("newEntity.OvCoverageAmount = {0}    newEntity.OvERContribution = {1}            newEntity.OvERContributionMax = {2}", newEntity.OvCoverageAmount, newEntity.OvERContribution, newEntity.OvERContributionMax));
            AddDebugMsg(string.Format("newEntity.OvPremiumAmount = {0}     newEntity.Priority = {1}", newEntity.OvPremiumAmount, newEntity.Priority));

            AddDebugMsg(string.Format("existingEntity.Arrear = {0}             existingEntity.CalculatedAnnualPremium = {1}    existingEntity.CalculatedContribution = {2}", existingEntity.Arrear, existingEntity.CalculatedAnnualPremium, existingEntity.CalculatedContribution));
            AddDebugMsg(string.Format("existingEntity.CalculatedCoverage = {0} existingEntity.CalculatedDeduction = {1}        existingEntity.CobraAdminFee = {2}", existingEntity.CalculatedCoverage, existingEntity.CalculatedDeduction, existingEntity.CobraAdminFee));
            AddDebugMsg(string.Format("existingEntity.OvCoverageAmount = {0}   existingEntity.OvERContribution = {1}           existingEntity.OvERContributionMax = {2}", existingEntity.OvCoverageAmount, existingEntity.OvERContribution, existingEntity.OvERContributionMax));
            AddDebugMsg(string.Format("existingEntity.OvPremiumAmount = {0}    existingEntity.Priority = {1}", existingEntity.OvPremiumAmount, existingEntity.Priority));

            AddDebugMsg(string.Format("newEntity.StartDate == {0},     newEntity.EndDate == {1}", newEntity.StartDate.ToShortDate(), newEntity.EndDate.ToShortDate()));
            AddDebugMsg(string.Format("existingEntity.StartDate = {0}, existingEntity.EndDate = {1}", existingEntity.StartDate.ToShortDate(), existingEntity.EndDate.ToShortDate()));
            // A detail-free row whose non-default end date differs from the stored one passes the
            // stored record and that date to EInsEndDateExisting, then moves to the next plan
            // without adding anything.
            if (!string.IsNullOrEmpty(newEntity.EndDate) && newEntity.EndDate.ToShortDate() != defaultInsEndDate && newEntity.EndDate.ToDate() != existingEntity.EndDate.ToDate() && isExistingEntity)
            {
              EInsEndDateExisting(existingEntity, newEntity.EndDate);

              continue;
            }

            else if (EInsIsUpdated(existingEntity, newEntity) && !isExistingEntity)
            {
              string updatedLastDate = string.Empty;

              if (EInsEndDateExisting(existingEntity, newEntity, ref updatedLastDate))
              {
                isEmployee = true;
              }
              else
              {
                alldataGood = false;
              }

              if (!string.IsNullOrEmpty(updatedLastDate))
              {
                newEntity.LastDate = updatedLastDate;
              }
            }
            else
            {
              AddInfoMsg(string.Format("Skipping insurance {0} for employee {1} in company {2}, record exists.",
                         newEntity.Icode, newEntity.Id, Company.Co));
            }
          }
        }
        else
        {
          isEmployee = true;
        }

        // A new record is added when no stored one matched, or when a changed one was ended
        // successfully, and only if it carries detail fields.
        if (isEmployee && !isExistingEntity)
        {
          if (!EInsAddNew(newEntity))
          {
            alldataGood = false;
          }
        }
      }

      if (alldataGood)
      {
        // Dependents are saved only when every plan succeeded. A failed save makes the result
        // false, but the remaining dependents are still attempted.
        foreach (EDep dep in DependentsToImport)
        {
          if (!SaveDependent(dep))
          {
            alldataGood = false;
          }
        }
      }

      return alldataGood;
    }

    /// <summary>
    /// EInses the is updated.
    /// </summary>
    /// <param name="existingEntity">The existing entity.</param>
    /// <param name="newEntity">The new entity.</param>
    /// <returns></returns>
    private bool EInsIsUpdated(EIns existingEntity, EIns newEntity)
    {
      // The result is true when any compared field differs according to DataIsUpdated; every field
      // is checked, with no early exit.
      bool isUpdated = false;

      // Only the fields returned by GetChangedFields are compared, minus the skipped ones below,
      // so a difference in StartDate, LastDate, S125, Deduct or the plan-type fields alone never
      // counts as an update.
      Hashtable fieldsToSave = newEntity.GetChangedFields();
      foreach (DictionaryEntry field in fieldsToSave)
      {
        string fieldName = field.Key.ToString();
        if (fieldName.EqualsIgnoreCase(EIns.DBFieldName.StartDate.ToString()))
        {
          continue;
        }
        else if (fieldName.EqualsIgnoreCase(EIns.DBFieldName.HRLDLastDate.ToString()))
        {
          continue;
        }
        else if (fieldName.EqualsIgnoreCase(EIns.DBFieldName.S125.ToString()))
        {
          continue;
        }
        else if (fieldName.EqualsIgnoreCase(EIns.DBFieldName.InsCOC.ToString()))
        {
          continue;
        }
        else if (fieldName.EqualsIgnoreCase(EIns.DBFieldName.Deduct.ToString()))
        {
          continue;
        }
        else if (fieldName.EqualsIgnoreCase(EIns.DBFieldName.HRLDDeductDate.ToString()))
        {
          continue;
        }
        else if (fieldName.EqualsIgnoreCase(EIns.DBFieldName.LastPlanType.ToString()))
        {
          continue;
        }
        else if (fieldName.EqualsIgnoreCase(EIns.DBFieldName.LastDate.ToString()))
        {
          continue;
        }
        else if (fieldName.EqualsIgnoreCase(EIns.DBFieldName.OvDepPlan.ToString()))
        {
          continue;
        }

        // Both values are read as strings by field name and handed to DataIsUpdated along with the
        // field name.
        string existingValue = EntityBaseClass.GetProperty(existingEntity, fieldName);
        string newValue = EntityBaseClass.GetProperty(newEntity, fieldName);

        bool isRecordsDifferent = true;
        isRecordsDifferent = DataIsUpdated(fieldName, existingValue, newValue);
        if (isRecordsDifferent)
        {
          isUpdated = true;
        }
      }

      return isUpdated;
    }
  }
}
