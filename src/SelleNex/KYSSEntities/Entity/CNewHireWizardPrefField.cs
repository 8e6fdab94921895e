
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A field of a company's New Hire Wizard preferences: whether a new hire must have it, and its default.
    /// </summary>
    public class CNewHireWizardPrefField : RPEntityBase
    {
        #region Properties

        public string Co { get; set; }
        public string Section { get; set; }
        public string FieldName { get; set; }
        public string Required { get; set; }
        public string DefaultValue { get; set; }

        #endregion Properties
    }
}
