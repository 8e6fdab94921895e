namespace Entities
{
    /// <summary>
    /// One change to an employee's accrual, recorded by a process (table EAccrHist).
    /// </summary>
    public class EAccrHist
    {
        public string Guidfield { get; set; }
        public string co { get; set; }
        public string id { get; set; }
        public string bcode { get; set; }
        public int process { get; set; }
    }
}
