// Stand-in for a sign-in service: there is none here, so request headers carry what a sign-in
// token would (the user's id and the user's application), and one more header names the
// application the request is for.
using System;
using Microsoft.AspNetCore.Http;
using GALREVAN.Framework.Business;

namespace GALREVAN.Framework.ApiUtils.Utils
{
    public class HttpRequestHelper : IHttpRequestHelper
    {
        public RequestUser GetUser(HttpRequest request)
        {
            return new RequestUser
            {
                Id = ReadGuid(request, "X-User-Id") ?? Guid.Empty,
                ApplicationId = ReadGuid(request, "X-User-Application-Id") ?? Guid.Empty
            };
        }

        public Guid? GetApplicationId(HttpRequest request)
        {
            return ReadGuid(request, "X-Application-Id");
        }

        private static Guid? ReadGuid(HttpRequest request, string header)
        {
            string value = request.Headers[header];
            return string.IsNullOrEmpty(value) ? null : Guid.Parse(value);
        }
    }
}
