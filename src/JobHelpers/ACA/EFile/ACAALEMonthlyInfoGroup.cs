/*
 * Holds the five string values of an ALE member's monthly information group for XML output,
 * leaving out the relief code when it is empty, and copies its values into another type through
 * As<T>.
 */
using SelleNex.KYSSEntities.Entity;
using System;
using System.Reflection;

namespace SelleNex.JobProcessors.JobHelpers.ACA.EFile
{
    public class ACAALEMonthlyInfoGroup
    {
        public string MinEssentialCvrOffrCd { get; set; }
        public string ALEMemberFTECnt { get; set; }
        public string TotalEmployeeCnt { get; set; }
        public string AggregatedGroupInd { get; set; }
        public string ALESect4980HTrnstReliefCd { get; set; }

        public bool ShouldSerializeALESect4980HTrnstReliefCd()
        {
            return !string.IsNullOrEmpty(ALESect4980HTrnstReliefCd);
        }

        public T As<T>()
        {
            var t = typeof(T);
            var instance = Activator.CreateInstance(t);

            if (t.BaseType != null)
            {
                var props = t.BaseType.GetProperties();


                foreach (var p in props)
                {
                    if (p.CanWrite)
                    {
                        // Each value is read from this object through a property of T's base type,
                        // so this object must be an instance of that type or GetValue throws;
                        // read-only properties are skipped.
                        p.SetValue(instance, p.GetValue(this, null), null);
                    }
                }
            }

            return (T)instance;
        }
    }
}
