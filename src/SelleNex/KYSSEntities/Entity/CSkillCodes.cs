namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A company's skill code.
    /// </summary>
    public class CSkillCodes : RPEntityBase
    {
        public enum DBFieldName
        {
            Skillcode
        }

        public static string GetEntityName()
        {
            return nameof(CSkillCodes);
        }
    }
}
