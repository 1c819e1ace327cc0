/*
 * Wraps a single result as Data beside the inherited Message.
 */
namespace GALREVAN.Framework.ApiUtils.Responses
{
    public class ResponseObject<T> : Response
    {
        public T Data { get; set; }
    }
}
