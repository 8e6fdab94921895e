using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// An employee's latest SSN verification: its date and the verification code (0 verified).
    /// </summary>
    public class EEVS : RPEntityBase
    {
        public string Co { get; set; }
        public string Id { get; set; }
        public string Guidfield { get; set; }
        public string EVSDate { get; set; }
        public string EVSResult { get; set; }

        /// <summary>
        /// The company's verification rows, or the one employee's when an id is given.
        /// </summary>
        public static List<EEVS> GetList(string co, string id)
        {
            return GetList<EEVS>("Co = @co COLLATE NOCASE AND (@id = '' OR Id = @id)", new Hashtable { { "co", co }, { "id", id ?? "" } });
        }

        public static EEVS CreateEntity(bool isNew)
        {
            return new EEVS();
        }
    }
}
