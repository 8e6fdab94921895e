namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The database's options row; DBVersionNumber holds the version of the last update script
    /// that ran whole.
    /// </summary>
    public class dboptions : RPEntityBase
    {
        public enum DBFieldName
        {
            DBVersionNumber
        }
    }
}
