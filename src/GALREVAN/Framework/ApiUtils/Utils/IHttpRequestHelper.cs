/*
 * Reads the calling user and the optional target application id from an HTTP request.
 */
using System;
using Microsoft.AspNetCore.Http;
using GALREVAN.Framework.Business;

namespace GALREVAN.Framework.ApiUtils.Utils
{
    public interface IHttpRequestHelper
    {
        RequestUser GetUser(HttpRequest request);
        Guid? GetApplicationId(HttpRequest request);
    }
}
