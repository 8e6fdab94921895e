namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One eligibility change of an employee (DbVer00003, DbVer00034): what changed, from which
    /// status and date to which, by which rule and calendar entry.
    /// </summary>
    public class EEmployeeEligibilityLog : RPEntityBase
    {
        public string Co { get; set; }
        public string Id { get; set; }
        public string EligibilityType { get; set; }
        public string ItemCode { get; set; }
        public string PriorStatus { get; set; }
        public string ItemStatus { get; set; }
        public string EffectiveDate { get; set; }
        public string EventDate { get; set; }
        public string Guidfield { get; set; }
        public string EligibilityGuid { get; set; }
        public string PriorDate { get; set; }
        public string CalendarId { get; set; }

        public static EEmployeeEligibilityLog CreateEntity(bool setDefaults)
        {
            return CreateEntity<EEmployeeEligibilityLog>(setDefaults);
        }
    }
}
