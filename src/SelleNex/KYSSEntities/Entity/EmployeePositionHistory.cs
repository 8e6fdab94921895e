using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A period in which an employee held a position.
    /// </summary>
    public class EmployeePositionHistory : RPEntityBase
    {
        public string Co { get; set; }
        public string Id { get; set; }
        public string PositionCode { get; set; }
        public string Title { get; set; }
        public string EffectiveDate { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }
        public string Guidfield { get; set; }

        public static EmployeePositionHistory CreateEntity(bool setDefaults)
        {
            return CreateEntity<EmployeePositionHistory>(setDefaults);
        }

        public static List<EmployeePositionHistory> GetList(string co, string id)
        {
            return GetList<EmployeePositionHistory>("Co = @co COLLATE NOCASE AND Id = @id COLLATE NOCASE", new Hashtable { { "co", co }, { "id", id } });
        }

        /// <summary>
        /// Takes the employee and the position the employee holds now.
        /// </summary>
        public void SetEmployeeCurrentValues(EInfo employee)
        {
            Co = employee.Co;
            Id = employee.Id;
            PositionCode = employee.PositionCode;
            Title = employee.Title;
        }

        /// <summary>
        /// Takes the position's values; a blank one replaces the current value only with includeBlank.
        /// </summary>
        public void SetPositionValues(CPosition position, bool includeBlank)
        {
            if (includeBlank || !string.IsNullOrEmpty(position.PositionCode))
            {
                PositionCode = position.PositionCode;
            }
            if (includeBlank || !string.IsNullOrEmpty(position.Title))
            {
                Title = position.Title;
            }
        }
    }
}
