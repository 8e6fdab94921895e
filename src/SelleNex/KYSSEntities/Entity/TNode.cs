using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A node of the report tree; ContextID ties it to one company's Guidfield. A report's node
    /// sits under a folder node whose Label names when it runs (Every Payroll, …).
    /// </summary>
    public class TNode : RPEntityBase
    {
        /// <summary>
        /// The report nodes of the company @co under a folder labelled @folder (any folder when
        /// @folder is empty); the same in the M3 database.
        /// </summary>
        public const string ReportsByCompanySql = @"SELECT n.rowid AS __rowid, n.* FROM TNode n
            JOIN CInfo c ON n.ContextID = c.Guidfield COLLATE NOCASE
            LEFT JOIN TNode f ON f.NodeID = n.ParentNodeID COLLATE NOCASE
            WHERE c.Co = @co COLLATE NOCASE AND (@folder = '' OR f.Label = @folder)
            ORDER BY n.Sequence, n.rowid";

        #region Properties

        public string NodeID { get; set; }
        public string ContextID { get; set; }
        public string ParentNodeID { get; set; }
        public string NodeTypeID { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
        public string Sequence { get; set; }
        public string LastChangeUser { get; set; }

        #endregion Properties

        #region Methods

        public static TNode GetByPrimaryKey(string nodeId)
        {
            return GetByColumn<TNode>(nameof(NodeID), nodeId);
        }

        public static TNode CreateEntity(bool isNew)
        {
            return new TNode();
        }

        public static List<TNode> GetReportsByCompany(string co, string reportFolderLabel)
        {
            return Query<TNode>(ReportsByCompanySql, new Hashtable { { "co", co }, { "folder", reportFolderLabel ?? "" } });
        }

        /// <summary>
        /// The company's report of that label under the folder, or a new node when it has none.
        /// </summary>
        public static TNode GetReport(string co, string reportFolderLabel, string label)
        {
            return GetReportsByCompany(co, reportFolderLabel).Find(n => n.Label == label) ?? new TNode();
        }

        #endregion Methods
    }
}
