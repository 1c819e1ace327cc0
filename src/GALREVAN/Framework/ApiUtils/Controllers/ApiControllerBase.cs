/*
 * Runs controller work in one shape. ExecuteFunction reads the caller and the target application
 * from the request through the injected helper. It awaits the given function with both, then turns
 * the outcome into an HTTP answer, logging any exception before it answers.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.ApiUtils.Utils;
using GALREVAN.Framework.Business;

namespace GALREVAN.Framework.ApiUtils.Controllers
{
    public abstract class ApiControllerBase : ControllerBase
    {
        private readonly IHttpRequestHelper _httpRequestHelper;
        private readonly ILogger _logger;

        protected ApiControllerBase(IHttpRequestHelper httpRequestHelper, ILogger logger)
        {
            _httpRequestHelper = httpRequestHelper;
            _logger = logger;
        }

        /// <summary>
        /// Answers func's result with 200, wrapped unless it is a response already; an exception
        /// with 400 and its message.
        /// </summary>
        protected async Task<IActionResult> ExecuteFunction<T>(Func<RequestUser, Guid?, Task<T>> func)
        {
            try
            {
                // Header reading sits inside the try, so a malformed GUID header makes Guid.Parse
                // throw and the caller gets a 400 as well.
                var result = await func(_httpRequestHelper.GetUser(Request), _httpRequestHelper.GetApplicationId(Request));
                // A null result is wrapped too, giving 200 with null data.
                return Ok(result as Response ?? new ResponseObject<T> { Data = result });
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "{Message}", ex.Message);
                return BadRequest(new Response { Message = ex.Message });
            }
        }
    }
}
