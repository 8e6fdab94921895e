using Microsoft.Extensions.Logging;

namespace Entities
{
    /// <summary>
    /// The logger that entity code writes to while a job runs; null when no job runs.
    /// </summary>
    public static class AmbientLogger
    {
        public static ILogger Current { get; set; }
    }
}
