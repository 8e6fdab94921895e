using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.Utility
{
    /// <summary>
    /// Fills the values of a company and a calendar entry into the SQL of a verification test.
    /// </summary>
    public static class ParameterMapUtility
    {
        /// <summary>
        /// Replaces each @Name in the SQL that names a column of the calendar entry (first) or of
        /// the company with that value as an SQL literal ("@CalendarId" becomes '…'); other
        /// @names stay as they are.
        /// </summary>
        public static string ReplaceCompanyCalendarParameters(string sql, CInfo company, CCalendar calendar)
        {
            return Regex.Replace(sql, @"@(\w+)", match =>
            {
                var name = match.Groups[1].Value;
                var entity = new RPEntityBase[] { calendar, company }.FirstOrDefault(e => e != null && IsColumn(e, name));
                if (entity == null)
                {
                    return match.Value;
                }
                return "'" + entity.GetProperty(name).Replace("'", "''") + "'";
            });
        }

        private static bool IsColumn(RPEntityBase entity, string name)
        {
            var property = entity.GetType().GetProperty(name, BindingFlags.IgnoreCase | BindingFlags.Public | BindingFlags.Instance);
            return property != null && property.DeclaringType != typeof(RPEntityBase) || entity.HasField(name);
        }
    }
}
