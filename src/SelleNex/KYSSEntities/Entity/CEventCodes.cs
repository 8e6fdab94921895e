
/*
 * Maps a company's event code row onto the shared entity base with plain Co and EventCode
 * properties, and gives the entity a fixed name.
 */
namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An event code of a company.
    /// </summary>
    public class CEventCodes : RPEntityBase
    {
        public enum DBFieldName
        {
            Eventcode
        }

        #region Properties

        public string Co { get; set; }
        public string EventCode { get; set; }

        #endregion Properties

        public static string GetEntityName()
        {
            return nameof(CEventCodes);
        }
    }
}
