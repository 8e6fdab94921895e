using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSSQL
{
    /// <summary>
    /// A SELECT statement built from its fields, its source and its conditions (joined by AND),
    /// with the values of its parameters. ToString gives the SQL.
    /// </summary>
    public class SQLSelectQuery
    {
        private readonly List<string> _conditions = new List<string>();

        public SQLSelectQuery(string fields, string from)
        {
            Fields = fields;
            From = from;
        }

        public string Fields { get; set; }
        public string From { get; set; }
        public Hashtable Parameters { get; } = new Hashtable();

        /// <summary>
        /// Adds a condition and, when named, the value of its parameter.
        /// </summary>
        public void AddCondition(string condition, string parameter = null, object value = null)
        {
            _conditions.Add(condition);
            if (parameter != null)
            {
                Parameters[parameter] = value;
            }
        }

        public override string ToString()
        {
            return $"SELECT {Fields} FROM {From}" + (_conditions.Count == 0 ? "" : " WHERE " + string.Join(" AND ", _conditions));
        }
    }
}
