/*
 * Checks one imported employee row against company lookups and per-column format rules. If the row
 * passes, it builds a new EInfo from the same row and queues it in EmployeesToImport. Values pair
 * with column names by position, RowData[i] with FileImportSched.Columns[i], and both passes skip
 * "*SKIP*" columns and do-not-import mappings on existing entities. The check pass sets the
 * company on the shared schedule and the validator, and it collects the SSN and the hire, rehire
 * and term dates for cross-field checks. The build pass sends prefixed column groups into child
 * entities and every unmatched column into reflection-based property setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.JobProcessors.JobHelpers.DataImport {
  public partial class GenericImport : DataImportFileBase {

    /// <summary>
    /// Validates  the current row of data
    /// </summary>
    private bool EInfoValidateDataRow(List<string> RowData, ref string passIDs) {

      // loop thru and validate each row column data
      bool valid = true;
      // Decides two later steps: whether the existing employee's Id is copied onto the built
      // entity, and whether the New Hire Wizard required-column check runs.
      bool isNew = false;

      // The SSN is captured here and assigned to the built entity before the column loop. When the
      // row has no ssn column, updateSSN stays false and Ssn is left unassigned.
      string ssn = string.Empty;
      bool updateSSN = false;
      // These hold the raw date strings, but only after IsValidDate accepts them. They feed the
      // rehire-versus-hire and term-versus-hire comparisons after the loop.
      string hireDate = string.Empty;
      string reHireDate = string.Empty;
      string termDate = string.Empty;
      // Stays null when the lookup gate fails. In that case passIDs is not written on the failure
      // path below.
      EInfo existingEI = null;
      // When this gate fails, the row is marked invalid. No column checks run and no entity is
      // built.
      if (RowDataLookupsAreGood(RowData)) {

        // A missing company adds an error and returns false at once, so passIDs is left unchanged.
        var coRec = GetCompany(RowData);
        if (coRec == null) {
          this.FileImportSched.AddError("Company not found in Row.");
          return false;
        }
        // The row's company is stored on the shared schedule before the employee lookup. The
        // validator is given the same company below, so every column check works against this
        // row's company.
        FileImportSched.currentCompany = coRec.Co;

        // The row counts as a new hire in three cases: no employee is returned, the returned
        // entity is still in the New state, or it has a blank Id.
        existingEI = GetEmployee(RowData, false, true);
        if (existingEI == null || existingEI.CurrentEntityState == EntityBaseClass.EntityState.New ||
                  string.IsNullOrWhiteSpace(existingEI.Id)) {
          isNew = true;
        } else {
          // existing, check to see if eeid was in column
          var eeIDColumn = FileImportSched.ColumnMappings.Where(d => d.EntityField == "Id").FirstOrDefault();
          // FindIndex compares the file's column names with the mapping's entity field name
          // ("Id"), ignoring case. So the blank-fill below applies only when a file column is
          // itself named Id.
          var colIdx = eeIDColumn == null ? -1 : FileImportSched.Columns.FindIndex(t => t.EqualsIgnoreCase(eeIDColumn.EntityField));
          var eeIDKey = eeIDColumn?.EntityField;
          var eeIDValue = colIdx >= 0 ? RowData[colIdx] : null;
          if (colIdx >= 0 && string.IsNullOrWhiteSpace(eeIDValue)) {
            // This writes into the caller's RowData list. A blank Id cell for a known employee
            // then passes the Id blank check, and the build pass assigns the existing Id.
            RowData[colIdx] = existingEI.Id;
          }
        }

        // fine to validate other data
        m_Validator.currentCompany = FileImportSched.currentCompany;
        // i is the position in FileImportSched.Columns. It is advanced before the skip test, so
        // skipped columns still keep later values paired with the right names.
        Int32 i = 0;
        foreach (string colValue in RowData) {
          string colName = FileImportSched.Columns[i];
          // Only a mapping that is flagged IsExistingEntity and whose column type is DoNotImport
          // suppresses a column. A column with no mapping at all is still checked.
          var colMapping = FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase(colName)).FirstOrDefault();
          bool isDoNotImport = false;
          if (colMapping != null && colMapping.IsExistingEntity && colMapping.ColumnType.DoNotImport.ToBool()) {
            isDoNotImport = true;
          }
          i++;
          if (colName.EqualsIgnoreCase("*SKIP*") || isDoNotImport) {
            continue;
          }

          // Keys are lowercased column names. A column not listed here gets no format check in
          // this pass but is still applied in the build pass. sitwfilingstatus is listed only to
          // accept any value.
          switch (colName.ToLower()) {
            case "sitwfilingstatus":
              break;
            // The Id is required, and its length is checked against a limit of 6. A blank Id fails
            // the blank check and skips the length check.
            case "id":
              if (!m_Validator.IsNotBlank(colName, colValue)) {
                valid = false;
              } else if (!m_Validator.StringLength(colName, colValue, 6)) {
                valid = false;
              }
              break;
            // The length limit depends on dashes. An undashed value is checked against 9, and a
            // value with any dash is checked against 11, which fits nine digits plus two dashes.
            case "ssn":
              if (!m_Validator.IsNotBlank(colName, colValue)) {
                valid = false;
              } else {
                Int32 ssnLength = 9;
                if (colValue.Contains("-")) { ssnLength = 11; }
                if (!m_Validator.StringLength(colName, colValue, ssnLength)) {
                  valid = false;
                }
              }
              // The value is recorded even when it fails. An invalid row returns before the entity
              // is built, so only a passing SSN reaches the entity.
              ssn = colValue;
              updateSSN = true;
              break;
            case "firstname":
            case "lastname":
              if (!m_Validator.IsNotBlank(colName, colValue)) {
                valid = false;
              }
              break;
            // Unlike workstate, no blank check runs here, so whether an empty state passes is left
            // to the State validator.
            case "state":
              if (!m_Validator.State(colValue, States)) {
                valid = false;
              }
              break;

            // The work state must be present and must also match the States list.
            case "workstate":
              if (!m_Validator.IsNotBlank(colName, colValue)) {
                valid = false;
              } else if (!m_Validator.State(colValue, States)) {
                valid = false;
              }
              break;

            case "unemploymentstate":
            case "secondaryemergencycontactstate":
            case "primaryemergencycontactstate":
            case "sitw":
              if (!m_Validator.State(colValue, States)) {
                valid = false;
              }
              break;

            // Every tax-code column, whether federal, state, PSD or local, is checked against the
            // same company tax list.
            case "federaltaxcode":
            case "sitwtaxcode":
            case "employerpsdcode":
            case "employeepsdcode":
            case "localtax1taxcode":
            case "localtax2taxcode":
              if (!m_Validator.Tax(colValue, CompanyTaxes)) {
                valid = false;
              }
              break;

            case "sex":
              if (!m_Validator.Sex(colValue)) {
                valid = false;
              }
              break;

            // Each of the five cc columns is checked against its own company level list, cc1
            // against CompanyCC1Levels and so on.
            case "cc1":
              if (!m_Validator.CC1(colValue, CompanyCC1Levels)) {
                valid = false;
              }
              break;

            case "cc2":
              if (!m_Validator.CC2(colValue, CompanyCC2Levels)) {
                valid = false;
              }
              break;

            case "cc3":
              if (!m_Validator.CC3(colValue, CompanyCC3Levels)) {
                valid = false;
              }
              break;

            case "cc4":
              if (!m_Validator.CC4(colValue, CompanyCC4Levels)) {
                valid = false;
              }
              break;

            case "cc5":
              if (!m_Validator.CC5(colValue, CompanyCC5Levels)) {
                valid = false;
              }
              break;

            case "disabilitycode":
              if (!m_Validator.DisabilityCode(colValue)) {
                valid = false;
              }
              break;

            case "eeoclass":
              if (!m_Validator.EEOClass(colValue, CompanyEEOClasses)) {
                valid = false;
              }
              break;

            case "emptype":
              if (!m_Validator.EmployeeType(colValue, CompanyEmployeeTypes)) {
                valid = false;
              }
              break;

            case "payfrequency":
              if (!m_Validator.Frequency(colValue, CompanyFrequencies)) {
                valid = false;
              }
              break;

            case "paygroup":
              if (!m_Validator.PayGroup(colValue, CompanyPayGroups)) {
                valid = false;
              }
              break;

            case "positioncode":
              if (!m_Validator.PositionCode(colValue, CompanyPositionCodes)) {
                valid = false;
              }
              break;

            case "veterancode":
              if (!m_Validator.VeteranCode(colValue, VeteranCodes)) {
                valid = false;
              }
              break;

            case "veteranservicecategory":
              if (!m_Validator.VeteranServiceCategory(colValue, VeteranServiceCategories)) {
                valid = false;
              }
              break;

            case "wcc":
              if (!m_Validator.WCCode(colValue, CompanyWCCodes)) {
                valid = false;
              }
              break;

            case "fitw":
              if (!m_Validator.FITW(colValue)) {
                valid = false;
              }
              break;

            case "taxform":
              if (!m_Validator.TaxForm(colValue)) {
                valid = false;
              }
              break;

            // The hire, rehire and term dates are stored only when they parse. A failing date
            // leaves its string empty, so the matching cross-field check after the loop is
            // skipped, but the row is already invalid.
            case "hiredate":
              if (!m_Validator.IsValidDate(colName, colValue)) {
                valid = false;
              } else {
                hireDate = colValue;
              }
              break;

            case "rehiredate":
              if (!m_Validator.IsValidDate(colName, colValue)) {
                valid = false;
              } else {
                reHireDate = colValue;
              }
              break;

            case "termdate":
              if (!m_Validator.IsValidDate(colName, colValue)) {
                valid = false;
              } else {
                termDate = colValue;
              }
              break;

            // These dates only need to parse. Their values are not kept for cross-field checks.
            case "birthdate":
            case "primarydirdepprenotedate":
            case "disabilitydisclosuredate":
            case "secondarydirdepprenotedate":
            case "veterandischargedate":
              if (!m_Validator.IsValidDate(colName, colValue)) {
                valid = false;
              }
              break;

            // The length groups that follow use limits of 10, 20, 30, 50, 200 and 255, and each
            // value is checked against its group's limit.
            case "primaryemergencycontactzip":
            case "secondaryemergencycontactzip":
              if (!m_Validator.StringLength(colName, colValue, 10)) {
                valid = false;
              }
              break;

            case "primarydirdepaccount":
            case "primaryemergencycontacthomephone":
            case "primaryemergencycontactworkphone":
            case "primaryemergencycontactcellphone":
            case "secondarydirdepaccount":
            case "secondaryemergencycontacthomephone":
            case "secondaryemergencycontactworkphone":
            case "secondaryemergencycontactcellphone":
              if (!m_Validator.StringLength(colName, colValue, 20)) {
                valid = false;
              }
              break;

            case "primaryemergencycontactcounty":
            case "primaryemergencycontactcountry":
            case "primarydirdepnameonacccount":
            case "secondaryemergencycontactcounty":
            case "primaryemergencycontactcity":
            case "secondaryemergencycontactcountry":
            case "primaryemergencycontactrelationship":
            case "secondaryemergencycontactcity":
            case "secondaryemergencycontactrelationship":
            case "secondarydirdepnameonacccount":
              if (!m_Validator.StringLength(colName, colValue, 30)) {
                valid = false;
              }
              break;

            // Transit numbers get a routing-number check instead of a plain length check.
            case "primarydirdeptransit":
            case "secondarydirdeptransit":
              if (!m_Validator.TransitRoutingNumber(colValue)) {
                valid = false;
              }
              break;

            case "primaryemergencycontactaddress1":
            case "primaryemergencycontactaddress2":
            case "secondaryemergencycontactname":
            case "secondaryemergencycontactaddress1":
            case "secondaryemergencycontactaddress2":
            case "primaryemergencycontactname":
              if (!m_Validator.StringLength(colName, colValue, 50)) {
                valid = false;
              }
              break;

            case "veteranservicebranch":
              if (!m_Validator.StringLength(colName, colValue, 200)) {
                valid = false;
              }
              break;

            case "primaryemergencycontactemailaddress":
            case "secondaryemergencycontactemailaddress":
              if (!m_Validator.StringLength(colName, colValue, 255)) {
                valid = false;
              }
              break;

            // Boolean flags are checked with IsBoolean. In the build pass most of them are set
            // through the default reflection path, and the federal and SITW override flags go
            // through ToBool.
            case "probation":
            case "statutory":
            case "uniondues":
            case "deceased":
            case "highcomp":
            case "legalrep":
            case "seasonal":
            case "showmemo":
            case "owner":
            case "ee401kcontinue":
            case "officer":
            case "pension":
            case "deferredcomp":
            case "domesticempl":
            case "flsaotexempt":
            case "ownerrelated":
            case "federaloverridetaxcalc":
            case "i9verified":
            case "misccheck1":
            case "misccheck2":
            case "misccheck3":
            case "misccheck4":
            case "misccheck5":
            case "localtax1overridetaxcalc":
            case "localtax2overridetaxcalc":
            case "family":
            case "smoker":
            case "positioninfolocked":
            case "unioninitfees":
            case "primarydirdepchecking":
            case "secondarydirdepchecking":
            case "sitwoverridetaxcalc":
            case "veteranservicerelateddisability":
            case "veteranactiveduty":
              if (!m_Validator.IsBoolean(colName, colValue)) {
                valid = false;
              }
              break;

            // Numeric columns are checked with IsNumber. Many of these are later converted with
            // ToDecimal in the build pass.
            case "sitwexemptions":
            case "sitwtaxcredits":
            case "federalotherincomeamount":
            case "sitwadditionalpercentage":
            case "localtax1otherincomeamount":
            case "localtax2otherincomeamount":
            case "localtax1exemptions2":
            case "localtax1exemptions3":
            case "localtax2exemptions2":
            case "localtax2exemptions3":
            case "sitwadditionalamount":
            case "federalexemptions2":
            case "secondarydirdepamount":
            case "sitwotherincomeamount":
            case "primarydirdepflatamount":
            case "primarydirdeppercentage":
            case "federaladditionalamount":
            case "primarydirdepamount":
            case "localtax1exemptions":
            case "localtax2exemptions":
            case "localtax1taxcredits":
            case "localtax2taxcredits":
            case "federalexemptions":
            case "secondarydirdepflatamount":
            case "secondarydirdeppercentage":
            case "localtax1additionalamount":
            case "localtax2additionalamount":
            case "sitwotherdeductionsamount":
            case "localtax1otherdeductionsamount":
            case "localtax2otherdeductionsamount":
            case "localtax1additionalpercentage":
            case "localtax2additionalpercentage":
            case "federalotherdeductionsamount":
            case "federaladditionalpercentage":
            case "sitwexemptions2":
            case "sitwexemptions3":
              if (!m_Validator.IsNumber(colName, colValue)) {
                valid = false;
              }
              break;

            // Amount codes for direct deposits are checked separately. The build pass can also set
            // AmountCode from flat-amount or percentage columns.
            case "primarydirdepamountcode":
            case "secondarydirdepamountcode":
              if (!m_Validator.AmountCode(colValue)) {
                valid = false;
              }
              break;
          }
        } // for each column

        // Cross-field rule: a rehire date earlier than the hire date adds an error and invalidates
        // the row. The check runs only when a valid rehire date was captured.
        if (!string.IsNullOrEmpty(reHireDate) && reHireDate.ToDate() < hireDate.ToDate()) {
          AddError("Re-Hire Date cannot be before Hire Date");
          valid = false;
        }
        // Same rule for the termination date. It runs only when a valid term date was captured.
        if (!string.IsNullOrEmpty(termDate) && termDate.ToDate() < hireDate.ToDate()) {
          AddError("Term Date cannot be before Hire Date");
          valid = false;
        }

        // A new hire must supply every field listed in the company's New Hire Wizard preferences.
        // For each preference field, every column is scanned.
        if (isNew) {
          foreach (CNewHireWizardPrefField prefField in CompanyNewHireWizPrefFields) {
            bool foundCol = false;
            Int32 j = 0;
            foreach (string colValue in RowData) {
              string colName = FileImportSched.Columns[j];
              j++;
              if (colName.EqualsIgnoreCase(prefField.FieldName)) {
                // An empty cell adds an error even if another column with the same name holds a
                // value, because each matching column is checked on its own.
                if (string.IsNullOrEmpty(colValue)) {
                  AddError(string.Format("Column '{0}' is required due to the New Hire Wizard Preferences company configuration.", prefField.FieldName));
                  valid = false;
                } else {
                  foundCol = true;
                }
              }
            }
            // No non-empty matching column was found, so the required-column error is added again.
            // For an empty column this means the message appears twice.
            if (!foundCol) {
              AddError(string.Format("Column '{0}' is required due to the New Hire Wizard Preferences company configuration.", prefField.FieldName));
              valid = false;
            }
          }
        }
      } else {
        valid = false;
      }

      // On failure, passIDs gets the employee Id and company for the caller's message. It is
      // written only when an employee was looked up, and the method returns false without building
      // an entity.
      if (!valid) {
        if (existingEI != null) {
          passIDs = string.Format("for employee {0} in company {1} at", existingEI.Id, existingEI.Co);
        }
        return valid;
      }

      // build new ei from row data
      EInfo ei = EInfo.CreateEntity(true);
      // The built entity takes its company from Company.Co, not from coRec, the company found on
      // this row.
      ei.Co = Company.Co;
      if (updateSSN) {
        ei.Ssn = ssn;
      }
      // Only an existing employee gets its Id here. A new hire's Id can still come from an Id
      // column through the default reflection path below.
      if (!isNew) {
        ei.Id = existingEI.Id;
      }
      // The child entities start as null so that each one is created only when one of its columns
      // appears in the row. A group with no columns stays null.
      ei.PrimaryDirectDeposit = null;
      ei.SecondaryDirectDeposit = null;
      ei.DisabilityStatus = null;
      ei.PrimaryEmergencyContact = null;
      ei.SecondaryEmergencyContact = null;
      ei.VeteranStatus = null;

      // success covers only the property setting in this pass. A failure stops the entity from
      // being queued, but the method still returns valid, which is true at this point.
      bool success = true;
      Int32 k = 0;
      // The positional pairing and skip rules are the same as in the check loop, so both passes
      // see the same set of columns.
      foreach (string colValue in RowData) {
        string colName = FileImportSched.Columns[k];
        var colMapping = FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase(colName)).FirstOrDefault();
        bool isDoNotImport = false;
        if (colMapping != null && colMapping.IsExistingEntity && colMapping.ColumnType.DoNotImport.ToBool()) {
          isDoNotImport = true;
        }
        k++;
        if (colName.EqualsIgnoreCase("*SKIP*") || isDoNotImport) {
          continue;
        }
        switch (colName.ToLower()) {

          case "primarydirdepaccount":
          case "primarydirdeptransit":
          case "primarydirdepchecking":
          case "primarydirdepamount":
          case "primarydirdepamountcode":
          case "primarydirdepflatamount":
          case "primarydirdeppercentage":
          case "primarydirdepprenotedate":
          case "primarydirdepnameonacccount":
            // The prefix is stripped to get the child property name: "primarydirdepaccount"
            // becomes "account" and "primarydirdepprenotedate" becomes "prenotedate".
            string fieldNamePDD = colName.ToLower().Replace("primarydirdep", "");
            // The deposit is created once per row on its first column and gets the primary
            // sequence value at that point.
            if (ei.PrimaryDirectDeposit == null) {
              ei.PrimaryDirectDeposit = EDirDep.CreateEntity(true);
              ei.PrimaryDirectDeposit.Sequence = EDirDep.Primary_Sequence_Value;
            }
            // The company and Id are copied from the parent only while the child's Co is empty, so
            // they hold whatever the parent had when the first deposit column was read.
            if (string.IsNullOrEmpty(ei.PrimaryDirectDeposit.Co)) {
              ei.PrimaryDirectDeposit.Co = ei.Co;
              ei.PrimaryDirectDeposit.Id = ei.Id;
            }
            // A flat amount and a percentage both land on the amount property, and they set
            // AmountCode to "Flat" or "%". For example, primarydirdeppercentage = "50" gives
            // AmountCode "%" and an amount of 50. When several of these columns appear, the last
            // one in row order decides AmountCode.
            if (fieldNamePDD.EqualsIgnoreCase("flatamount")) {
              ei.PrimaryDirectDeposit.AmountCode = "Flat";
              fieldNamePDD = "amount";
            }
            if (fieldNamePDD.EqualsIgnoreCase("percentage")) {
              ei.PrimaryDirectDeposit.AmountCode = "%";
              fieldNamePDD = "amount";
            }
            ei.PrimaryDirectDeposit.SetProperty(fieldNamePDD, colValue);
            break;

          case "secondarydirdepamount":
          case "secondarydirdepchecking":
          case "secondarydirdepaccount":
          case "secondarydirdeptransit":
          case "secondarydirdepamountcode":
          case "secondarydirdepflatamount":
          case "secondarydirdeppercentage":
          case "secondarydirdepprenotedate":
          case "secondarydirdepnameonacccount":
            // This mirrors the primary deposit, with the "secondarydirdep" prefix stripped and the
            // secondary sequence value set.
            string fieldNameSDD = colName.ToLower().Replace("secondarydirdep", "");
            if (ei.SecondaryDirectDeposit == null) {
              ei.SecondaryDirectDeposit = EDirDep.CreateEntity(true);
              ei.SecondaryDirectDeposit.Sequence = EDirDep.Secondary_Sequence_Value;
            }
            if (string.IsNullOrEmpty(ei.SecondaryDirectDeposit.Co)) {
              ei.SecondaryDirectDeposit.Co = ei.Co;
              ei.SecondaryDirectDeposit.Id = ei.Id;
            }
            if (fieldNameSDD.EqualsIgnoreCase("flatamount")) {
              ei.SecondaryDirectDeposit.AmountCode = "Flat";
              fieldNameSDD = "amount";
            }
            if (fieldNameSDD.EqualsIgnoreCase("percentage")) {
              ei.SecondaryDirectDeposit.AmountCode = "%";
              fieldNameSDD = "amount";
            }
            ei.SecondaryDirectDeposit.SetProperty(fieldNameSDD, colValue);
            break;

          case "disabilitydisclosuredate":
          case "disabilitycode":
          case "disabilitynotes":
            // Stripping "disability" turns "disabilitydisclosuredate" into "disclosuredate".
            // "disabilitycode" would become "code", so it is restored to "disabilitycode" to match
            // the property name.
            string fieldNameDis = colName.ToLower().Replace("disability", "");
            if (fieldNameDis.EqualsIgnoreCase("code")) {
              fieldNameDis = "disabilitycode";
            }
            // On first use, the existing record is loaded by primary key when both company and Id
            // are known; otherwise a new one is created. Co, ID and Guidfield are then copied from
            // the parent.
            if (ei.DisabilityStatus == null) {
              if (!string.IsNullOrWhiteSpace(ei.Co) && !string.IsNullOrWhiteSpace(ei.Id)) {
                ei.DisabilityStatus = EDisability.GetByPrimaryKey(ei.Co, ei.Id);
              } else {
                ei.DisabilityStatus = EDisability.CreateEntity(true);
              }
              ei.DisabilityStatus.Co = ei.Co;
              ei.DisabilityStatus.ID = ei.Id;
              ei.DisabilityStatus.Guidfield = ei.Guidfield;
            }

            ei.DisabilityStatus.SetProperty(fieldNameDis, colValue);
            break;

          case "primaryemergencycontactname":
          case "primaryemergencycontactcity":
          case "primaryemergencycontactzip":
          case "primaryemergencycontactcounty":
          case "primaryemergencycontactrelationship":
          case "primaryemergencycontactemailaddress":
          case "primaryemergencycontacthomephone":
          case "primaryemergencycontactworkphone":
          case "primaryemergencycontactcellphone":
          case "primaryemergencycontactaddress1":
          case "primaryemergencycontactaddress2":
          case "primaryemergencycontactstate":
          case "primaryemergencycontactcountry":
            // The prefix is stripped in the same way, for example
            // "primaryemergencycontactcellphone" becomes "cellphone".
            string fieldNamePEC = colName.ToLower().Replace("primaryemergencycontact", "");
            if (ei.PrimaryEmergencyContact == null) {
              ei.PrimaryEmergencyContact = EEmerg.CreateEntity(true);
            }
            if (string.IsNullOrEmpty(ei.PrimaryEmergencyContact.Co)) {
              ei.PrimaryEmergencyContact.Co = ei.Co;
              ei.PrimaryEmergencyContact.Id = ei.Id;
            }
            // IsPrimaryContact is a string and receives the bool's ToString text. It is set on
            // every primary-contact column and set to false on every secondary-contact column.
            ei.PrimaryEmergencyContact.IsPrimaryContact = true.ToString();
            ei.PrimaryEmergencyContact.SetProperty(fieldNamePEC, colValue);
            break;

          case "secondaryemergencycontactname":
          case "secondaryemergencycontactcity":
          case "secondaryemergencycontactcountry":
          case "secondaryemergencycontactcounty":
          case "secondaryemergencycontactzip":
          case "secondaryemergencycontactstate":
          case "secondaryemergencycontactrelationship":
          case "secondaryemergencycontactemailaddress":
          case "secondaryemergencycontacthomephone":
          case "secondaryemergencycontactworkphone":
          case "secondaryemergencycontactcellphone":
          case "secondaryemergencycontactaddress1":
          case "secondaryemergencycontactaddress2":
            string fieldNameSEC = colName.ToLower().Replace("secondaryemergencycontact", "");
            if (ei.SecondaryEmergencyContact == null) {
              ei.SecondaryEmergencyContact = EEmerg.CreateEntity(true);
            }
            if (string.IsNullOrEmpty(ei.SecondaryEmergencyContact.Co)) {
              ei.SecondaryEmergencyContact.Co = ei.Co;
              ei.SecondaryEmergencyContact.Id = ei.Id;
            }
            ei.SecondaryEmergencyContact.IsPrimaryContact = false.ToString();
            ei.SecondaryEmergencyContact.SetProperty(fieldNameSEC, colValue);
            break;

          case "veterandischargedate":
          case "veteranservicebranch":
          case "veteranservicecategory":
          case "veteranservicerelateddisability":
          case "veterancode":
          case "veteranactiveduty":
            // "veterancode" would be stripped to "code", so it is mapped back to "veterancode".
            // The other veteran columns lose only the "veteran" prefix, for example
            // "veteranactiveduty" becomes "activeduty".
            string fieldNameVeterans = colName.ToLower().Replace("veteran", "");
            if (fieldNameVeterans.EqualsIgnoreCase("code")) {
              fieldNameVeterans = "veterancode";
            }
            // The veteran status is loaded or created the same way as the disability status, by
            // primary key when both company and Id are known, and keyed to the parent.
            if (ei.VeteranStatus == null) {
              if (!string.IsNullOrWhiteSpace(ei.Co) && !string.IsNullOrWhiteSpace(ei.Id)) {
                ei.VeteranStatus = EVeteranStatus.GetByPrimaryKey(ei.Co, ei.Id);
              } else {
                ei.VeteranStatus = EVeteranStatus.CreateEntity(true);
              }
              ei.VeteranStatus.Co = ei.Co;
              ei.VeteranStatus.Id = ei.Id;
              ei.VeteranStatus.Guidfield = ei.Guidfield;
              ei.VeteranStatus.SetProperty(fieldNameVeterans, colValue);
            }

            ei.VeteranStatus.SetProperty(fieldNameVeterans, colValue);
            break;

          case "localtax1exemptions2":
          case "localtax1exemptions3":
          case "localtax1filingstatus":
          case "localtax1exemptions":
          case "localtax1taxcredits":
          case "localtax1overridetaxcalc":
          case "localtax1additionalamount":
          case "localtax1otherincomeamount":
          case "localtax1additionalpercentage":
          case "localtax1otherdeductionsamount":
          case "localtax1taxcode":
            // "localtax1taxcode" is stripped to "taxcode" and then renamed to "tcode", the
            // property name used here on the local tax entity.
            string fieldNameLT1 = colName.ToLower().Replace("localtax1", "");
            if (fieldNameLT1.EqualsIgnoreCase("taxcode")) {
              fieldNameLT1 = "tcode";
            }
            // Unlike the children above, LocalTax1 is not cleared before the loop, so it is
            // created here only if it is still null.
            if (ei.LocalTax1 == null) {
              ei.LocalTax1 = ETax.CreateEntity(true);
            }
            if (string.IsNullOrEmpty(ei.LocalTax1.Co)) {
              ei.LocalTax1.Co = ei.Co;
              ei.LocalTax1.Id = ei.Id;
            }
            ei.LocalTax1.SetProperty(fieldNameLT1, colValue);
            break;

          case "localtax2exemptions2":
          case "localtax2exemptions3":
          case "localtax2filingstatus":
          case "localtax2exemptions":
          case "localtax2taxcredits":
          case "localtax2overridetaxcalc":
          case "localtax2additionalamount":
          case "localtax2otherincomeamount":
          case "localtax2additionalpercentage":
          case "localtax2otherdeductionsamount":
          case "localtax2taxcode":
            // Local tax 2 follows the same mapping as local tax 1, with "taxcode" renamed to
            // "tcode".
            string fieldNameLT2 = colName.ToLower().Replace("localtax2", "");
            if (fieldNameLT2.EqualsIgnoreCase("taxcode")) {
              fieldNameLT2 = "tcode";
            }
            if (ei.LocalTax2 == null) {
              ei.LocalTax2 = ETax.CreateEntity(true);
            }
            if (string.IsNullOrEmpty(ei.LocalTax2.Co)) {
              ei.LocalTax2.Co = ei.Co;
              ei.LocalTax2.Id = ei.Id;
            }
            ei.LocalTax2.SetProperty(fieldNameLT2, colValue);
            break;

          case "employerpsdcode":
            // employer psd code
            ei.EmployerPSDCode = colValue;
            break;

          case "employeepsdcode":
            // employee psd code
            ei.EmployeePSDCode = colValue;
            break;

          // Federal and SITW fields are assigned straight to typed properties instead of going
          // through the reflection path.
          case "federaltaxcode":
            ei.FederalTaxCode = colValue;
            break;

          case "federalfilingstatus":
            ei.FederalFilingStatus = colValue;
            break;

          // ToDecimal converts values that IsNumber already accepted. The filing-status columns
          // are assigned as raw strings because the check pass does not validate them.
          case "federalexemptions":
            ei.FederalExemptions = colValue.ToDecimal();
            break;

          case "federalexemptions2":
            ei.FederalExemptions2 = colValue.ToDecimal();
            break;

          case "federalotherincomeamount":
            ei.FederalOtherIncomeAmount = colValue.ToDecimal();
            break;

          case "federalotherdeductionsamount":
            ei.FederalOtherDeductionsAmount = colValue.ToDecimal();
            break;

          // The override flags are converted with ToBool after IsBoolean accepted them.
          case "federaloverridetaxcalc":
            ei.FederalOverrideTaxCalc = colValue.ToBool();
            break;

          case "federaladditionalamount":
            ei.FederalAdditionalAmount = colValue.ToDecimal();
            break;

          case "federaladditionalpercentage":
            ei.FederalAdditionalPercentage = colValue.ToDecimal();
            break;

          case "sitwtaxcode":
            ei.SITWTaxCode = colValue;
            break;

          case "sitwfilingstatus":
            ei.SITWFilingStatus = colValue;
            break;

          case "sitwexemptions":
            ei.SITWExemptions = colValue.ToDecimal();
            break;

          case "sitwexemptions2":
            ei.SITWExemptions2 = colValue.ToDecimal();
            break;

          case "sitwexemptions3":
            ei.SITWExemptions3 = colValue.ToDecimal();
            break;

          case "sitwtaxcredits":
            ei.SITWTaxCredits = colValue.ToDecimal();
            break;

          case "sitwoverridetaxcalc":
            ei.SITWOverrideTaxCalc = colValue.ToBool();
            break;

          case "sitwadditionalamount":
            ei.SITWAdditionalAmount = colValue.ToDecimal();
            break;

          case "sitwotherincomeamount":
            ei.SITWOtherIncomeAmount = colValue.ToDecimal();
            break;

          case "sitwotherdeductionsamount":
            ei.SITWOtherDeductionsAmount = colValue.ToDecimal();
            break;

          case "sitwadditionalpercentage":
            ei.SITWAdditionalPercentage = colValue.ToDecimal();
            break;

          case "unemploymentstate":
            ei.UnemploymentState = colValue;
            break;

          // Any other column is set on the entity by name through reflection. A "Property set
          // method not found." failure is ignored, so a column that names a read-only property has
          // no effect.
          default:
            try {
              EntityBaseClass.SetProperty(ei, colName, colValue, false);
            } catch (Exception ex) {
              var msg = ex.Message;
              if (!msg.EqualsIgnoreCase("Property set method not found.")) {
                // Any other failure is logged with the column and value, and the loop continues,
                // so every failing column in the row is reported.
                AddError($"Error setting {FileImportSched.LoggingDescription} field '{colName}' value to '{colValue}': {ex.Message}.");
                success = false;
              }
            }
            break;
        } // switch to set property in new object
      } // for each column

      // The entity is queued only when every property was set without a logged error.
      if (success) {
        EmployeesToImport.Add(ei);
      }

      // This returns the validation result. A row can return true and still not be queued because
      // success was false.
      return valid;
    }

  } // class GenericImport
} // namespace
