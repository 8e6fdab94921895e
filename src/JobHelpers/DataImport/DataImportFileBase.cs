/*
 * Serves as the shared base for importers that read rows from scheduled import files and turn them
 * into employee records. ImportFiles walks the schedule's file list and hands each path to
 * ImportFile, which an inheriting class must override. SetCompany, GetCompany and GetEmployee
 * resolve the company and employee named in a row, and lazily loaded company lookup lists are
 * available for checking codes. Messages and errors go both to Results and to the schedule's
 * Messages and Errors lists, while AddInfoMsg counts added, ended and updated items. After a file,
 * LogFileResults writes a log record from those lists and counters, may email a summary, then
 * clears the lists; ArchiveFile moves the file under a timestamped archive name.
 */
using SelleNex.KYSSEntities.Entity;
using SelleNex.KYSSEntities.Utility.StringExtensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Text;

namespace SelleNex.JobProcessors.JobHelpers.DataImport
{
  /// <summary>
  /// Keeps state across every file of one run: the schedule being processed, the resolved company,
  /// company-scoped lookup caches and the running Added, Ended and Updated counters.
  /// </summary>
  public class DataImportFileBase
  {
    public enum ImportTypes
    {
      employeeaccrual,
      employeededuction,
      employeedirectdeposit,
      employeeinfo,
      employeeinsurance,
      employeerate
    }

    #region properties
    private bool _AllowArchive = true;
    public bool AllowArchive {
      get {return _AllowArchive;}
      set {_AllowArchive = value;}
    }

    /// <summary>
    /// Nearly every method reads this schedule for column mappings, the current company, paths and
    /// its Errors and Messages lists; only ImportFiles checks it for null, so it has to be set
    /// before any helper is called.
    /// </summary>
    private SFileImportSchedule _fileImportsched;
    public SFileImportSchedule FileImportSched
    {
      get { return _fileImportsched; }
      set { _fileImportsched = value; }
    }
    /// <summary>
    /// Created empty by the constructor; its Job value is written into each file log record as
    /// JobId.
    /// </summary>
    public SJob JobEntity { get; set; }

    private CInfo _company;
    /// <summary>
    /// Follows the schedule's currentCompany: loads it on first read and reloads whenever
    /// currentCompany is non-empty and differs from the cached Co. With currentCompany blank,
    /// whatever was assigned through the setter is returned unchanged, which is how SetCompany
    /// keeps a company found from row data.
    /// </summary>
    public CInfo Company {
      get {
        if(_company == null) {
          if(!string.IsNullOrEmpty(FileImportSched.currentCompany)) {
            _company = CInfo.GetByPrimaryKey(FileImportSched.currentCompany);
          }
        } else if(_company.Co != FileImportSched.currentCompany && !string.IsNullOrEmpty(FileImportSched.currentCompany)) {
          _company = CInfo.GetByPrimaryKey(FileImportSched.currentCompany);
        }
        return _company;
      }
      set { _company = value; }
    }

    /// <summary>
    /// Collects, in order, every log line produced by the Add helpers and ImportFiles; the
    /// constructor creates it.
    /// </summary>
    public System.Collections.Generic.List<JobLoggerUtility> Results { get; set; }

    /// <summary>
    /// Running totals, advanced only by AddInfoMsg(SFileImportLogItem) according to the item's
    /// action, and read by LogFileResults and SendEmailSummary to build the status text.
    /// </summary>
    public int Added { get; set; }
    public int Ended { get; set; }
    public int Updated { get; set; }

    private List<EAccr> _accrualsToImport;
    /// <summary>
    /// The ToImport lists are created empty on first read, so callers can add to them without null
    /// checks; assigning null simply yields a fresh empty list on the next read.
    /// </summary>
    public List<EAccr> AccrualsToImport {
      get {
        if(_accrualsToImport == null) {
          _accrualsToImport = new List<EAccr>();
        }
        return _accrualsToImport;
      }
      set { _accrualsToImport = value; }
    }

    private List<EDed> _deductionsToImport;
    public List<EDed> DeductionsToImport {
      get {
        if(_deductionsToImport == null) {
          _deductionsToImport = new List<EDed>();
        }
        return _deductionsToImport;
      }
      set { _deductionsToImport = value; }
    }

    private List<EDirDep> _directdepositsToImport;
    public List<EDirDep> DirectDepositsToImport {
      get {
        if(_directdepositsToImport == null) {
          _directdepositsToImport = new List<EDirDep>();
        }
        return _directdepositsToImport;
      }
      set { _directdepositsToImport = value; }
    }

    private List<EDep> _dependentsToImport;
    public List<EDep> DependentsToImport {
      get {
        if(_dependentsToImport == null) {
          _dependentsToImport = new List<EDep>();
        }
        return _dependentsToImport;
      }
      set { _dependentsToImport = value; }
    }

    private List<EInfo> _employeesToImport;
    public List<EInfo> EmployeesToImport {
      get {
        if(_employeesToImport == null) {
          _employeesToImport = new List<EInfo>();
        }
        return _employeesToImport;
      }
      set { _employeesToImport = value; }
    }

    private List<EIns> _insurancePlansToImport;
    public List<EIns> InsurancePlansToImport {
      get {
        if(_insurancePlansToImport == null) {
          _insurancePlansToImport = new List<EIns>();
        }
        return _insurancePlansToImport;
      }
      set { _insurancePlansToImport = value; }
    }

    private List<ERate> _ratesToImport;
    public List<ERate> RatesToImport {
      get {
        if(_ratesToImport == null) {
          _ratesToImport = new List<ERate>();
        }
        return _ratesToImport;
      }
      set { _ratesToImport = value; }
    }

    private List<CNewHireWizardPrefField> _companyNewHireWizPrefFields;
    /// <summary>
    /// Loaded from the company's new hire wizard preferences only if that preference record exists;
    /// otherwise it stays null and null is returned, so callers must handle null. Once loaded, it
    /// reloads when the first field's Co no longer matches Company.Co.
    /// </summary>
    public List<CNewHireWizardPrefField> CompanyNewHireWizPrefFields{
      get {
        if(_companyNewHireWizPrefFields == null) {
          CNewHireWizardPref prefs = CNewHireWizardPref.GetByCo(Company.Co);
          if(prefs.IsExistingEntity) {
            _companyNewHireWizPrefFields = prefs.GetFields("", true);
          }
        } else if(_companyNewHireWizPrefFields.Count > 0 && _companyNewHireWizPrefFields[0].Co != Company.Co) {
          CNewHireWizardPref prefs = CNewHireWizardPref.GetByCo(Company.Co);
          if(prefs.IsExistingEntity) {
            _companyNewHireWizPrefFields = prefs.GetFields("", true);
          }
        }
        return _companyNewHireWizPrefFields;
      }
     }

    private List<CAccr> _companyAccruals;
    /// <summary>
    /// Caching rule shared by the Company lists below: fetched for Company.Co on first read,
    /// refetched when the first cached element belongs to another company. An empty result is kept
    /// for the life of the instance, since there is no first element to compare. Reading any of
    /// them needs Company to be non-null.
    /// </summary>
    public List<CAccr> CompanyAccruals {
      get {
        if(_companyAccruals == null) {
          _companyAccruals = CAccr.GetList(Company.Co);
        } else if(_companyAccruals.Count > 0 && _companyAccruals[0].Co != Company.Co) {
          _companyAccruals = CAccr.GetList(Company.Co);
        }
        return _companyAccruals;
      }
    }

    private List<CAgency> _companyAgencies;
    public List<CAgency> CompanyAgencies {
      get {
        if(_companyAgencies == null) {
          _companyAgencies = CAgency.GetList(Company.Co);
        } else if(_companyAgencies.Count > 0 && _companyAgencies[0].Co != Company.Co) {
          _companyAgencies = CAgency.GetList(Company.Co);
        }
        return _companyAgencies;
      }
    }

    private List<CCalcCodes> _companyCalcCodes;
    public List<CCalcCodes> CompanyCalcCodes {
      get {
        if(_companyCalcCodes == null) {
          _companyCalcCodes = CCalcCodes.GetList(Company.Co);
        } else if(_companyCalcCodes.Count > 0 && _companyCalcCodes[0].Co != Company.Co) {
          _companyCalcCodes = CCalcCodes.GetList(Company.Co);
        }
        return _companyCalcCodes;
      }
    }
    private List<CDept1> _companyCC1Levels;
    /// <summary>
    /// The CC1 to CC5 level lists follow the same caching rule, each passing true as the second
    /// argument to GetList.
    /// </summary>
    public List<CDept1> CompanyCC1Levels {
      get {
        if(_companyCC1Levels == null) {
          _companyCC1Levels = CDept1.GetList(Company.Co, true);
        } else if(_companyCC1Levels.Count > 0 && _companyCC1Levels[0].Co != Company.Co) {
          _companyCC1Levels = CDept1.GetList(Company.Co, true);
        }
        return _companyCC1Levels;
      }
    }

    private List<CDept2> _companyCC2Levels;
    public List<CDept2> CompanyCC2Levels {
      get {
        if(_companyCC2Levels == null) {
          _companyCC2Levels = CDept2.GetList(Company.Co, true);
        } else if(_companyCC2Levels.Count > 0 && _companyCC2Levels[0].Co != Company.Co) {
          _companyCC2Levels = CDept2.GetList(Company.Co, true);
        }
        return _companyCC2Levels;
      }
    }

    private List<CDept3> _companyCC3Levels;
    public List<CDept3> CompanyCC3Levels {
      get {
        if(_companyCC3Levels == null) {
          _companyCC3Levels = CDept3.GetList(Company.Co, true);
        } else if(_companyCC3Levels.Count > 0 && _companyCC3Levels[0].Co != Company.Co) {
          _companyCC3Levels = CDept3.GetList(Company.Co, true);
        }
        return _companyCC3Levels;
      }
    }

    private List<CDept4> _companyCC4Levels;
    public List<CDept4> CompanyCC4Levels {
      get {
        if(_companyCC4Levels == null) {
          _companyCC4Levels = CDept4.GetList(Company.Co, true);
        } else if(_companyCC4Levels.Count > 0 && _companyCC4Levels[0].Co != Company.Co) {
          _companyCC4Levels = CDept4.GetList(Company.Co, true);
        }
        return _companyCC4Levels;
      }
    }

    private List<CDept5> _companyCC5Levels;
    public List<CDept5> CompanyCC5Levels {
      get {
        if(_companyCC5Levels == null) {
          _companyCC5Levels = CDept5.GetList(Company.Co, true);
        } else if(_companyCC5Levels.Count > 0 && _companyCC5Levels[0].Co != Company.Co) {
          _companyCC5Levels = CDept5.GetList(Company.Co, true);
        }
        return _companyCC5Levels;
      }
    }

    private List<CDed> _companyDeductions;
    public List<CDed> CompanyDeductions {
      get {
        if(_companyDeductions == null) {
          _companyDeductions = CDed.GetList(Company.Co, "");
        } else if(_companyDeductions.Count > 0 && _companyDeductions[0].Co != Company.Co) {
          _companyDeductions = CDed.GetList(Company.Co, "");
        }
        return _companyDeductions;
      }
    }

    private List<CEEOClass> _companyEEOClasses;
    public List<CEEOClass> CompanyEEOClasses {
      get {
        if (_companyEEOClasses == null) {
          _companyEEOClasses = CEEOClass.GetList(Company.Co);
        }
        else if (_companyEEOClasses.Count > 0 && _companyEEOClasses[0].Co != Company.Co) {
          _companyEEOClasses = CEEOClass.GetList(Company.Co);
        }
        return _companyEEOClasses;
      }
    }

    private List<CEmpType> _companyEmployeeTypes;
    public List<CEmpType> CompanyEmployeeTypes {
      get {
        if(_companyEmployeeTypes == null) {
          _companyEmployeeTypes = CEmpType.GetList(Company.Co);
        } else if(_companyEmployeeTypes.Count > 0 && _companyEmployeeTypes[0].Co != Company.Co) {
          _companyEmployeeTypes = CEmpType.GetList(Company.Co);
        }
        return _companyEmployeeTypes;
      }
    }

    private List<CInsPlan> _companyInsurancePlans;
    /// <summary>
    /// The query also takes the company's CurrentCheckDate as a culture-formatted short date
    /// string. The list is refetched only on a company change, so a later change of check date for
    /// the same company does not refresh it.
    /// </summary>
    public List<CInsPlan> CompanyInsurancePlans {
      get {
        if(_companyInsurancePlans == null) {
          _companyInsurancePlans = CInsPlan.GetInsurancePlans(Company.Co, this.Company.CurrentCheckDate.ToShortDateString());
        } else if(_companyInsurancePlans.Count > 0 && _companyInsurancePlans[0].Co != Company.Co) {
          _companyInsurancePlans = CInsPlan.GetInsurancePlans(Company.Co, this.Company.CurrentCheckDate.ToShortDateString());
        }
        return _companyInsurancePlans;
      }
    }

    private List<CFreq> _companyFrequencies;
    public List<CFreq> CompanyFrequencies {
      get {
        if(_companyFrequencies == null) {
          _companyFrequencies = CFreq.GetList(Company.Co);
        } else if(_companyFrequencies.Count > 0 && _companyFrequencies[0].Co != Company.Co) {
          _companyFrequencies = CFreq.GetList(Company.Co);
        }
        return _companyFrequencies;
      }
    }
    private List<CPayGroups> _companyPayGroups;
    public List<CPayGroups> CompanyPayGroups {
      get {
        if(_companyPayGroups == null) {
          _companyPayGroups = CPayGroups.GetList(Company.Co);
        } else if(_companyPayGroups.Count > 0 && _companyPayGroups[0].Co != Company.Co) {
          _companyPayGroups = CPayGroups.GetList(Company.Co);
        }
        return _companyPayGroups;
      }
    }

    private List<CPosition> _companyPositionCodes;
    public List<CPosition> CompanyPositionCodes {
      get {
        if(_companyPositionCodes == null) {
          _companyPositionCodes = CPosition.GetList(Company.Co);
        } else if(_companyPositionCodes.Count > 0 && _companyPositionCodes[0].Co != Company.Co) {
          _companyPositionCodes = CPosition.GetList(Company.Co);
        }
        return _companyPositionCodes;
      }
    }

    private List<CRateCodes> _companyRateCodes;
    public List<CRateCodes> CompanyRateCodes {
      get {
        if(_companyRateCodes == null) {
          _companyRateCodes = CRateCodes.GetList(Company.Co);
        } else if(_companyRateCodes.Count > 0 && _companyRateCodes[0].Co != Company.Co) {
          _companyRateCodes = CRateCodes.GetList(Company.Co);
        }
        return _companyRateCodes;
      }
    }

    private List<CTax> _companyTaxes;
    /// <summary>
    /// Like CompanyInsurancePlans, this uses the check date from the first load and refreshes only
    /// when the company changes.
    /// </summary>
    public List<CTax> CompanyTaxes {
      get {
        if(_companyTaxes == null) {
          _companyTaxes = CTax.GetCompanyTaxCodes(Company.Co, this.Company.CurrentCheckDate.ToShortDateString());
        } else if(_companyTaxes.Count > 0 && _companyTaxes[0].Co != Company.Co) {
          _companyTaxes = CTax.GetCompanyTaxCodes(Company.Co, this.Company.CurrentCheckDate.ToShortDateString());
        }
        return _companyTaxes;
      }
    }

    private List<CWCCodes> _companyWCCodes;
    public List<CWCCodes> CompanyWCCodes {
      get {
        if(_companyWCCodes == null) {
          _companyWCCodes = CWCCodes.GetList(Company.Co);
        } else if(_companyWCCodes.Count > 0 && _companyWCCodes[0].Co != Company.Co) {
          _companyWCCodes = CWCCodes.GetList(Company.Co);
        }
        return _companyWCCodes;
      }
    }

    private List<SStates> _states;
    /// <summary>
    /// States and the two veteran lists are not tied to a company: each is loaded once and kept for
    /// the instance's lifetime.
    /// </summary>
    public List<SStates> States
    {
      get {
        if(_states == null) {
          _states = SStates.GetList();
        }
        return _states;
      }
    }

    private List<SVeteranCodes> _veteranCodes;
    public List<SVeteranCodes> VeteranCodes
    {
      get
      {
        if(_veteranCodes == null) {
          _veteranCodes = SVeteranCodes.GetList();
        }
        return _veteranCodes;
      }
    }

    private List<SVeteranServiceCategory> _veteranServiceCategories;
    public List<SVeteranServiceCategory> VeteranServiceCategories
    {
      get
      {
        if(_veteranServiceCategories == null) {
          _veteranServiceCategories = SVeteranServiceCategory.GetList();
        }
        return _veteranServiceCategories;
      }
    }

    #endregion

    /// <summary>
    /// Prepares Results and JobEntity; FileImportSched and Company are left for the caller to set.
    /// </summary>
    public DataImportFileBase()
    {
      Results = new System.Collections.Generic.List<JobLoggerUtility>();
      JobEntity = new SJob();
    }

    /// <summary>
    /// Returns false only when no schedule is set, and true when there are no files. Each file is
    /// attempted even after an earlier one fails, and the result is false if any ImportFile call
    /// returned false. The schedule is saved once at the end, and only if it reports changes, such
    /// as the LastDate and LastStatus written by LogFileResults.
    /// </summary>
    public virtual bool ImportFiles()
    {
      if (FileImportSched == null)
        return false;

      List<string> files = FileImportSched.FilesToImport;
      if(files == null || files.Count == 0)
        return true;

      bool success = true;
      foreach (var file in files)
      {
        if (!ImportFile(file))
          success = false;
      }

      if(FileImportSched.IsEntityModified) {
        FileImportSched.Save();
        Results.Add(new JobLoggerUtility(string.Format("\n\rUpdated File Import Status. Last Date: {0}; Last Status: {1}", FileImportSched.LastDate, FileImportSched.LastStatus),
          JobLoggerUtility.ProgressLogLevel.Information));
      }
      return success;
    }

    /// <summary>
    /// The base version always throws, so running ImportFiles with files on an instance that does
    /// not override this throws on the first file.
    /// </summary>
    public virtual bool ImportFile(string file)
    {
      throw new Exception("Import File needs to be Overridden in inheriting class.");
    }

    /// <summary>
    /// Builds one error line naming the action, entity, key value, trimmed employee and company,
    /// then the individual errors joined by a semicolon and newline. For example, action Updated
    /// with Errors "bad rate" and "bad date" gives "Error updating &lt;entity&gt; '&lt;key&gt;' on
    /// employee ...:" followed by "bad rate;" and " bad date" on the next line.
    /// </summary>
    public void AddError(SFileImportLogItem.ItemAction action, string EEId, string EECo, string entityKeyFieldValue, System.Collections.Generic.List<string> Errors, string entityDescription = "")
    {
      string actionName = "performing action on";
      // Matching is on the enum member's name; any other action keeps the generic "performing
      // action on" wording.
      switch(action.ToString()) {
        case "Added":
          actionName = "adding";
          break;
        case "Ended":
          actionName = "ending";
          break;
        case "Updated":
          actionName = "updating";
          break;
      }

      // The entity name defaults to the schedule's LoggingDescription unless an explicit
      // description is passed.
      string entityName = FileImportSched.LoggingDescription;
      if(!string.IsNullOrEmpty(entityDescription)) {
        entityName = entityDescription;
      }
      string msg = string.Format("Error {0} {1} '{2}' on employee {3} in company {4}: \n", actionName, entityName, entityKeyFieldValue, EEId.Trim(), EECo.Trim()) + string.Join(";\n ", Errors);
      // Recorded twice: in Results for the job log and in the schedule's Errors, which
      // LogFileResults writes into the file log and SendEmailSummary lists in the email.
      Results.Add(new JobLoggerUtility(msg, JobLoggerUtility.ProgressLogLevel.Error));
      FileImportSched.Errors.Add(msg);
    }

    public void AddError(string errorMessage)
    {
      Results.Add(new JobLoggerUtility(errorMessage, JobLoggerUtility.ProgressLogLevel.Error));
      FileImportSched.Errors.Add(errorMessage);
    }

    /// <summary>
    /// Information messages go to the schedule's Messages list as well as to Results.
    /// </summary>
    public void AddInfoMsg(string message)
    {
      Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Information));
      FileImportSched.Messages.Add(message);
    }

    /// <summary>
    /// Besides logging the item's text, this is the only place the Added, Ended and Updated
    /// counters advance, so changed records are counted only when they are reported through this
    /// overload.
    /// </summary>
    public void AddInfoMsg(SFileImportLogItem log)
    {
      Results.Add(new JobLoggerUtility(log.ToString(), JobLoggerUtility.ProgressLogLevel.Information));
      FileImportSched.Messages.Add(log.ToString());
      if(log.Action == SFileImportLogItem.ItemAction.Added) {
        Added++;
      }
      if(log.Action == SFileImportLogItem.ItemAction.Ended) {
        Ended++;
      }
      if(log.Action == SFileImportLogItem.ItemAction.Updated) {
        Updated++;
      }
    }

    /// <summary>
    /// Debug messages also land in the schedule's Messages list, not only in Results at debug
    /// level.
    /// </summary>
    public void AddDebugMsg(string message)
    {
      Results.Add(new JobLoggerUtility(message, JobLoggerUtility.ProgressLogLevel.Debug));
      FileImportSched.Messages.Add(message);
    }

    /// <summary>
    /// Meant for once per file, after its rows are processed: stamps LastFile (file name only) and
    /// LastDate, saves a CFileImportLog built from the schedule and counters, and on success clears
    /// Errors and Messages so the next file starts empty. If the save fails, the lists are kept and
    /// no email is sent.
    /// </summary>
    public bool LogFileResults(string file)
    {
      bool success = true;
      file = System.IO.Path.GetFileName(file);
      FileImportSched.LastFile = file;
      FileImportSched.LastDate = System.DateTime.Now.ToString();

      StringBuilder errorLogMessages = new StringBuilder();
      foreach(string e in FileImportSched.Messages) {
        errorLogMessages.AppendLine(e);
      }
      // Each error gets an extra line break, leaving a blank line between errors, so ErrorLog is
      // non-empty exactly when at least one error was recorded.
      StringBuilder sErrors = new StringBuilder();
      foreach(string e in FileImportSched.Errors) {
        sErrors.AppendLine(e+ "\r\n");
      }
      if(FileImportSched.Errors.Count > 0) {
        sErrors.AppendLine("\r\n");
      }

      //create file log record
      CFileImportLog fLog = CFileImportLog.CreateEntity(true);
      fLog.Co = FileImportSched.currentCompany;
      fLog.Code = FileImportSched.ColumnMapping.Code;
      fLog.Description = FileImportSched.Description;
      fLog.FileName = FileImportSched.LastFile;
      fLog.ImportDate = FileImportSched.LastDate;
      fLog.JobId = JobEntity.Job;
      fLog.ErrorLog = sErrors.ToString();
      fLog.Guidfield = Guid.NewGuid().ToString();
      // LastStatus is rebuilt from scratch, with each non-zero counter adding a comma-separated
      // part. With tableDesc "Rates", Added 3 and Updated 2 it becomes "Rates Items Added 3, Rates
      // Items Updated 2"; with all three at zero it is "No Rates records modified.".
      FileImportSched.LastStatus = "";
      string tableDesc = FileImportSched.ColumnConfig.ImportType.Description;
      if(Added > 0) {
        FileImportSched.LastStatus += string.Format("{0}{1} Items Added {2}", (!string.IsNullOrEmpty(FileImportSched.LastStatus) ? ", " : ""), tableDesc, Added.ToString());
      }
      if(Ended > 0) {
        FileImportSched.LastStatus += string.Format("{0}{1} Items Ended {2}", (!string.IsNullOrEmpty(FileImportSched.LastStatus) ? ", " : ""), tableDesc, Ended.ToString());
      }
      if(Updated > 0) {
        FileImportSched.LastStatus += string.Format("{0}{1} Items Updated {2}", (!string.IsNullOrEmpty(FileImportSched.LastStatus) ? ", " : ""), tableDesc, Updated.ToString());
      }
      if(string.IsNullOrEmpty(FileImportSched.LastStatus)) {
        FileImportSched.LastStatus = string.Format("No {0} records modified.", tableDesc);
      }
      // Any recorded error appends "; Errors occurred!" to whichever status was built, and the
      // result becomes the log's Summary.
      if(!string.IsNullOrEmpty(fLog.ErrorLog)) {
        FileImportSched.LastStatus += "; Errors occurred!";
      }
      fLog.Summary = FileImportSched.LastStatus;
      success = fLog.Save();
      if(success) {
        //send email summary notification
        if(!string.IsNullOrEmpty(FileImportSched.SendEmailSummaryTo)) {
          // The email is built from the Errors still present, which is why it is sent before the
          // lists are reset. A failure message added here goes into Errors and is then cleared
          // with them, so it reaches Results but not the already saved log.
          if(SendEmailSummary()) {
            AddInfoMsg(string.Format("Sent email summary: {0}", FileImportSched.SendEmailSummaryTo));
          } else {
            AddError(string.Format("Failed to send email summary: {0}", FileImportSched.SendEmailSummaryTo));
          }
        }
        FileImportSched.Errors = new List<string>();
        FileImportSched.Messages = new List<string>();
      }
      return success;
    }

    /// <summary>
    /// Both the import and the archive folder must exist; a missing one is reported through the
    /// schedule's own AddError rather than this class's, and false is returned without moving
    /// anything.
    /// </summary>
    public bool ArchiveFile(string filePath)
    {
      //move file to archive folder
      bool success = true;
      try {
        string sImportPath = FileImportSched.ImportPath;
        if(!Directory.Exists(sImportPath)) {
          FileImportSched.AddError(string.Format("A required folder was not found: {0}.", sImportPath));
          return false;
        }

        string sArchivePath = FileImportSched.ArchivePath;
        if(!Directory.Exists(sArchivePath)) {
          FileImportSched.AddError(string.Format("A required folder was not found: {0}.", sArchivePath));
          return false;
        }

        FileInfo fi = new FileInfo(filePath);
        // The archived name is the current local time as year, two-digit month, day, hour, minute
        // and second, three-digit milliseconds, an underscore and the original file name, in the
        // form yyyyMMddHHmmssfff_name.
        string sMoveToPath = Path.Combine(sArchivePath, string.Format("{0}{1}{2}{3}{4}{5}{6}_{7}", System.DateTime.Now.Year, System.DateTime.Now.Month.ToString().PadLeft(2, '0'), System.DateTime.Now.Day.ToString().PadLeft(2, '0'),
          System.DateTime.Now.Hour.ToString().PadLeft(2, '0'), System.DateTime.Now.Minute.ToString().PadLeft(2, '0'), System.DateTime.Now.Second.ToString().PadLeft(2, '0'), System.DateTime.Now.Millisecond.ToString().PadLeft(3, '0'),
          fi.Name));
        // The message is logged before the move is attempted, so it appears even when the move
        // then fails and an error follows.
        AddInfoMsg(string.Format("Archived file: {0}.\r\n", sMoveToPath));

        fi = null;
        try {
          // File.Move throws if the target already exists or the source cannot be moved; that
          // error is logged and makes the result false.
          System.IO.File.Move(filePath, sMoveToPath);
        } catch(Exception eeee) {
          AddError(string.Format("Error archiving file: {0}", eeee.Message));
          success = false;
        }
      } catch(Exception xxe) {
        AddError(string.Format("There was an error encountered while archiving the file. Error: {0}", xxe.Message));
        success = false;
      }
      return success;
    }

    /// <summary>
    /// Returns whether a company is resolved for the row, setting Company. When the schedule has a
    /// currentCompany, the row is not read. Otherwise the first mapping marked as company lookup is
    /// used: its ColumnSequence is a position in RowData (0 when blank, and an out-of-range
    /// position leaves the value empty) and its EntityField is the search field.
    /// </summary>
    public bool SetCompany(List<String> RowData) {
      string co = FileImportSched.currentCompany;
      if(string.IsNullOrEmpty(co)) {
        string lookup = "co";
        string lookupValue = "";
        SFileImportColumnMappingDetail CoLookupField = FileImportSched.ColumnMappings.Where(d => d.ColumnType.IsCoLookup.ToBool()).Take(1).SingleOrDefault();
        lookup = CoLookupField.EntityField;
        int x = 0;
        if(!string.IsNullOrEmpty(CoLookupField.ColumnSequence)) {
          x = CoLookupField.ColumnSequence.ToInt();
        }
        if(x >= 0 && x < RowData.Count) {
          lookupValue = RowData[x];
        }

        Hashtable ht = new Hashtable();
        ht.Add(lookup, lookupValue);
        List<CInfo> companies = CInfo.SearchCompanies(ht, false);
        // A search result is accepted only when exactly one company matches and its Status is not
        // "nolog" in any letter case; anything else leaves co empty, logs a warning and the line
        // is skipped.
        if(companies != null && companies.Count == 1 && !companies[0].Status.EqualsIgnoreCase("nolog")) {
          // Assigning Company works here because currentCompany is blank, so the Company getter
          // keeps the assigned value instead of reloading.
          Company = companies[0];
          co = Company.Co;
        }
        if(string.IsNullOrEmpty(co)) {
          Results.Add(new JobLoggerUtility("Company Code is blank, skipping line.", JobLoggerUtility.ProgressLogLevel.Warning));
          return false;
        }
      }

      if(string.IsNullOrEmpty(co)) {
        return false;
      }
      // Ensures Company matches co; the result reports whether a company could be loaded for that
      // key.
      if(Company == null || co != this.Company.Co) {
        Company = CInfo.GetByPrimaryKey(co);
      }
      return Company != null;
    }

    /// <summary>
    /// Pre-checks a row. The company part requires only that the mapped company column can be read
    /// from the row, or, with no company mapping, that the schedule has a currentCompany; the
    /// company value itself is not tested. The employee part requires a non-blank value in the
    /// primary employee lookup column, or in the secondary one when the primary is blank.
    /// </summary>
    public bool RowDataLookupsAreGood(List<string> RowData)
    {
      bool lookupsAreGood = true;

      try {
        SFileImportColumnMappingDetail companyColumn = FileImportSched.ColumnMappings.Where(d => d.ColumnType.IsCoLookup.ToBool()).FirstOrDefault();
        if(companyColumn != null) {
          // Columns are matched case-insensitively against EntityField, and FindIndex gives -1
          // when no header matches. Indexing RowData with -1 or past its end throws, which the
          // catch turns into a logged error and a false result.
          int fieldIndex = FileImportSched.Columns.FindIndex(delegate (string t) { return t.EqualsIgnoreCase(companyColumn.EntityField); });
          string lookupField = companyColumn.EntityField;
          string lookupValue = RowData[fieldIndex];
        } else {
          if(string.IsNullOrWhiteSpace(FileImportSched.currentCompany)) {
            lookupsAreGood = false;
          }
        }
      } catch(Exception e) {
        AddError(string.Format("Error finding Company Lookup: {0}.", e.Message));
        lookupsAreGood = false;
      }

      try {
        // The primary employee lookup is the first mapping flagged IsEeLookup; the secondary is
        // the next such mapping with a different EntityField. With no IsEeLookup mapping at all
        // this block throws, and the catch counts that as a failed lookup.
        var employeeColumn = FileImportSched.ColumnMappings.Where(d => d.ColumnType.IsEeLookup.ToBool()).FirstOrDefault();
        int fieldIndex = FileImportSched.Columns.FindIndex(delegate (string t) { return t.EqualsIgnoreCase(employeeColumn.EntityField); });
        var employeeSecondaryColumn = FileImportSched.ColumnMappings.Where(d => d.ColumnType.IsEeLookup.ToBool() && d.EntityField != employeeColumn.EntityField).FirstOrDefault();
        string lookupField = employeeColumn.EntityField;
        string lookupValue = RowData[fieldIndex];

        //try secondary EE lookup if available...
        if (string.IsNullOrWhiteSpace(lookupValue) && employeeSecondaryColumn != null) {
          int secondaryFieldIndex = FileImportSched.Columns.FindIndex(delegate (string t) { return t.EqualsIgnoreCase(employeeSecondaryColumn.EntityField); });
          lookupField = employeeSecondaryColumn.EntityField;
          lookupValue = RowData[secondaryFieldIndex];
        }

        if (string.IsNullOrWhiteSpace(lookupValue)) {
          lookupsAreGood = false;
        }
      }
      catch (Exception e) {
        AddError(string.Format("Error finding Employee Lookup: {0}.", e.Message));
        lookupsAreGood = false;
      }

      return lookupsAreGood;
    }

    /// <summary>
    /// Finds the row's employee by company plus one lookup field, using the same primary and
    /// secondary column rule as RowDataLookupsAreGood but with no try/catch, so a missing lookup
    /// column throws to the caller.
    /// </summary>
    public EInfo GetEmployee(List<String> RowData, bool returnNewEmployeeObject = false, bool IgnoreError = false)
    {
      EInfo result = null;

      // The company comes from GetCompany, which reads the row or the schedule, not from the
      // Company property.
      CInfo co = GetCompany(RowData);
      if(co == null) {
        FileImportSched.AddError("Company not found in Row.");
        return null;
      }
      var employeeColumn = FileImportSched.ColumnMappings.Where(d => d.ColumnType.IsEeLookup.ToBool()).FirstOrDefault();
      int fieldIndex = FileImportSched.Columns.FindIndex(delegate (string t) { return t.EqualsIgnoreCase(employeeColumn.EntityField); });

      var employeeSecondaryColumn = FileImportSched.ColumnMappings.Where(d => d.ColumnType.IsEeLookup.ToBool() && d.EntityField != employeeColumn.EntityField).FirstOrDefault();

      string lookupField = employeeColumn.EntityField;
      string lookupValue = RowData[fieldIndex];

      //try secondary EE lookup if available...
      if (string.IsNullOrWhiteSpace(lookupValue) && employeeSecondaryColumn != null) {
        int secondaryFieldIndex = FileImportSched.Columns.FindIndex(delegate (string t) { return t.EqualsIgnoreCase(employeeSecondaryColumn.EntityField); });
        lookupField = employeeSecondaryColumn.EntityField;
        lookupValue = RowData[secondaryFieldIndex];
      }

      // SocSecNo values are matched in dashed form, so undashed input is reformatted: "123456789"
      // becomes "123-45-6789". Shorter input is first right-padded with spaces to nine, so "12345"
      // becomes "123-45-    "; characters past the ninth are dropped by the substrings.
      if(lookupField.EqualsIgnoreCase(EInfo.DBFieldName.SocSecNo.ToString()) && !lookupValue.Contains('-')) {
        //when looking up SOCSEC, format with dashes as in db
        if(lookupValue.Length < 9) {
          lookupValue = lookupValue.PadRight(9, ' ');
        }
        lookupValue = string.Format("{0}-{1}-{2}", lookupValue.Substring(0, 3), lookupValue.Substring(3, 2), lookupValue.Substring(5, 4));
      }
      // EmpNo is matched as a six-character right-aligned value: "42" is left-padded to "    42".
      // PadLeft leaves longer values unchanged.
      if(lookupField.EqualsIgnoreCase(EInfo.DBFieldName.EmpNo.ToString()) && lookupValue.Length != 6) {
        lookupValue = lookupValue.PadLeft(6, ' ');
      }
      var ht = new Hashtable();
      ht.Add(EInfo.DBFieldName.Co.ToString(), co.Co);
      ht.Add(lookupField, lookupValue);

      List<EInfo> ees = EInfo.FindEmployee(ht, false);

      if(ees.Count > 1) {
        //multiple
        ees = ees.OrderByDescending(o => o.HireDate.ToDate()).ToList();
        result = ees[0];
      } else if(ees.Count == 1) {
        result = ees[0];
      }

      // Not found with both flags false logs an error and returns null; with IgnoreError true it
      // returns null silently; with returnNewEmployeeObject true it falls through to create a new
      // entity.
      if(! returnNewEmployeeObject && result == null && !IgnoreError) {
        FileImportSched.AddError(string.Format("Failed to locate employee by {0}!; Value: {1}", lookupField, lookupValue));
        return null;
      }

      if(returnNewEmployeeObject && result == null) {
        //employee was not found and we have a pre-populated key field, return new EInfo object with that key field: this will be used for imports of new employees
        result = EInfo.CreateEntity(true);
        result.Co = co.Co;
        // The new entity carries the company and the lookup value under the lookup field's name,
        // e.g. a formatted SocSecNo or padded EmpNo, ready for an importer adding new employees.
        result.SetProperty(lookupField, lookupValue);
      }

      return result;
    }

    /// <summary>
    /// Resolves the row's company without touching the Company property. A company lookup mapping
    /// takes priority, with its value read from the row by header position; without one, the
    /// schedule's currentCompany is searched by the Co field.
    /// </summary>
    public CInfo GetCompany(List<String> RowData)
    {
      CInfo result = null;

      SFileImportColumnMappingDetail companyColumn = FileImportSched.ColumnMappings.Where(d => d.ColumnType.IsCoLookup.ToBool()).FirstOrDefault();
      string lookupField = "";
      string lookupValue = "";
      if(companyColumn != null) {
        int fieldIndex = FileImportSched.Columns.FindIndex(delegate (string t) { return t.EqualsIgnoreCase(companyColumn.EntityField); });
        lookupField = companyColumn.EntityField;
        lookupValue = RowData[fieldIndex];
      } else {
        if(string.IsNullOrWhiteSpace(FileImportSched.currentCompany)) {
          AddError(string.Format("Error: No company lookup field is set in the column mappings or import schedule for lookup field ({0}), value ({1})", lookupField, lookupValue));
        } else {
          lookupField = CInfo.DBFieldName.Co.ToString();
          lookupValue = FileImportSched.currentCompany;
        }
      }

      var ht = new Hashtable();
      ht.Add(lookupField, lookupValue);

      List<CInfo> companies = CInfo.SearchCompanies(ht, false);

      // Exactly one match is required; none or several both log a not-found error and return null.
      if(companies.Count == 1) {
        result = companies[0];
      } else {
        FileImportSched.AddError(string.Format("Failed to locate company by {0}!; Value: {1}", lookupField, lookupValue));
      }

      return result;
    }

    /// <summary>
    /// Sends an HTML summary to the schedule's SendEmailSummaryTo addresses, from the
    /// NotificationEmail of the SSbInfo record for the company's SbGroupID. Without that address an
    /// error is logged and false is returned before the message is built.
    /// </summary>
    private bool SendEmailSummary()
    {
      bool success = true;
      string subject = "File Import Job Summary";
      string sCSS = string.Empty;
      string sFrom = string.Empty;
      StringBuilder sb = new StringBuilder();
      CInfo co = CInfo.GetByPrimaryKey(FileImportSched.currentCompany);
      SSbInfo sbInfo = SSbInfo.GetByPrimaryKey(co.SbGroupID);
      if(!String.IsNullOrEmpty(sbInfo.NotificationEmail)) {
        sFrom = sbInfo.NotificationEmail;
      } else {
        AddError("No Service Bureau notification From email is configured.");
        return false;
      }

      // An optional stylesheet, SBNotifications.css under the path registered as "Reports", is
      // inlined into a style element. The path value is used directly as a prefix, so it needs its
      // own trailing separator; a missing or empty file gives a mail without styles.
      SPath sp = SPath.GetByPrimaryKey("Reports");
      string stylesheet = string.Format("{0}SBNotifications.css", sp.Path);

      string strContents = string.Empty;
      if(File.Exists(stylesheet)) {
        using(StreamReader sr = new StreamReader(stylesheet)) {
          strContents = sr.ReadToEnd();
        }

        if(!String.IsNullOrEmpty(strContents)) {
          sCSS = String.Format("<style type=\"text/css\">{0}</style>", strContents);
        }
      }

      //build log data
      string tableDesc = FileImportSched.ColumnConfig.ImportType.Description;

      // Each value taken from data is HTML-encoded before it is placed inside markup.
      sb.Append(string.Format("Company: <b>{0} - {1}</b><br />", WebUtility.HtmlEncode(co.Co), WebUtility.HtmlEncode(co.Name)));
      sb.Append(string.Format("Description: <b>{0}</b><br />", WebUtility.HtmlEncode(FileImportSched.Description)));
      sb.Append(string.Format("Import Type: <b>{0}</b><br />", WebUtility.HtmlEncode(FileImportSched.ColumnMapping.ImportType.Description)));
      sb.Append(string.Format("File Format: <b>{0}</b><br />", WebUtility.HtmlEncode(Convert.ToString(FileImportSched.ColumnMapping.FileFormat))));
      sb.Append(string.Format("Import Config: <b>{0}</b><br />", WebUtility.HtmlEncode(!string.IsNullOrEmpty(FileImportSched.ColumnMapping.Description) ? string.Format("{0} ({1})", FileImportSched.ColumnMapping.Code, FileImportSched.Description) : FileImportSched.ColumnMapping.Code)));
      sb.Append(string.Format("Configuration ID: <b>{0}</b><br />", WebUtility.HtmlEncode(Convert.ToString(FileImportSched.Guidfield))));
      sb.Append(string.Format("Import File: <b>{0}</b><br />", WebUtility.HtmlEncode(FileImportSched.LastFile)));

      sb.Append("<br /><b>Actions</b><br />");
      if(Added == 0 && Ended == 0 && Updated == 0) {
        sb.Append("No records modified.<br /><br />");
      } else {
        if(Added > 0) {
          sb.Append(string.Format("{0} Items Added {1}<br />", WebUtility.HtmlEncode(tableDesc), Added.ToString()));
        }
        if(Ended > 0) {
          sb.Append(string.Format("{0} Items Ended {1}<br />", WebUtility.HtmlEncode(tableDesc), Ended.ToString()));
        }
        if(Updated > 0) {
          sb.Append(string.Format("{0} Items Updated {1}<br />", WebUtility.HtmlEncode(tableDesc), Updated.ToString()));
        }
        sb.Append("<br />");
      }

      // sCSS ends up holding the whole message content: the style element, the summary lines and,
      // appended next, any errors in red.
      sCSS += sb.ToString();

      StringBuilder sb2 = new StringBuilder();
      foreach(string e in FileImportSched.Errors) {
        sb2.Append(string.Format("<font color='red'>{0}</font><br />", WebUtility.HtmlEncode(e)));
      }

      if(!string.IsNullOrEmpty(sb2.ToString())) {
        sCSS += string.Format("<b><font color='red'>Errors Encountered</font></b><br />{0}", sb2.ToString());
      }

      string reportHeader = string.Format("<div class='subject'>{0}</div><br /><br />", subject);
      // Layout: subject heading, the message block, then a footer with the local run time.
      string myBody = string.Format("{0}<div class='message'>{1}</div><br /><br />", reportHeader, sCSS);
      myBody = myBody + string.Format("<div class='footer'>Run Date/Time: {0} </div>", System.DateTime.Now.ToString());

      // SmtpClient is created without a host, so its server settings come from the application's
      // mail configuration.
      SmtpClient smtp = new SmtpClient();
      MailMessage mailMessage = new MailMessage();
      mailMessage.IsBodyHtml = true;
      mailMessage.Subject = subject;
      mailMessage.From = new MailAddress(sFrom);
      mailMessage.Body = myBody;

      string sTo = FileImportSched.SendEmailSummaryTo;
      // Several recipients are separated by semicolons; blank entries, such as one after a
      // trailing semicolon, are skipped.
      if(sTo.Contains(';')) {
        //multiple
        string[] recipients = sTo.Split(';');
        foreach(string r in recipients) {
          if(!string.IsNullOrWhiteSpace(r))
            mailMessage.To.Add(r);
        }
      } else {
        mailMessage.To.Add(sTo);
      }

      // Only the send itself is guarded; a failure is logged and reported as false so
      // LogFileResults can add its own failure message.
      try {
        smtp.Send(mailMessage);
      } catch (Exception eee) {
        AddError(string.Format("Error sending summary email: {0}.", eee.Message));
        success = false;
      }
      return success;
    }
  }
}
