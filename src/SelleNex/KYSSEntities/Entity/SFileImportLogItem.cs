using System;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// One action of a file import on one item of an employee, as written to the import's log.
    /// </summary>
    public class SFileImportLogItem
    {
        /// <summary>
        /// What was done to the record. The importers name each action in several ways; every name
        /// stands for one of Added (a new record), Updated (a record changed), Ended (a record
        /// end-dated) or ImportFaiure (nothing done), and ToString gives that one name.
        /// </summary>
        public sealed class ItemAction
        {
            public static readonly ItemAction Added = new ItemAction("Added");
            public static readonly ItemAction Updated = new ItemAction("Updated");
            public static readonly ItemAction Ended = new ItemAction("Ended");
            public static readonly ItemAction ImportFaiure = new ItemAction("ImportFaiure");

            public static readonly ItemAction Add = Added;
            public static readonly ItemAction New = Added;
            public static readonly ItemAction INSERT = Added;
            public static readonly ItemAction CreateNewSuccess = Added;
            /// <summary>
            /// A new tax row written.
            /// </summary>
            public static readonly ItemAction U = Added;
            public static readonly ItemAction Update = Updated;
            public static readonly ItemAction UPDATE = Updated;
            public static readonly ItemAction UpdateSuccess = Updated;
            public static readonly ItemAction Change = Updated;
            public static readonly ItemAction Modify = Updated;
            /// <summary>
            /// An end-date change.
            /// </summary>
            public static readonly ItemAction E = Ended;
            public static readonly ItemAction Delete = Ended;

            private readonly string _name;

            private ItemAction(string name)
            {
                _name = name;
            }

            public override string ToString()
            {
                return _name;
            }
        }

        public SFileImportLogItem(ItemAction action, string co, string id, string entityDescription, string itemCode, string fieldName, string fieldValue, string effectiveDate)
        {
            Action = action;
            Co = co;
            Id = id;
            EntityDescription = entityDescription;
            ItemCode = itemCode;
            FieldName = fieldName;
            FieldValue = fieldValue;
            EffectiveDate = effectiveDate;
        }

        #region Properties

        public ItemAction Action { get; set; }
        public string Co { get; set; }
        public string Id { get; set; }
        public string EntityDescription { get; set; }
        public string ItemCode { get; set; }
        public string FieldName { get; set; }
        public string FieldValue { get; set; }
        public string EffectiveDate { get; set; }

        #endregion Properties

        /// <summary>
        /// The line of the import log, e.g. "Added Rate 'REG' on employee 1 in company C1: Rate/Salary = 20/0, effective 1/1/2026".
        /// </summary>
        public override string ToString()
        {
            var item = string.IsNullOrEmpty(ItemCode) ? "" : $" '{ItemCode}'";
            var field = string.IsNullOrEmpty(FieldName) ? "" : $": {FieldName} = {FieldValue}";
            return $"{Action} {EntityDescription}{item} on employee {(Id ?? "").Trim()} in company {(Co ?? "").Trim()}{field}, effective {EffectiveDate}";
        }
    }
}
