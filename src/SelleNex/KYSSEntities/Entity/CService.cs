using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A service that a company subscribes to (ACA, …) at a level, from its start date to its
    /// end date (open when empty).
    /// </summary>
    public class CService : RPEntityBase
    {
        public enum DBFieldName
        {
            Service,
            ServiceGroup
        }

        public string Co { get; set; }
        public string Service { get; set; }
        public string ServiceLevel { get; set; }
        public string StartDate { get; set; }
        public string EndDate { get; set; }

        public static string GetEntityName()
        {
            return nameof(CService);
        }

        public static List<CService> GetByCompany(string co)
        {
            return GetList<CService>("Co = @co COLLATE NOCASE", new Hashtable { { "co", co } });
        }

        /// <summary>
        /// The company's subscription to the service on the date, or a new entity when it has none.
        /// </summary>
        public static CService GetService(string co, string service, DateTime date)
        {
            var parameters = new Hashtable { { "co", co }, { "service", service }, { "date", date.Date } };
            return GetList<CService>("Co = @co COLLATE NOCASE AND Service = @service COLLATE NOCASE AND date(StartDate) <= date(@date) AND (IFNULL(EndDate, '') = '' OR date(EndDate) >= date(@date))", parameters).FirstOrDefault() ?? new CService();
        }
    }
}
