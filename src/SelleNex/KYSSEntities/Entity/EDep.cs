/*
 * Holds an employee's dependents and beneficiaries with their personal and address details, keyed
 * by Co, Id and DependentID and tied to a plan through einsID. EInsCoveredDep holds fields named
 * DependentID and EinsID for the periods of coverage.
 */
using System.Collections;
using System.Collections.Generic;

namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// A dependent or beneficiary of an employee, on an insurance plan (einsID).
    /// </summary>
    public class EDep : RPEntityBase
    {
        public enum DBFieldName
        {
            BankName,
            EmployeeGuid
        }

        #region Properties

        public string Co { get; set; }
        public string Id { get; set; }
        public string DependentID { get; set; }
        public string einsID { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Beneficiary { get; set; }
        public string BirthDate { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string Dependent { get; set; }
        public string EndDate { get; set; }
        public string FirstName { get; set; }
        public string Handicapped { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public string Relationship { get; set; }
        public string Sex { get; set; }
        public string Smoker { get; set; }
        public string Ssn { get; set; }
        public string StartDate { get; set; }
        public string State { get; set; }
        public string StudentStatus { get; set; }
        public string Telephone { get; set; }
        public string Zip { get; set; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Builds the instance with the constructor rather than through the base CreateEntity.
        /// </summary>
        public static EDep CreateEntity(bool isNew = true)
        {
            return new EDep();
        }

        /// <summary>
        /// Matches Co and Id without COLLATE NOCASE, so letter case follows the columns' collation,
        /// and returns every dependent of the employee, whatever its EndDate.
        /// </summary>
        public static List<EDep> GetList(string co, string id)
        {
            return GetList<EDep>("Co = @co AND Id = @id", new Hashtable { { "co", co }, { "id", id } });
        }

        public static string GetEntityName()
        {
            return nameof(EDep);
        }

        #endregion Methods
    }
}
