namespace Entities
{
    /// <summary>
    /// One job step of a service (table SServiceDetail), queued in seq order.
    /// </summary>
    public class SServiceDetail
    {
        public string jobClass { get; set; }
        public int seq { get; set; }
        public string props { get; set; }
    }
}
