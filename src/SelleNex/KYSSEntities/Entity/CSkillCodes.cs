
/*
 * Holds a company's skill code in Co and SkillCode, names the Skillcode column in DBFieldName, and
 * returns the class name, via nameof, as the entity name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A skill code of a company.
    /// </summary>
    public class CSkillCodes : RPEntityBase
    {
        public enum DBFieldName
        {
            Skillcode
        }

        #region Properties

        public string Co { get; set; }
        public string SkillCode { get; set; }

        #endregion Properties

        public static string GetEntityName()
        {
            return nameof(CSkillCodes);
        }
    }
}
