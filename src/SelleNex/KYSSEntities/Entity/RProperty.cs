namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// The property set of a report node.
    /// </summary>
    public class RProperty : RPEntityBase
    {
        public string NodeID { get; set; }
        public string LastChangeUser { get; set; }

        public static RProperty GetByPrimaryKey(string nodeId)
        {
            return GetByColumn<RProperty>(nameof(NodeID), nodeId);
        }
    }
}
