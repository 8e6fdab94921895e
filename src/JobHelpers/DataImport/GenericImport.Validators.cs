/*
 * Field validators for the generic data import; each takes one raw text value and returns true
 * when it is acceptable. One group checks a code against company or system records passed in by
 * the caller, except Sex, which loads the gender list itself. The other group checks a value
 * against a fixed set of allowed words, a prefix, or the routing-number checksum. A rejected value
 * is reported through AddError on m_gi, with currentCompany in most messages, and the method
 * returns false.
 */
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelleNex.JobProcessors.JobHelpers.DataImport
{
	public partial class GenericImport : DataImportFileBase
	{
		//========================================================================
		//
		// V A L I D A T O R S
		//
		//========================================================================
		//
		//------------------------------------------------------------------------
		public partial class Validators
		{
			//------------------------------------------------------------------------
			// This section contains methods that validate codes with database values.
			//------------------------------------------------------------------------
			//
			public bool ReviewCode(string val, List<CReviewCodes> ReviewCodes)
			{
				// An empty string skips the lookup and counts as valid. Any match counts, so
				// duplicate codes in the list do not matter, and EqualsIgnoreCase lets abc match a
				// stored ABC. The same rule holds for each list-based validator through Sex.
				if (val != string.Empty)
				{
					int lReviewCode = ReviewCodes.Where(t => t.ReviewCode.EqualsIgnoreCase(val)).Count();
					if (lReviewCode > 0)
					{
						return true;
					}
					else
					{
						m_gi.AddError($"Review (Rating) Code not found on company ({currentCompany}): {val}.");
						return false;
					}
				}
				return true;
			}

			public bool ShiftCode(string val, List<CShiftCodes> ShiftCodes)
			{
				if (val != string.Empty)
				{
					int lShiftCode = ShiftCodes.Where(t => t.ShiftCode.EqualsIgnoreCase(val)).Count();
					if (lShiftCode > 0)
					{
						return true;
					}
					else
					{
						m_gi.AddError($"Shift Code not found on company ({currentCompany}): {val}.");
						return false;
					}
				}
				return true;
			}

			public bool SkillCode(string val, List<CSkillCodes> SkillCodes)
			{
				if (val != string.Empty)
				{
					int lSkillCode = SkillCodes.Where(t => t.SkillCode.EqualsIgnoreCase(val)).Count();
					if (lSkillCode > 0)
					{
						return true;
					}
					else
					{
						m_gi.AddError($"Skill Code not found on company ({currentCompany}): {val}.");
						return false;
					}
				}
				return true;
			}

			public bool State(string val, List<SStates> States)
			{
				if (val != string.Empty)
				{
					int lState = States.Where(t => t.State.EqualsIgnoreCase(val)).Count();
					if (lState > 0)
					{
						return true;
					}
					else
					{
						m_gi.AddError($"State abbreviation does not match any known state on company ({currentCompany}): {val}.");
						return false;
					}
				}
				return true;
			}

			public bool Tax(string val, List<CTax> Taxes)
			{
				if (val != string.Empty)
				{
					int lTax = Taxes.Where(t => t.Tcode.EqualsIgnoreCase(val)).Count();
					if (lTax > 0)
					{
						return true;
					}
					else
					{
						m_gi.AddError($"Tax not found on company ({currentCompany}): {val}.");
						return false;
					}
				}
				return true;
			}

			public bool VeteranCode(string val, List<SVeteranCodes> VeteranCodes)
			{
				if (val != string.Empty)
				{
					int lVetCode = VeteranCodes.Where(t => t.VeteranCode.EqualsIgnoreCase(val)).Count();
					if (lVetCode > 0)
					{
						return true;
					}
					else
					{
						// The veteran and gender checks use system-wide lists, so their messages
						// leave out currentCompany.
						m_gi.AddError($"Veteran Code not found in system: {val}.");
						return false;
					}
				}
				return true;
			}

			public bool VeteranServiceCategory(string val, List<SVeteranServiceCategory> VeteranServiceCategories)
			{
				if (val != string.Empty)
				{
					int lVetCode = VeteranServiceCategories.Where(t => t.ServiceCategoryCode.EqualsIgnoreCase(val)).Count();
					if (lVetCode > 0)
					{
						return true;
					}
					else
					{
						m_gi.AddError($"Veteran Service Category Code not found in system: {val}.");
						return false;
					}
				}
				return true;
			}

			public bool WCCode(string val, List<CWCCodes> WCCodes)
			{
				if (val != string.Empty)
				{
					int lWCCode = WCCodes.Where(t => t.Wcc.EqualsIgnoreCase(val)).Count();
					if (lWCCode > 0)
					{
						return true;
					}
					else
					{
						m_gi.AddError($"Workers Comp Code not found on company ({currentCompany}): {val}.");
						return false;
					}
				}
				return true;
			}

			public bool Sex(string val)
			{
				if (val != string.Empty)
				{
					// The gender list is fetched through SGenders.GetList on every call with a
					// non-empty value instead of being passed in.
					List<SGenders> lGenders = SGenders.GetList();
					int lSex = lGenders.Where(t => t.Gender.EqualsIgnoreCase(val)).Count();
					if (lSex > 0)
					{
						return true;
					}
					else
					{
						m_gi.AddError($"Gender (sex) code not found in system: {val}");
						return false;
					}
				}
				return true;
			}

			//------------------------------------------------------------------------
			// This section contains methods that verify if a code is the correct type.
			//------------------------------------------------------------------------
			//
			public bool TaxForm(string val)
			{
				// Here null as well as empty passes; any other value must be one of the four
				// listed forms, compared without regard to case.
				if (!string.IsNullOrEmpty(val) &&
					!val.EqualsIgnoreCase("W2") &&
					!val.EqualsIgnoreCase("1099M") &&
					!val.EqualsIgnoreCase("1099R") &&
					!val.EqualsIgnoreCase("1099NEC"))
				{
					m_gi.AddError($"Invalid tax form on company ({currentCompany}): {val}. Must be W2, 1099M, 1099R or 1099NEC.");
					return false;
				}
				return true;
			}

			public bool FITW(string val)
			{
				// Only the prefix is checked, so FITW, fitw43 and any other value beginning with
				// FITW are accepted.
				if (!string.IsNullOrEmpty(val) &&
					!val.StartsWith("FITW", StringComparison.OrdinalIgnoreCase))
				{
					m_gi.AddError($"Invalid FITW tax code on company ({currentCompany}): {val}. Use FITW or FITW43).");
					return false;
				}
				return true;
			}

			public bool TransitRoutingNumber(string val)
			{
				// Blank or whitespace-only values are accepted without further checks.
				if (string.IsNullOrWhiteSpace(val))
					return true;

				// Only the first nine characters are examined, and they must all be digits. A
				// longer string, such as nine digits followed by text, passes this step if those
				// nine do.
				if (val.Length < 9 || !val.Substring(0, 9).All(char.IsDigit))
				{
					m_gi.AddError($"Invalid bank transit/routing number on company ({currentCompany}): {val}.");
					return false;
				}

				// A first digit of 5 is rejected before the checksum is computed.
				if (val.Substring(0, 1) == "5")
				{
					m_gi.AddError($"Invalid bank transit/routing number on company ({currentCompany}): {val}.");
					return false;
				}

				// The nine digits are weighted 3, 7, 1 repeating and summed. For 123456780 the sum
				// is 3+14+3+12+35+6+21+56+0 = 150, which is divisible by 10, so the number passes.
				double result = 3 * double.Parse(val.Substring(0, 1)) + 7 * double.Parse(val.Substring(1, 1)) + 1 * double.Parse(val.Substring(2, 1))
								+ 3 * double.Parse(val.Substring(3, 1)) + 7 * double.Parse(val.Substring(4, 1)) + 1 * double.Parse(val.Substring(5, 1))
								+ 3 * double.Parse(val.Substring(6, 1)) + 7 * double.Parse(val.Substring(7, 1)) + 1 * double.Parse(val.Substring(8, 1));

				if (result % 10 == 0)
				{
					return true;
				}

				m_gi.AddError($"Invalid bank transit/routing number number on company ({currentCompany}): {val}.");
				return false;
			}

			public bool InsuranceType(string val)
			{
				// An empty value is allowed; otherwise the value must be one of the thirteen
				// listed insurance types, compared case-insensitively.
				if (val != string.Empty &&
					!val.EqualsIgnoreCase("ADD") &&
					!val.EqualsIgnoreCase("Dental") &&
					!val.EqualsIgnoreCase("DepCare") &&
					!val.EqualsIgnoreCase("FSA") &&
					!val.EqualsIgnoreCase("Health") &&
					!val.EqualsIgnoreCase("HRA") &&
					!val.EqualsIgnoreCase("HSA") &&
					!val.EqualsIgnoreCase("Life") &&
					!val.EqualsIgnoreCase("LTD") &&
					!val.EqualsIgnoreCase("Medical") &&
					!val.EqualsIgnoreCase("Other") &&
					!val.EqualsIgnoreCase("STD") &&
					!val.EqualsIgnoreCase("Vision"))
				{
					m_gi.AddError($"Invalid insurance type on company ({currentCompany}): {val}. Use ADD, Dental, DepCare, FSA, Health, HRA, HSA, Life, LTD, Medical, Other, STD, or Vision.");
					return false;
				}
				return true;
			}

			public bool InsuranceCoverageType(string val)
			{
				// Custom1 to Custom4 are accepted as literal words alongside the named coverage
				// levels, and empty is allowed.
				if (val != string.Empty &&
					!val.EqualsIgnoreCase("Waived") &&
					!val.EqualsIgnoreCase("Employee") &&
					!val.EqualsIgnoreCase("Child") &&
					!val.EqualsIgnoreCase("Spouse") &&
					!val.EqualsIgnoreCase("Family") &&
					!val.EqualsIgnoreCase("Custom1") &&
					!val.EqualsIgnoreCase("Custom2") &&
					!val.EqualsIgnoreCase("Custom3") &&
					!val.EqualsIgnoreCase("Custom4"))
				{
					m_gi.AddError($"Invalid insurance coverage type on company ({currentCompany}): {val}. Use Waived, Employee, Child, Spouse, Family, Custom1, Custom2, Custom3, or Custom4.");
					return false;
				}
				return true;
			}

			public bool RatePer(string val)
			{
				// Blank, meaning null or empty, is accepted, as the error text's "or blank" says.
				if (!string.IsNullOrEmpty(val) &&
					!val.EqualsIgnoreCase("Day") &&
					!val.EqualsIgnoreCase("Hour") &&
					!val.EqualsIgnoreCase("Mile") &&
					!val.EqualsIgnoreCase("Piece"))
				{
					m_gi.AddError($"Invalid Rate Per value on company ({currentCompany}): {val}. Must be 'Day', 'Hour', 'Mile', 'Piece', or blank.");
					return false;
				}
				return true;
			}
		}
	}
}
