/*
 * Carries one page of items with its page number, page size and the unpaged total count.
 */
using System.Collections.Generic;

namespace GALREVAN.Framework.ApiUtils.Responses
{
    public class ResponsePagination<T> : Response
    {
        public List<T> Data { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        public int TotalCount { get; set; }
    }
}
