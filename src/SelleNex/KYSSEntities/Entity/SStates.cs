/*
 * Maps state rows, each a code and a name, and offers a lookup by name and a list of all states.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A state: its two-letter code and its name.
    /// </summary>
    public class SStates : RPEntityBase
    {
        public string State { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Matches on the Name column, not on the State code.
        /// </summary>
        public static SStates GetByName(string name)
        {
            return GetByColumn<SStates>(nameof(Name), name);
        }

        /// <summary>
        /// No filter and no parameters, so every state row is listed.
        /// </summary>
        public static List<SStates> GetList()
        {
            return GetList<SStates>("", new Hashtable());
        }
    }
}
