namespace SelleNex.KYSSEntities.Entity
{
    /// <summary>
    /// How many checks an employee was paid in one month, and their gross.
    /// </summary>
    public class EmployeeCheckCount
    {
        public string Id { get; set; }
        public int Year { get; set; }
        public int Month { get; set; }
        public int PayPeriods { get; set; }
        public double Gross { get; set; }
    }
}
