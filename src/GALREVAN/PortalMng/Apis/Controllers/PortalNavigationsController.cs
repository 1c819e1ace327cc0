/*
 * ASP.NET Core API controller for creating, reading, updating, deleting, cloning and code-checking
 * portal navigation entries, each scoped to an application. Every action passes a lambda to the
 * base class's ExecuteFunction, which supplies the request user and an optional application id,
 * and returns whatever ExecuteFunction produces. Inside each lambda the application id falls back
 * to the user's own ApplicationId. All storage goes through IPortalNavigationService, and results
 * are mapped from PortalNavigationEntity to NavigationResponseModel before being returned.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using GALREVAN.Framework.ApiUtils.Controllers;
using GALREVAN.Framework.ApiUtils.Utils;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common;
using GALREVAN.WidgetMng.Business;
using GALREVAN.WidgetMng.Entities;
using GALREVAN.WidgetMng.Models.Navigation;
using GALREVAN.Framework.ApiUtils.Responses;

namespace GALREVAN.PortalMng.Apis.Controllers
{
    /// <summary>
    /// Both routes map to the same actions, so each endpoint answers with or without the "api/"
    /// prefix under the same version segment.
    /// </summary>
    [ApiVersion("1.0")]
    [Route("v{api-version:apiVersion}/portal/navigations")]
    [Route("api/v{api-version:apiVersion}/portal/navigations")]
    [ApiController]
    public class PortalNavigationsController : ApiControllerBase
    {
        /// <summary>
        /// Every data access in the controller goes through this service; each call passes the
        /// resolved application id first.
        /// </summary>
        private readonly IPortalNavigationService _portalNavigationService;
        /// <summary>
        /// The request helper and logger are not used here directly; they are handed to
        /// ApiControllerBase.
        /// </summary>
        public PortalNavigationsController(IPortalNavigationService portalNavigationService,
                                        IHttpRequestHelper httpRequestHelper,
                                        ILogger<PortalNavigationsController> logger
            ) : base(httpRequestHelper, logger)
        {
            _portalNavigationService = portalNavigationService;
        }

        /// <summary>
        /// Lay danh sach navigation
        /// </summary>
        /// <param name="fullTextSearch"></param>
        /// <param name="type"></param>
        /// <param name="page"></param>
        /// <param name="size"></param>
        /// <param name="sort"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        [HttpGet]
        [ProducesResponseType(typeof(ResponsePagination<NavigationResponseModel>), 200)]
        public virtual async Task<IActionResult> GetAll([FromQuery] string fullTextSearch,
                                                        [FromQuery] string type,
                                                        [FromQuery] int page = 1,
                                                        [FromQuery] int size = 20,
                                                        [FromQuery] string sort = "",
                                                        [FromQuery] string filter = "{ }")
        {
            // The query is built from the filter JSON first, and the explicit query-string values
            // are then written over it.
            var response = await ExecuteFunction(
                    async (RequestUser user, Guid? applicationId) =>
                    {
                        // An application id supplied by ExecuteFunction takes precedence; only
                        // when it is null is the caller's own ApplicationId used.
                        var appId = applicationId ?? user.ApplicationId;
                        var queryParams = JsonConvert.DeserializeObject<PortalNavigationQueryModel>(filter);
                        // These assignments follow deserialization, so they overwrite same-named
                        // values from the filter JSON. For example, if filter sets a page size of
                        // 5 but size is omitted, the default 20 is still applied.
                        queryParams.Sort = sort;
                        queryParams.PageSize = size;
                        queryParams.CurrentPage = page;
                        queryParams.Type = type;
                        // The search text is assigned only when it is non-empty, so an empty or
                        // missing query value leaves any search text from the filter JSON in
                        // place.
                        if (!string.IsNullOrEmpty(fullTextSearch))
                        {
                            queryParams.FullTextSearch = fullTextSearch;
                        }

                        var results = await _portalNavigationService.GetAllAsync(appId, queryParams);
                        return results.AutoMap<PortalNavigationEntity, NavigationResponseModel>();
                    }
                );
            return response;
        }
        
        /// <summary>
        /// Tim navigation
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpGet("{id}")]
        [ProducesResponseType(typeof(ResponseObject<NavigationResponseModel>), 200)]
        public virtual async Task<IActionResult> GetByIdAsync(Guid id)
        {
            var response = await ExecuteFunction(
                            async (user, applicationId) =>
                            {
                                var appId = applicationId ?? user.ApplicationId;
                                // The found entity is mapped directly, with no not-found check in
                                // this action.
                                var result = await _portalNavigationService.FindAsync(appId, id);
                                return result.AutoMap<PortalNavigationEntity, NavigationResponseModel>();
                            }
                        );
            return response;
        }


        /// <summary>
        /// Tạo navigation
        /// </summary>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPost]
        [ProducesResponseType(typeof(ResponseObject<NavigationResponseModel>), 200)]
        public virtual async Task<IActionResult> Create([FromBody] NavigationRequestModel model)
        {
            var response = await ExecuteFunction(
                async (actor, applicationId) =>
                {
                    var appId = applicationId ?? actor.ApplicationId;
                    // Create uses GetIgnoreNullMapper to build a new entity from the request,
                    // while Update uses GetMapper to write onto a stored entity.
                    var mapper = AutoMapperUtils.GetIgnoreNullMapper<NavigationRequestModel, PortalNavigationEntity>();
                    var navigation = mapper.Map<NavigationRequestModel, PortalNavigationEntity>(model);
                    // This is assigned after mapping, so the resolved application id replaces any
                    // value the mapper may have copied from the request.
                    navigation.ApplicationId = appId;

                    // Create, Update and Clone all persist through SaveAsync; the actor is passed
                    // along with the entity.
                    var nav = await _portalNavigationService.SaveAsync(appId, navigation, actor);
                    return nav.AutoMap<PortalNavigationEntity, NavigationResponseModel>();
                }
            );
            return response;
        }

        /// <summary>
        /// Lưu thay đổi navigation
        /// </summary>
        /// <param name="id"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPut("{id}")]
        [ProducesResponseType(typeof(ResponseObject<NavigationResponseModel>), 200)]
        public virtual async Task<IActionResult> Update(Guid id, [FromBody] NavigationRequestModel model)
        {
            var response = await ExecuteFunction(
                async (actor, applicationId) =>
                {
                    var appId = applicationId ?? actor.ApplicationId;
                    // The stored entity is loaded first so that fields absent from the request
                    // model keep their saved values. A missing entity throws ArgumentException
                    // with the message "NavigationNotFound" before any mapping happens.
                    var item = await _portalNavigationService.FindAsync(appId, id);
                    if (item == null)
                    {
                        throw new ArgumentException("NavigationNotFound");
                    }
                    var mapper = AutoMapperUtils.GetMapper<NavigationRequestModel, PortalNavigationEntity>();
                    // This overload maps into the loaded instance instead of creating a new one,
                    // so the entity keeps its stored state apart from the mapped fields.
                    item = mapper.Map(model, item);
                    // The route id is set after mapping, so it wins over any Id the mapper may
                    // have written and the save targets the loaded record.
                    item.Id = id;

                    var nav = await _portalNavigationService.SaveAsync(appId, item, actor);
                    return nav.AutoMap<PortalNavigationEntity, NavigationResponseModel>();
                }
            );
            return response;
        }

        /// <summary>
        /// Xóa navigation
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [HttpDelete("{id}")]
        [ProducesResponseType(typeof(ResponseDelete), 200)]
        public virtual async Task<IActionResult> Delete(Guid id)
        {
            var response = await ExecuteFunction(
                async (actor, applicationId) =>
                {
                    var appId = applicationId ?? actor.ApplicationId;
                    // The value returned by DeleteAsync is turned into the delete response through
                    // CreateResponseDeleteModel.
                    var nav = await _portalNavigationService.DeleteAsync(appId, id, actor);
                    return nav.CreateResponseDeleteModel();
                }
            );
            return response;
        }

        /// <summary>
        /// Kiểm tra navigation có tồn tại trong hệ thống hay chưa
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        [HttpGet("{code}/is-available")]
        [ProducesResponseType(typeof(ResponseObject<bool>), 200)]
        public virtual async Task<IActionResult> CheckCodeAvailable(string code)
        {
            var response = await ExecuteFunction(
                async (actor, applicationId) =>
                {
                    var appId = applicationId ?? actor.ApplicationId;
                    // The service's availability result is returned as-is, with no mapping.
                    return await _portalNavigationService.IsCodeAvailable(appId, code);
                }
            );
            return response;
        }

        /// <summary>
        /// Tạo bản sao navigation.
        /// </summary>
        /// <returns></returns>
        [HttpPost("clone/{id}")]
        [ProducesResponseType(typeof(ResponseObject<NavigationResponseModel>), 200)]
        public virtual async Task<IActionResult> Clone(Guid id, [FromBody] NavigationCloneRequestModel navigationCloneRequestModel)
        {
            var response = await ExecuteFunction(
                async (actor, applicationId) =>
                {
                    var appId = applicationId ?? actor.ApplicationId;
                    // The source navigation is loaded within the same application; if it is
                    // missing, this throws the same "NavigationNotFound" error as Update.
                    var item = await _portalNavigationService.FindAsync(appId, id);
                    if (item == null)
                    {
                        throw new ArgumentException("NavigationNotFound");
                    }

                    // The loaded source entity is reused as the copy. Clearing its Id and
                    // replacing its Code means SaveAsync receives the source's other fields
                    // without the source's id, unlike Update, which keeps the route id.
                    item.Id = Guid.Empty;
                    // The new code comes only from the request body; this action does not call
                    // IsCodeAvailable itself.
                    item.Code = navigationCloneRequestModel.Code;

                    var nav = await _portalNavigationService.SaveAsync(appId, item, actor);

                    return nav.AutoMap<PortalNavigationEntity, NavigationResponseModel>();

                }
            );
            return response;
        }
    }
}
