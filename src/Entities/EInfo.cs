namespace Entities
{
    /// <summary>
    /// An employee of a company (table EInfo).
    /// </summary>
    public class EInfo
    {
        public string co { get; set; }
        public string id { get; set; }
    }
}
