/*
 * Parses one fixed-width record of an EVS return file into typed fields by character offset. Text
 * fields keep their padding, the one-digit verification code is mapped to a readable message, and
 * the 14-character user control data is split into company code and record Id.
 */
using System;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.JobProcessors.JobHelpers.EVS
{
	public class EVSReturnFileDataItem
	{
		public string SSN { get; set; }
		public string LastName { get; set; }
		public string FirstName { get; set; }
		public string MiddleName { get; set; }
		public DateTime BirthDate { get; set; }
		public string ConfirmationNumber { get; set; }
		public string UserControlData { get; set; }
		public int VerificationCode { get; set; }
		public string ProcessingCode { get; set; }
		public string RequesterIdentification { get; set; }
		public string MultipleRequestIndicator { get; set; }
		public string DeathIndicator { get; set; }
		public string VerificationMessage { get; set; }
		public string Co { get; set; }
		public string Id { get; set; }

		public EVSReturnFileDataItem() { }

		public EVSReturnFileDataItem(string line)
		{
			// An empty line leaves every property at its default. A non-empty line shorter than
			// 122 characters makes Substring throw ArgumentOutOfRangeException.
			if (line.Length > 0)
			{
				SSN = line.Substring(0, 9);
				LastName = line.Substring(9, 13);
				FirstName = line.Substring(22, 10);
				MiddleName = line.Substring(32, 7);
				// Characters 4-7 of this field give the year, 0-1 the month and 2-3 the day; an
				// all-blank field leaves BirthDate at DateTime.MinValue.
				string bdate = line.Substring(39, 8);
				if (!string.IsNullOrEmpty(bdate.Trim()))
				{
					//Date as found in file is MMDDYYYY
					BirthDate = new DateTime(bdate.Substring(4, 4).ToString().ToInt(), bdate.Substring(0, 2).ToString().ToInt(), bdate.Substring(2, 2).ToString().ToInt());
				}
				ConfirmationNumber = line.Substring(48, 35);
				UserControlData = line.Substring(83, 14);
				VerificationCode = line.Substring(97, 1).ToString().ToInt();
				ProcessingCode = line.Substring(98, 3);
				RequesterIdentification = line.Substring(101, 4);
				MultipleRequestIndicator = line.Substring(105, 3);
				DeathIndicator = line.Substring(121, 1);
				// Codes other than 0, 1, 3, 5 and 6 leave VerificationMessage null.
				switch (VerificationCode)
				{
					case 0:
						VerificationMessage = "Employee Data Verified";
						break;
					case 1:
						VerificationMessage = "SSN not in file (never issued)";
						break;
					case 3:
						VerificationMessage = "Name matches; DOB does not match";
						break;
					case 5:
						VerificationMessage = "Name does not match; DOB not checked";
						break;
					case 6:
						VerificationMessage = "SSN Did not verify; other reason";
						break;
				}
				// The first eight characters of UserControlData are the company code, trimmed; the
				// last six are the Id, kept with any padding.
				Co = UserControlData.Substring(0, 8);
				Co = Co.Trim();
				Id = UserControlData.Substring(8, 6);
			}
		}
	}
}
