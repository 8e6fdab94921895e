using System.Collections;
using System.Collections.Generic;
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's report tree nodes; ContextID ties a node to one company's Guidfield.
    /// </summary>
    public class M3_TNode : M3EntityBase<M3_TNode, TNode>
    {
        public enum DBFieldName
        {
            Name,
            Type
        }

        #region Properties

        public string NodeID { get; set; }
        public string ParentNodeID { get; set; }
        public string NodeTypeID { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
        public string Sequence { get; set; }

        protected override string CompanyFilter => "ContextID = @co COLLATE NOCASE";

        #endregion Properties

        /// <summary>
        /// The M3 company's report nodes under the folder labelled so (any folder when empty).
        /// </summary>
        public static List<M3_TNode> GetReportsByCompany(string co, string reportFolderLabel)
        {
            return Query<M3_TNode>(TNode.ReportsByCompanySql, new Hashtable { { "co", co }, { "folder", reportFolderLabel ?? "" } }, ConnectionName);
        }
    }
}
