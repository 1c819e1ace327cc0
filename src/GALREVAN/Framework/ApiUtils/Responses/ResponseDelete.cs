/*
 * Answers a delete with the removed record's id and name.
 */
using System;

namespace GALREVAN.Framework.ApiUtils.Responses
{
    public class ResponseDelete : Response
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
