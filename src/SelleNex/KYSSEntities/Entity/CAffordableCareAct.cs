namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's ACA settings: how affordability and full time are measured, how often
    /// affordability is calculated (E every payroll, ML the month's last payroll) and its offers.
    /// </summary>
    public class CAffordableCareAct : RPEntityBase
    {
        public string Co { get; set; }
        public string OfferMethod { get; set; }
        public string AffordabilityCalcMethod { get; set; }
        public string AffordabilityCalcFreq { get; set; }
        public string FTECalcType { get; set; }
        public string OfferQualifying { get; set; }
        public string OfferPercent { get; set; }
        public string OfferTransition { get; set; }
        public string OfferQOTransition { get; set; }
        public string MemberOfAggregateGroup { get; set; }
        public string AuthoritativeTransmitter { get; set; }
        public string PrintBlank1095Page2 { get; set; }

        /// <summary>
        /// How the ACA forms reach the company: Print (or empty), DocumentsPortal or
        /// DocumentsPortal+ (the employees' forms each to the portal as well).
        /// </summary>
        public string FormsDeliveryMethod { get; set; }

        public static CAffordableCareAct GetByPrimaryKey(string co)
        {
            return GetByColumn<CAffordableCareAct>(nameof(Co), co);
        }
    }
}
