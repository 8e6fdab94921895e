namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A node of the report tree; ContextID ties it to one company's Guidfield.
    /// </summary>
    public class TNode : RPEntityBase
    {
        public string NodeID { get; set; }
        public string ContextID { get; set; }

        public static TNode GetByPrimaryKey(string nodeId)
        {
            return GetByColumn<TNode>(nameof(NodeID), nodeId);
        }
    }
}
