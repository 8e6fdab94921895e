using System.Linq;
using System.IO;

using Ionic.Zip;

namespace SelleNex.JobProcessors.JobHelpers
{
    /// <summary>
    /// Unpacks zip archives with DotNetZip.
    /// </summary>
    public class ZipUtility
    {
        public static void Decompress(FileInfo fi, string outputDir)
        {
            // Create the output directory if it doesn't exist
            if (!Directory.Exists(outputDir))
            {
                Directory.CreateDirectory(outputDir);
            }

            // ExtractAll throws if a target file already exists, since no overwrite option is set.
            using (ZipFile zip = new ZipFile(fi.FullName))
            {
                // Extract all files from the ZIP archive to the specified directory
                zip.ExtractAll(outputDir);
            }
        }


    }
}
