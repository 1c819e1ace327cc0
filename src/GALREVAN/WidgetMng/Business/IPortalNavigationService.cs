/*
 * Declares the navigation operations: paged listing, lookup by id, save, delete and a code check.
 * Each takes the application id first. The writes also take the acting user, and delete hands back
 * the removed id and name.
 */
using System;
using System.Threading.Tasks;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Business;
using GALREVAN.WidgetMng.Entities;
using GALREVAN.WidgetMng.Models.Navigation;

namespace GALREVAN.WidgetMng.Business
{
    /// <summary>
    /// Every call stays inside the application it is given.
    /// </summary>
    public interface IPortalNavigationService
    {
        Task<ResponsePagination<PortalNavigationEntity>> GetAllAsync(Guid appId, PortalNavigationQueryModel query);
        Task<PortalNavigationEntity> FindAsync(Guid appId, Guid id);
        Task<PortalNavigationEntity> SaveAsync(Guid appId, PortalNavigationEntity entity, RequestUser actor);
        Task<(Guid Id, string Name)> DeleteAsync(Guid appId, Guid id, RequestUser actor);
        Task<bool> IsCodeAvailable(Guid appId, string code);
    }
}
