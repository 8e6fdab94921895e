/*
 * Applies imported payroll deduction and direct-deposit rows to stored records, keeping each
 * history as dated rows instead of overwriting them. Direct-deposit file rows first pass through
 * EDirDepValidateDataRow, which checks each column with m_Validator and queues EDirDep entities in
 * DirectDepositsToImport. EDirDepImport and EDedImport then walk their queued lists. For each
 * entity they default missing dates and look for a matching stored row. They then skip the entity,
 * change the stored row in place, close the stored row the day before the new start and insert the
 * new one, or just insert it. Outcomes go through AddInfoMsg and AddError,
 * FileImportSched.currentCompany is set per entity for logging, and both imports return false on
 * failure while still processing later entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;

namespace SelleNex.JobProcessors.JobHelpers.DataImport
{
	public partial class GenericImport : DataImportFileBase
	{
		#region EDed
		/// <summary>
		/// Reconciles each entry in DeductionsToImport with the stored row found by employee,
		/// deduction code and start date. Returns false if closing a changed row or inserting
		/// fails, but keeps going through the remaining entries. Saves made only to end-date a
		/// stored row report their own errors through EDedEndDateExisting and do not change the
		/// result.
		/// </summary>
		private Boolean EDedImport()
		{
			var retVal = true;
			// The open-ended end date; comparing against it tells an explicit end date in the file
			// from the default filled in below.
			var highDate = new DateTime(2100, 12, 31);

			foreach (EDed newEntity in DeductionsToImport)
			{
				EInfo currentEmployee = EInfo.GetEmployee(newEntity.Co, newEntity.Id);
				//save the current Company for logging
				FileImportSched.currentCompany = newEntity.Co;
				CInfo currentCompany = CInfo.GetByPrimaryKey(newEntity.Co);

				// A missing or pre-1900 start date becomes today and a missing end date becomes
				// 2100-12-31, so the lookup and date comparisons below always have values to work
				// on.
				if (string.IsNullOrEmpty(newEntity.StartDate) || newEntity.StartDate.ToDate() <= new DateTime(1900, 1, 1))
				{
					newEntity.StartDate = DateTime.Now.ToShortDateString();
				}
				if (string.IsNullOrEmpty(newEntity.EndDate))
				{
					newEntity.EndDate = (new DateTime(2100, 12, 31)).ToShortDateString();
				}

				// use ded,start row to determine if it's an update or an insert
				var existingEntity = EDed.GetList(Company.Co, newEntity.Id, newEntity.Dcode, newEntity.StartDate.ToShortDate()).FirstOrDefault();
				// doNothign marks a row with no amounts at all: every numeric field at or below
				// zero and CalcCode empty. Such a row can still end-date a stored deduction in
				// step (b) but never causes an insert.
				bool doNothign = false;
				if (newEntity.Units.ToDouble() <= 0 &&
					newEntity.Rate.ToDouble() <= 0 &&
					newEntity.Goal.ToDouble() <= 0 &&
					newEntity.PaidTowardsGoal.ToDouble() <= 0 &&
					newEntity.AnnualMaximum.ToDouble() <= 0 &&
					newEntity.Minimum.ToDouble() <= 0 &&
					newEntity.Amount.ToDouble() <= 0 &&
					newEntity.Arrear.ToDouble() <= 0 &&
					newEntity.Maximum.ToDouble() <= 0 &&
					newEntity.CalcCode == "")
				{
					doNothign = true;
				}
				bool addNewDeduction = false;
				// Only a row that exists in the database counts as a match; anything else goes
				// straight to insertion.
				if (existingEntity != null && existingEntity.IsExistingEntity)
				{
					AddDebugMsg(string.Format("newEntity.Rate == {0},      newEntity.Amount == {1}", newEntity.Rate, newEntity.Amount));
					AddDebugMsg(string.Format("existingEntity.Rate = {0},  existingEntity.Amount = {1}", existingEntity.Rate, existingEntity.Amount));
					AddDebugMsg(string.Format("newEntity.StartDate == {0}, newEntity.EndDate == {1}", newEntity.StartDate.ToShortDate(), newEntity.EndDate.ToShortDate()));
					AddDebugMsg(string.Format("existingEntity.StartDate = {0}, existingEntity.EndDate = {1}", existingEntity.StartDate.ToShortDate(), existingEntity.EndDate.ToShortDate()));
					AddDebugMsg(string.Format("EDedIsUpdated = {0} ", EDedIsUpdated(existingEntity, newEntity).ToString()));

					// A Rate or Amount of exactly "0" stops a still-active stored deduction. It is
					// ended today when the file carries only the default high end date, or on the
					// file's own end date otherwise, and nothing is inserted. If the stored end
					// date is already past, processing falls through to the checks below.
					if (newEntity.Rate == "0" || newEntity.Amount == "0")
					{
						if (existingEntity.EndDate.ToShortDate() > DateTime.Now)
						{
							if (string.IsNullOrEmpty(newEntity.EndDate) || newEntity.EndDate.ToShortDate() == highDate)
							{
								AddDebugMsg("Ded_End_2a");
								EDedEndDateExisting(existingEntity, DateTime.Now.ToShortDateString());
							}
							if (!string.IsNullOrEmpty(newEntity.EndDate) && newEntity.EndDate.ToShortDate() != highDate)
							{
								AddDebugMsg("Ded_End_2b");
								EDedEndDateExisting(existingEntity, newEntity.EndDate);
							}
							continue;
						}
					}

					//(b) update end date && DoNothing
					if ((!string.IsNullOrEmpty(newEntity.EndDate) && newEntity.EndDate.ToShortDate() != highDate && newEntity.EndDate.ToDate() != existingEntity.EndDate.ToDate()) && doNothign)
					{
						// Example: stored end 2100-12-31, file end 6/30 with every amount zero, so
						// only the stored end date changes to 6/30 and no new row is added.
						AddDebugMsg("Ded_End_1");
						EDedEndDateExisting(existingEntity, newEntity.EndDate);
						continue;
					}

					// (c) update deduction
					if (EDedIsUpdated(existingEntity, newEntity) && !doNothign)
					{
						// LastDate, Goal and PaidTowardsGoal come back from the stored row and are
						// copied onto the new entity when non-empty, so goal progress carries
						// across the split. The copy happens even if closing failed, though
						// insertion then does not.
						string LastDate = string.Empty;
						string Goal = string.Empty;
						string PaidTowardsGoal = string.Empty;
						if (EDedEndDateExisting(existingEntity, newEntity, ref LastDate, ref Goal, ref PaidTowardsGoal))
						{
							addNewDeduction = true;
						}
						else
						{
							retVal = false;    //indicate at least 1 row in the Data File had an Error occur
						}
						if (!string.IsNullOrEmpty(LastDate))
						{
							newEntity.LastDate = LastDate;
						}
						if (!string.IsNullOrEmpty(Goal))
						{
							newEntity.Goal = Goal;
						}
						if (!string.IsNullOrEmpty(PaidTowardsGoal))
						{
							newEntity.PaidTowardsGoal = PaidTowardsGoal;
						}
					}
					else
						AddInfoMsg(string.Format("Skipping : No deduction added for employee {0} in company {1}, record is unchanged.", currentEmployee.Id, currentEmployee.Co));
				}
				else   // add new deduction
				{
					addNewDeduction = true;
				}

				// Insertion needs the flag from above and at least one amount or a calc code, so a
				// no-amount row with no stored match is dropped without any message.
				if (addNewDeduction && !doNothign && !EDedAddNew(newEntity))
				{
					retVal = false;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Compares only the fields the import set on newEntity, as listed by GetChangedFields, and
		/// returns true if DataIsUpdated finds any one of them different on the stored row. Key
		/// fields and the date and goal-tracking fields are left out, so a file changing only
		/// dates, Goal, PaidTowardsGoal or Arrear counts as unchanged. With no changed fields the
		/// result is false.
		/// </summary>
		private Boolean EDedIsUpdated(EDed existingEntity, EDed newEntity)
		{
			var retVal = false;

			//only check fields that were actually imported
			Hashtable updatedFields = newEntity.GetChangedFields();

			foreach (DictionaryEntry field in updatedFields)
			{
				var fieldName = field.Key.ToString();

				if (!fieldName.EqualsIgnoreCase(EDed.DBFieldName.Co.ToString()) &&
						!fieldName.EqualsIgnoreCase(EDed.DBFieldName.Id.ToString()) &&
						!fieldName.EqualsIgnoreCase(EDed.DBFieldName.Dcode.ToString()) &&
						!fieldName.EqualsIgnoreCase(EDed.DBFieldName.Goal.ToString()) &&
						!fieldName.EqualsIgnoreCase(EDed.DBFieldName.StartDate.ToString()) &&
						!fieldName.EqualsIgnoreCase(EDed.DBFieldName.EndDate.ToString()) &&
						!fieldName.EqualsIgnoreCase(EDed.DBFieldName.LastDate.ToString()) &&
						!fieldName.EqualsIgnoreCase(EDed.DBFieldName.PaidTowardsGoal.ToString()) &&
						!fieldName.EqualsIgnoreCase(EDed.DBFieldName.Arrear.ToString()))
				{
					var currentFieldValue = EntityBaseClass.GetProperty(existingEntity, fieldName);
					var newFieldValue = EntityBaseClass.GetProperty(newEntity, fieldName); ;

					var actuallyUpdated = true;

					actuallyUpdated = DataIsUpdated(fieldName, currentFieldValue, newFieldValue);

					if (actuallyUpdated)
						retVal = true;
				}
			}

			return retVal;
		}

		//called when a current Ded is expiring
		private Boolean EDedEndDateExisting(EDed existingEntity, string endDate)
		{
			// Sets the given end date on the stored deduction and saves it, logging an UPDATE with
			// the rate and new end date, or the entity's errors on failure. Unlike the overload
			// below, it never adjusts the start date.
			var retVal = true;

			existingEntity.EndDate = endDate;
			if (existingEntity.Save())
			{
				AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.UPDATE, existingEntity.Co, existingEntity.Id, FileImportSched.LoggingDescription,
					existingEntity.Dcode, "Rate/Amount", existingEntity.Rate, existingEntity.EndDate.ToShortDateString()));
			}
			else
			{
				AddError(SFileImportLogItem.ItemAction.UPDATE, existingEntity.Id, existingEntity.Co, existingEntity.Dcode, existingEntity.Errors, "");
				retVal = false;
			}

			return retVal;
		}

		//called when a current Ded is expiring
		private Boolean EDedEndDateExisting(EDed existingEntity, EDed newEntity, ref string LastDate, ref string Goal, ref string PaidTowardsGoal)
		{
			// Closes the stored deduction on the day before the new start date. Its LastDate, Goal
			// and PaidTowardsGoal are handed back through the ref parameters; they are read before
			// the save, so they are filled whether or not the save succeeds.
			var retVal = true;
			existingEntity.EndDate = (newEntity.StartDate.ToDate()).AddDays(-1).ToShortDateString();

			// If the new start is not after the stored start, the computed end would precede the
			// stored start, so the start is pulled back to match. Example: stored start 3/1, new
			// start 3/1 gives end 2/28, and the stored row becomes 2/28 to 2/28.
			if (existingEntity.EndDate.ToDate() < existingEntity.StartDate.ToDate())
			{
				existingEntity.StartDate = existingEntity.EndDate;
			}

			LastDate = existingEntity.LastDate;
			Goal = existingEntity.Goal;
			PaidTowardsGoal = existingEntity.PaidTowardsGoal;

			if (existingEntity.Save())
			{
				AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.UPDATE, existingEntity.Co, existingEntity.Id, FileImportSched.LoggingDescription,
					existingEntity.Dcode, "Rate/Amount", existingEntity.Rate, existingEntity.EndDate.ToShortDateString()));
			}
			else
			{
				AddError(SFileImportLogItem.ItemAction.UPDATE, existingEntity.Id, existingEntity.Co, existingEntity.Dcode, existingEntity.Errors, "");
				retVal = false;
			}

			return retVal;
		}

		/// <summary>
		/// Saves the new deduction and logs an INSERT labelled with its start date; on false, the
		/// entity's errors have already been logged.
		/// </summary>
		private Boolean EDedAddNew(EDed newEntity)
		{
			var retVal = true;

			if (newEntity.Save())
			{
				AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.INSERT, newEntity.Co, newEntity.Id, FileImportSched.LoggingDescription,
					newEntity.Dcode, "Rate/Amount", newEntity.Rate, newEntity.StartDate.ToShortDateString()));
			}
			else
			{
				AddError(SFileImportLogItem.ItemAction.INSERT, newEntity.Id, newEntity.Co, newEntity.Dcode, newEntity.Errors, "");
				retVal = false;
			}

			return retVal;
		}
		#endregion //EDed

		#region EDirDep
		/// <summary>
		/// Checks one raw direct-deposit row and queues what it finds in DirectDepositsToImport.
		/// Values are paired with FileImportSched.Columns by position. Each pivot-mapped column
		/// merges into a queued entity keyed by company, employee, account and transit; without
		/// pivots, one entity is built from the whole row in a second pass.
		/// </summary>
		private Boolean EDirDepValidateDataRow(List<string> RowData, ref string passIDs)
		{
			Boolean retVal = true;
			var account = string.Empty;
			var transit = string.Empty;
			string startDate = string.Empty;
			string endDate = string.Empty;
			Boolean isPivoted = false;

			EInfo currentEmployee = null;

			// A failed lookup check rejects the row outright; a missing company or employee
			// returns before passIDs is set.
			if (RowDataLookupsAreGood(RowData))
			{
				var currentCompany = GetCompany(RowData);
				if (currentCompany == null)
				{
					FileImportSched.AddError("Company not found in Row.");
					return false;
				}
				FileImportSched.currentCompany = currentCompany.Co;

				currentEmployee = GetEmployee(RowData, false, false);
				if (currentEmployee == null)
				{
					return false;
				}

				m_Validator.currentCompany = FileImportSched.currentCompany;

				//double check our data
				var count = 0;
				foreach (string currentValue in RowData)
				{
					// RowData and FileImportSched.Columns are paired by index, so the row must not
					// hold more values than there are columns.
					var columnName = FileImportSched.Columns[count];

					var matchingColumnMapping = FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase(columnName)).FirstOrDefault();
					var doNotImportColumn = false;
					// A column is excluded only by the "*SKIP*" name or by a stored mapping whose
					// column type is flagged DoNotImport.
					if (matchingColumnMapping != null && matchingColumnMapping.IsExistingEntity && matchingColumnMapping.ColumnType.DoNotImport.ToBool())
					{
						doNotImportColumn = true;
					}

					count++;
					if (columnName.EqualsIgnoreCase("*SKIP*") || doNotImportColumn)
					{
					}
					else
					{
						// First pass validates by the file's own column name: account up to 20
						// characters, name on account up to 30, transit through the routing-number
						// check, plus dates, booleans, numbers and the amount code. Account and
						// transit are remembered even when invalid, while dates are kept only when
						// valid; unlisted names pass unchecked.
						switch (columnName.ToLower())
						{
							case "account":
								if (!m_Validator.StringLength(columnName, currentValue, 20))
								{
									retVal = false;
								}
								account = currentValue;
								break;
							case "transit":
								if (!m_Validator.TransitRoutingNumber(currentValue))
								{
									retVal = false;
								}
								transit = currentValue;
								break;
							case "startdate":
								if (!m_Validator.IsValidDate(columnName, currentValue))
								{
									retVal = false;
								}
								else
								{
									startDate = currentValue;
								}
								break;
							case "enddate":
								if (!m_Validator.IsValidDate(columnName, currentValue))
								{
									retVal = false;
								}
								else
								{
									endDate = currentValue;
								}
								break;
							case "checking":
							case "excludespecial":
								if (!m_Validator.IsBoolean(columnName, currentValue))
								{
									retVal = false;
								}
								break;
							case "prenotedate":
								if (!m_Validator.IsValidDate(columnName, currentValue))
								{
									retVal = false;
								}
								break;
							case "sequence":
							case "amount":
							case "percentage":
								if (!m_Validator.IsNumber(columnName, currentValue))
								{
									retVal = false;
								}
								break;
							case "nameonaccount":
								if (!m_Validator.StringLength(columnName, currentValue, 30))
								{
									retVal = false;
								}
								break;
							case "amountcode":
								if (!m_Validator.AmountCode(currentValue))
								{
									retVal = false;
								}
								break;
						}

						//Validate Start and End dates
						if (!String.IsNullOrEmpty(startDate) && !String.IsNullOrEmpty(endDate) && endDate.ToDate() < startDate.ToDate())
						{
							// This check runs after every column, so once both dates are known and
							// reversed, the same error is added again for each later non-skipped
							// column.
							AddError(string.Join(";\n", new string[] { "End Date cannot be before Start Date" }));
							retVal = false;
						}

						// A pivot column carries one direct-deposit field named by the mapping's
						// EntityField and needs a non-empty EntityCode. Its value is validated
						// again under that field's rules, and the first failure returns at once,
						// before passIDs can be set.
						if (matchingColumnMapping != null && matchingColumnMapping.IsExistingEntity && matchingColumnMapping.ColumnType.IsPivot.ToBool() && !string.IsNullOrEmpty(matchingColumnMapping.EntityCode))
						{
							isPivoted = true;

							//double check our data
							switch (matchingColumnMapping.EntityField.ToLower())
							{
								case "account":
									if (!m_Validator.StringLength(columnName, currentValue, 20))
									{
										retVal = false;
									}
									account = currentValue;
									break;
								case "transit":
									if (!m_Validator.TransitRoutingNumber(currentValue))
									{
										retVal = false;
									}
									transit = currentValue;
									break;
								case "startdate":
									if (!m_Validator.IsValidDate(columnName, currentValue))
									{
										retVal = false;
									}
									else
									{
										startDate = currentValue;
									}
									break;
								case "enddate":
									if (!m_Validator.IsValidDate(columnName, currentValue))
									{
										retVal = false;
									}
									else
									{
										endDate = currentValue;
									}
									break;
								case "checking":
								case "excludespecial":
									if (!m_Validator.IsBoolean(columnName, currentValue))
									{
										retVal = false;
									}
									break;
								case "prenotedate":
									if (!m_Validator.IsValidDate(columnName, currentValue))
									{
										retVal = false;
									}
									break;
								case "sequence":
								case "amount":
								case "percentage":
									if (!m_Validator.IsNumber(columnName, currentValue))
									{
										retVal = false;
									}
									break;
								case "nameonaccount":
									if (!m_Validator.StringLength(columnName, currentValue, 30))
									{
										retVal = false;
									}
									break;
								case "amountcode":
									if (!m_Validator.AmountCode(currentValue))
									{
										retVal = false;
									}
									break;
							}

							if (!retVal)
							{
								return retVal;
							}

							// Pivot values group into one queued entity per company, employee,
							// account and transit. account and transit hold only what columns to
							// their left supplied, so in a pivoted file those columns must come
							// first or the grouping uses empty values.
							EDirDep existingEntity = DirectDepositsToImport.Where(t => t.Co.EqualsIgnoreCase(currentEmployee.Co)
								&& t.Id.EqualsIgnoreCase(currentEmployee.Id) && t.Account.EqualsIgnoreCase(account) && t.Transit.EqualsIgnoreCase(transit)).FirstOrDefault();

							if (existingEntity == null)
							{
								existingEntity = EDirDep.CreateEntity(true);
								existingEntity.Co = currentEmployee.Co;
								existingEntity.Id = currentEmployee.Id;
								existingEntity.Account = account;
								existingEntity.Transit = transit;
								DirectDepositsToImport.Add(existingEntity);
							}


							// Percentage becomes Amount with AmountCode "%", and a later Amount
							// column never replaces an Amount above zero. These two tests use the
							// file column name; every other value is set through the mapping's
							// EntityField.
							if (columnName.EqualsIgnoreCase("Percentage"))
							{
								if (!String.IsNullOrEmpty(currentValue))
								{
									existingEntity.Amount = currentValue;
									existingEntity.AmountCode = "%";
								}
							}
							//don't allow to override an amount
							else if (columnName.EqualsIgnoreCase("Amount") && existingEntity.Amount.ToDecimal() > 0)
							{
								//do nothing
							}
							else
							{
								existingEntity.SetProperty(matchingColumnMapping.EntityField, currentValue);
							}
						}
					}
				}
			}
			else
			{
				retVal = false;
			}

			// The employee-and-company phrase is set only here, and only when the employee was
			// found.
			if (!retVal)
			{
				if (currentEmployee != null)
				{
					passIDs = string.Format("for employee {0} in company {1} at", currentEmployee.Id, currentEmployee.Co);
				}
				return retVal;
			}

			// Pivoted rows were already queued during the first loop, so no whole-row entity is
			// built.
			if (isPivoted)
			{
				return retVal;
			}


			// A non-pivoted row becomes a single entity under Company.Co, with account and transit
			// taken from the first pass.
			EDirDep newEntity = EDirDep.CreateEntity(true);
			newEntity.Co = Company.Co;
			newEntity.Id = currentEmployee.Id;
			newEntity.Account = account;
			newEntity.Transit = transit;

			var importRow = true;

			//loop through the column names, and the value for that Db column
			int x = 0;
			// Second pass copies each remaining column onto the entity by its file column name;
			// company, employee-identifying, account and transit columns are passed over because
			// those fields are already set.
			foreach (string currentValue in RowData)
			{
				var columnName = FileImportSched.Columns[x];

				var matchingColumnMapping = FileImportSched.ColumnMappings.Where(t => t.ColumnName.EqualsIgnoreCase(columnName)).FirstOrDefault();
				var doNotImportColumn = false;
				if (matchingColumnMapping != null && matchingColumnMapping.IsExistingEntity && matchingColumnMapping.ColumnType.DoNotImport.ToBool())
				{
					doNotImportColumn = true;
				}

				x++;
				if (columnName.EqualsIgnoreCase("*SKIP*") || doNotImportColumn)
				{
				}
				else
				{
					//do something special
					if (columnName.EqualsIgnoreCase(EDirDep.DBFieldName.Co.ToString())) // co
					{

					}
					else if (columnName.EqualsIgnoreCase(EDirDep.DBFieldName.Id.ToString()) || columnName.EqualsIgnoreCase("ssn") || columnName.EqualsIgnoreCase("clock") || columnName.EqualsIgnoreCase("guidfield")) // id, clock, ssn, guidfield
					{

					}
					else if (columnName.EqualsIgnoreCase(EDirDep.DBFieldName.Account.ToString())) // account
					{

					}
					else if (columnName.EqualsIgnoreCase(EDirDep.DBFieldName.Transit.ToString())) // Transit
					{

					}
					else
					{
						// A failed assignment logs the error and keeps this row out of
						// DirectDepositsToImport; it does not change the returned value.
						try
						{
							if (columnName.EqualsIgnoreCase("Percentage"))
							{
								if (!String.IsNullOrEmpty(currentValue))
								{
									newEntity.Amount = currentValue;
									newEntity.AmountCode = "%";
								}
							}
							//don't allow to override an amount
							else if (columnName.EqualsIgnoreCase("Amount") && newEntity.Amount.ToDecimal() > 0)
							{
								//do nothing
							}
							else
							{
								EntityBaseClass.SetProperty(newEntity, columnName, currentValue);
							}

						}
						catch (Exception ex)
						{
							AddError(string.Format("Error setting {0} field '{1}' value to '{2}': {3}.", FileImportSched.LoggingDescription, columnName, currentValue, ex.Message));

							importRow = false;
						}
					}
				}
			}

			if (importRow)
			{
				DirectDepositsToImport.Add(newEntity);
			}

			return retVal;
		}

		/// <summary>
		/// Reconciles each queued direct deposit with storage and returns false if any save fails,
		/// continuing with later entries.
		/// </summary>
		private Boolean EDirDepImport()
		{
			var retVal = true;

			foreach (EDirDep newEntity in DirectDepositsToImport)
			{
				EInfo currentEmployee = EInfo.GetEmployee(newEntity.Co, newEntity.Id);
				//save the current Company for logging
				FileImportSched.currentCompany = newEntity.Co;
				CInfo currentCompany = CInfo.GetByPrimaryKey(newEntity.Co);

				// Same defaults as for deductions; the exact lookup below needs both dates filled
				// in.
				if (string.IsNullOrEmpty(newEntity.StartDate) || newEntity.StartDate.ToDate() <= new DateTime(1900, 1, 1))
				{
					newEntity.StartDate = DateTime.Now.ToShortDateString();
				}
				if (string.IsNullOrEmpty(newEntity.EndDate))
				{
					newEntity.EndDate = (new DateTime(2100, 12, 31)).ToShortDateString();
				}

				var existingEntity = EDirDep.GetEntity(new Hashtable()
				{
					{ EDirDep.DBFieldName.Co.ToString(), Company.Co },
					{ EDirDep.DBFieldName.Id.ToString(), currentEmployee.Id  },
					{ EDirDep.DBFieldName.Account.ToString(), newEntity.Account  },
					{ EDirDep.DBFieldName.Transit.ToString(), newEntity.Transit  },
					{ EDirDep.DBFieldName.StartDate.ToString(), newEntity.StartDate  },
					{ EDirDep.DBFieldName.EndDate.ToString(), newEntity.EndDate  }
				});
				// The exact match needs identical dates. Without one, the active row for the same
				// account and transit as of the new start date stands in, so a new date range for
				// a known account is treated as a change rather than a second account.
				if (existingEntity == null || !existingEntity.IsExistingEntity)
				{
					//see if another date range exists
					existingEntity = EDirDep.GetActiveByAccountAndTransit(Company.Co, newEntity.Id, newEntity.Account, newEntity.Transit, newEntity.StartDate.ToShortDateString());
				}
				bool addNewDirDep = false;
				if (existingEntity != null && existingEntity.IsExistingEntity)
				{
					// Skips when the file gives no amount, or when the amounts match as decimals
					// and the codes match ignoring case; && binds tighter than ||, so the
					// empty-amount test stands on its own. Example: stored 100.00 "%" against file
					// 100 "%" is skipped.
					if (string.IsNullOrEmpty(newEntity.Amount) || (existingEntity.Amount.ToDecimal() == newEntity.Amount.ToDecimal()) && existingEntity.AmountCode.EqualsIgnoreCase(newEntity.AmountCode))
					{
						continue;
					}
					else if (existingEntity.StartDate.ToDate() != newEntity.StartDate.ToDate() || existingEntity.EndDate.ToDate() != newEntity.EndDate.ToDate())
					{
						//update end date on existing entity, mark as ok to add this one
						string PrenoteDate = string.Empty;
						// Different dates close the stored row the day before the new start and
						// insert the new one, carrying over PrenoteDate and Sequence when
						// non-empty. Example: stored 1/1 to 2100-12-31 at 100 and file 6/1 at 150,
						// so the stored row ends 5/31 and a 150 row starts 6/1.
						string Sequence = string.Empty;
						if (EDirDepEndDateExisting(existingEntity, newEntity, ref PrenoteDate, ref Sequence))
						{
							addNewDirDep = true;
						}
						else
						{
							retVal = false;    //indicate at least 1 row in the Data File had an Error occur
						}
						if (!string.IsNullOrEmpty(PrenoteDate))
						{
							newEntity.PrenoteDate = PrenoteDate;
						}
						if (!string.IsNullOrEmpty(Sequence))
						{
							newEntity.Sequence = Sequence;
						}
					}
					else
					{
						//same date range, update the amount on the existing entity
						existingEntity.Amount = newEntity.Amount;
						// Same date range: amount and code are overwritten on the stored row and
						// nothing is inserted.
						existingEntity.AmountCode = newEntity.AmountCode;
						if (existingEntity.Save())
						{
							AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.UPDATE, existingEntity.Co, existingEntity.Id, FileImportSched.LoggingDescription,
								string.Format("{0}/{1}", existingEntity.Account, existingEntity.Transit), "Amount", string.Format("{0}{1}", existingEntity.Amount, existingEntity.AmountCode), existingEntity.EndDate.ToShortDateString()));
						}
						else
						{
							AddError(SFileImportLogItem.ItemAction.UPDATE, existingEntity.Id, existingEntity.Co, string.Format("{0}/{1}", existingEntity.Account, existingEntity.Transit), existingEntity.Errors, "");
							retVal = false;    //indicate at least 1 row in the Data File had an Error occur
						}
					}
				}
				else
				{
					//add new direct deposit
					addNewDirDep = true;
				}


				// Set when nothing stored matched, or after the stored row was closed
				// successfully.
				if (addNewDirDep)
				{
					//add the new direct deposit
					if (!EDirDepAddNew(newEntity))
					{
						retVal = false;    //indicate at least 1 row in the Data File had an Error occur
					}
				}
			}
			return retVal;
		}

		//called when a current direct deposit is expiring
		private Boolean EDirDepEndDateExisting(EDirDep existingEntity, EDirDep newEntity, ref string PrenoteDate, ref string Sequence)
		{
			// Mirrors the deduction version: the stored row ends the day before the new start, and
			// its start is pulled back if that end would come first. PrenoteDate and Sequence are
			// handed back before the save, whatever its outcome.
			var retVal = true;
			existingEntity.EndDate = (newEntity.StartDate.ToDate()).AddDays(-1).ToShortDateString();

			if (existingEntity.EndDate.ToDate() < existingEntity.StartDate.ToDate())
			{
				existingEntity.StartDate = existingEntity.EndDate;
			}

			PrenoteDate = existingEntity.PrenoteDate;
			Sequence = existingEntity.Sequence;

			if (existingEntity.Save())
			{
				AddInfoMsg(new SFileImportLogItem(SFileImportLogItem.ItemAction.UPDATE, existingEntity.Co, existingEntity.Id, FileImportSched.LoggingDescription,
					string.Format("{0}/{1}", existingEntity.Account, existingEntity.Transit), "Amount", string.Format("{0}{1}", existingEntity.Amount, existingEntity.AmountCode), existingEntity.EndDate.ToShortDateString()));
			}
			else
			{
				AddError(SFileImportLogItem.ItemAction.UPDATE, existingEntity.Id, existingEntity.Co, string.Format("{0}/{1}", existingEntity.Account, existingEntity.Transit), existingEntity.Errors, "");
				retVal = false;
			}

			return retVal;
		}
		#endregion //EDirDep
	}
}
