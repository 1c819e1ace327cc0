/*
 * Implements the navigation operations over WidgetMngDbContext, filtering each query by the given
 * application id. SaveAsync chooses insert or update by whether Id is empty and stamps the audit
 * fields. DeleteAsync reuses FindAsync, so it removes only rows of that application.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Business;
using GALREVAN.WidgetMng.Entities;
using GALREVAN.WidgetMng.Models.Navigation;

namespace GALREVAN.WidgetMng.Business
{
    public class PortalNavigationService : IPortalNavigationService
    {
        private readonly WidgetMngDbContext _context;

        public PortalNavigationService(WidgetMngDbContext context)
        {
            _context = context;
        }

        public async Task<ResponsePagination<PortalNavigationEntity>> GetAllAsync(Guid appId, PortalNavigationQueryModel query)
        {
            // The application filter comes first, so the filters, sort and count below stay within
            // it.
            var navigations = _context.PortalNavigations.AsNoTracking().Where(x => x.ApplicationId == appId);
            if (!string.IsNullOrEmpty(query.Type))
            {
                navigations = navigations.Where(x => x.Type == query.Type);
            }
            if (!string.IsNullOrEmpty(query.FullTextSearch))
            {
                navigations = navigations.Where(x => x.Code.Contains(query.FullTextSearch) || x.Name.Contains(query.FullTextSearch));
            }

            // A field name, with '-' before it for descending order; empty orders by Code.
            var sort = string.IsNullOrEmpty(query.Sort) ? "Code" : query.Sort;
            // The field is looked up case-insensitively on the entity and its declared name is
            // used. For example, "-name" trims to "name" and sorts by Name, and an unknown field
            // throws SortFieldNotFound.
            var field = typeof(PortalNavigationEntity).GetProperty(sort.TrimStart('-'), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)?.Name
                ?? throw new ArgumentException("SortFieldNotFound");
            var ordered = sort.StartsWith('-')
                ? navigations.OrderByDescending(x => EF.Property<object>(x, field))
                : navigations.OrderBy(x => EF.Property<object>(x, field));

            // Pages count from one: page 2 of size 2 skips 2 rows and takes the next 2. TotalCount
            // counts the filtered query without paging, so three matches give 3 on any page.
            return new ResponsePagination<PortalNavigationEntity>
            {
                Data = await ordered.Skip((query.CurrentPage - 1) * query.PageSize).Take(query.PageSize).ToListAsync(),
                CurrentPage = query.CurrentPage,
                PageSize = query.PageSize,
                TotalCount = await navigations.CountAsync()
            };
        }

        /// <summary>
        /// Read untracked, so that a caller may change the entity and save it as a new one.
        /// </summary>
        public Task<PortalNavigationEntity> FindAsync(Guid appId, Guid id)
        {
            return _context.PortalNavigations.AsNoTracking().FirstOrDefaultAsync(x => x.ApplicationId == appId && x.Id == id);
        }

        public async Task<PortalNavigationEntity> SaveAsync(Guid appId, PortalNavigationEntity entity, RequestUser actor)
        {
            // The application comes from the argument and overrides whatever the entity carried.
            entity.ApplicationId = appId;
            // An empty Id means a new row with a fresh id and creator stamps; any other Id updates
            // every column of that row.
            if (entity.Id == Guid.Empty)
            {
                entity.Id = Guid.NewGuid();
                entity.CreatedByUserId = actor.Id;
                entity.CreatedOnDate = DateTime.UtcNow;
                _context.Add(entity);
            }
            else
            {
                entity.LastModifiedByUserId = actor.Id;
                entity.LastModifiedOnDate = DateTime.UtcNow;
                _context.Update(entity);
            }
            await _context.SaveChangesAsync();
            return entity;
        }

        public async Task<(Guid Id, string Name)> DeleteAsync(Guid appId, Guid id, RequestUser actor)
        {
            // FindAsync filters by application, so an id of another application throws
            // NavigationNotFound just as an unknown id does.
            var entity = await FindAsync(appId, id) ?? throw new ArgumentException("NavigationNotFound");
            _context.Remove(entity);
            await _context.SaveChangesAsync();
            return (entity.Id, entity.Name);
        }

        public async Task<bool> IsCodeAvailable(Guid appId, string code)
        {
            // Rows of other applications do not count, so a code used elsewhere stays available.
            return !await _context.PortalNavigations.AnyAsync(x => x.ApplicationId == appId && x.Code == code);
        }
    }
}
