/*
 * Builds one instance of every type in the DbUpdates namespace of the running assembly, in
 * reflection order with no sorting, so each such type needs a public parameterless constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;


namespace SelleNex.JobProcessors
{
    public class DatabaseVersionFactory
    {
        public static List<DbVerBase> GetVersionScripts()
        {
            var asm = Assembly.GetExecutingAssembly();

            var list = asm.GetTypes().Where(a => a.Namespace == "SelleNex.JobProcessors.DbUpdates").ToList();

            var processors = new List<DbVerBase>();


            foreach (var item in list)
            {
                var proc = System.Activator.CreateInstance(item) as DbVerBase;
                processors.Add(proc);
            }


            return processors;
        }
    }
}
