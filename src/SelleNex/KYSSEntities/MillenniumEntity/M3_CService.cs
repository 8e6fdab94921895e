using System.Collections.Generic;
using System.Linq;
using SelleNex.KYSSEntities.Entity;

namespace SelleNex.KYSSEntities.MillenniumEntity
{
    /// <summary>
    /// M3's company services.
    /// </summary>
    public class M3_CService : M3EntityBase<M3_CService, CService>
    {
        /// <summary>
        /// The company's services, and those of the template company that it lacks.
        /// </summary>
        public static List<RPEntityBase> ConvertTable(string remoteCo, CInfo templateCompany)
        {
            var services = ConvertTable(remoteCo);
            var names = services.Select(s => s.GetPropertySafe(nameof(CService.DBFieldName.Service))).ToList();
            services.AddRange(CService.GetByCompany(templateCompany.Co).Where(s => !names.Contains(s.GetPropertySafe(nameof(CService.DBFieldName.Service)))).Select(s =>
            {
                s.CurrentEntityState = EntityState.New;
                return (RPEntityBase)s;
            }));
            return services;
        }
    }
}
