/*
 * Assembles an ACATransmittalItem for the transmitter manifest through a series of setter calls
 * and one final GetTransmittalItem call. The setters fill fields on the held item at once.
 * SoftwareId and the file checksum are computed only in GetTransmittalItem, after it checks that
 * form code, year, file, tax preparer and pay counts have all been set. GetTransmittalItem hands
 * the item over and clears its reference, so each builder yields one item.
 */
using System;
using System.IO;
using System.Text;
using SelleNex.KYSSEntities.Entity;
using SelleNex.JobProcessors.Processors;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
	public class TransmittalItemBuilder
	{
		private ACATransmittalItem _item;
		private string _formCode;
		private int _year;
		private string _upstreamTransmittalFileName;
		private bool _taxPreparerSet;
		private bool _payCountSet;

		public TransmittalItemBuilder()
		{
			_item = new ACATransmittalItem();
			_item.BinaryFormatCd = "application/xml";
			// Transmission type starts as O and is replaced by R in SetResubmission or C in
			// SetCorrection; whichever of those two is called last wins.
			_item.TransmissionTypeCd = "O";
		}

		public ACATransmittalItem GetTransmittalItem()
		{
			if (!_taxPreparerSet || !_payCountSet)
			{
				throw new InvalidDataException("Tax preparer and pay count must be set");
			}
			if (string.IsNullOrEmpty(_formCode) || _year == 0 || string.IsNullOrEmpty(_upstreamTransmittalFileName))
			{
				throw new InvalidDataException("Form code, year, and upstream transmittal file name must all be set");
			}

			_item.SoftwareId = GetSoftwareId(_formCode, _year);
			_item.ChecksumAugmentationNum = GenerateUpstreamTransmittalHash(_year, _upstreamTransmittalFileName);

			var result = _item;
			// Clearing the field makes the builder single-use: any later setter, or a second
			// GetTransmittalItem, dereferences null and throws NullReferenceException.
			_item = null;
			return result;
		}

		public void SetFormCode(string formCode)
		{
			_formCode = formCode;
			_item.FormTypeCd = GetFormType(formCode);
		}

		public void SetYear(int year)
		{
			_year = year;
			_item.PaymentYr = year.ToString();
			_item.PriorYearDataInd = "0";
			// PriorYearDataInd is 1 for any year other than the year of ACAEFile.CurrentYear, and
			// 0 otherwise.
			if (year != ACAEFile.CurrentYear.Year)
			{
				_item.PriorYearDataInd = "1";
			}
		}

		public void SetUpstreamTransmittalFile(string fileName)
		{
			_upstreamTransmittalFileName = fileName;
			// FileInfo.Length needs the file to exist at this call. The size is taken here but the
			// checksum is read in GetTransmittalItem, so the file must not change between the two
			// calls.
			var info = new FileInfo(fileName);
			_item.DocumentSystemFileNm = info.Name;
			_item.AttachmentByteSizeNum = info.Length.ToString();
		}

		public void SetPayCounts(int payerCount, int payeeCount)
		{
			_payCountSet = true;
			_item.TotalPayerRecordCnt = payerCount;
			_item.TotalPayeeRecordCnt = payeeCount;
		}

		public void SetTaxPreparer(STaxPrepInfo taxPreparer)
		{
			_taxPreparerSet = true;
			_item.TestFileCd = "P";
			// A Reserved2 of T, in either case, marks a test file; every other value yields P.
			if (taxPreparer.Reserved2.ToUpper() == "T")
			{
				_item.TestFileCd = "T";
			}
			_item.EIN = taxPreparer.TransmitterEIN.Replace("-", "");
			_item.TransmitterNameGrp = new ACABusinessName(taxPreparer.TransmitterName, "");
			_item.CompanyInformationGrp = new ACACompanyInformationGrp(taxPreparer);
			_item.VendorInformationGrp = new ACAVendorInformationGrp("V", taxPreparer);
		}

		public void SetResubmission(string originalReceiptId)
		{
			_item.TransmissionTypeCd = "R";
			_item.OriginalReceiptId = originalReceiptId;
		}

		public void SetCorrection(string originalReceiptId)
		{
			_item.TransmissionTypeCd = "C";
			_item.OriginalReceiptId = originalReceiptId;
		}

		private static string GetFormType(string formCode)
		{
			if (formCode.Equals("1094-C", StringComparison.OrdinalIgnoreCase))
			{
				return "1094/1095C";
			}
			if (formCode.Equals("1094-B", StringComparison.OrdinalIgnoreCase))
			{
				return "1094/1095B";
			}
			throw new InvalidOperationException("Unrecognized form code: " + formCode);
		}

		private static string GetSoftwareId(string formCode, int year)
		{

			if (formCode.Equals("1094-C", StringComparison.OrdinalIgnoreCase))
			{
				// Each form code has its own per-year ID table. A year outside the table throws
				// NotImplementedException, which surfaces from GetTransmittalItem rather than from
				// SetYear.
				switch (year)
				{
					case 2024: return "24A0020289";
					case 2023: return "23A0017819";
					case 2022: return "22A0015261";
					case 2021: return "21A0013964";
					case 2020: return "20A0011411";
					case 2019: return "19A0010043";
					case 2018: return "18A0007235";
					case 2017: return "17A0005750";
					case 2016: return "16A0003500";
					case 2015: return "15A0001875";
					default:
						throw new NotImplementedException($"SoftwareId not known for year {year}");
				}
			}
			if (formCode.Equals("1094-B", StringComparison.OrdinalIgnoreCase))
			{
				switch (year)
				{
					case 2024: return "24A0020290";
					case 2023: return "23A0017820";
					case 2022: return "22A0015260";
					case 2021: return "21A0013963";
					case 2020: return "20A0011410";
					case 2019: return "19A0010042";
					case 2018: return "18A0007234";
					case 2017: return "17A0005749";
					case 2016: return "16A0003499";
					case 2015: return "15A0001874";
					default:
						throw new NotImplementedException($"SoftwareId not known for year {year}");
				}
			}
			throw new InvalidOperationException("Unrecognized form code: " + formCode);
		}

		private static string GenerateUpstreamTransmittalHash(int year, string upstreamTransmittalFileName)
		{
			var hash = new StringBuilder();
			// Years before 2017 are hashed with MD5 and later years with SHA-256. Each byte
			// becomes two lowercase hex digits, giving 32 characters for MD5 and 64 for SHA-256.
			using (var algorithm = (year < 2017) ?
					(System.Security.Cryptography.HashAlgorithm)System.Security.Cryptography.MD5.Create() :
					System.Security.Cryptography.SHA256.Create())
			using (var fileStream = File.OpenRead(upstreamTransmittalFileName))
			{
				var hashBytes = algorithm.ComputeHash(fileStream);
				for (int i = 0; i < hashBytes.Length; i++)
				{
					hash.Append(hashBytes[i].ToString("x2"));
				}
				return hash.ToString();
			}
		}
	}
}
