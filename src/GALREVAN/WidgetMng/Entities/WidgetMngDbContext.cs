/*
 * Exposes stored navigations to Entity Framework Core; its options are passed in by the caller.
 */
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.WidgetMng.Entities
{
    public class WidgetMngDbContext : DbContext
    {
        public WidgetMngDbContext(DbContextOptions<WidgetMngDbContext> options) : base(options)
        {
        }

        public DbSet<PortalNavigationEntity> PortalNavigations { get; set; }
    }
}
