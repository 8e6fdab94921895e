using System.Linq;
using System.Xml.Linq;

namespace SelleNex.JobProcessors.JobHelpers.FSET
{
    /// <summary>
    /// Reads child elements of the acknowledgement and data exchange files.
    /// </summary>
    public static class XmlUtility
    {
        /// <summary>
        /// The first child of that name, or null (also for a null parent). With exactName the
        /// name must match with its namespace (none), else its local name is enough.
        /// </summary>
        public static XElement GetChildNode(XElement parent, string name, bool exactName)
        {
            return parent?.Elements().FirstOrDefault(x => exactName ? x.Name == name : x.Name.LocalName == name);
        }

        /// <summary>
        /// The value of the first child of that local name, or null when there is none.
        /// </summary>
        public static string ReadNode(XElement parent, string name)
        {
            return GetChildNode(parent, name, false)?.Value;
        }
    }
}
