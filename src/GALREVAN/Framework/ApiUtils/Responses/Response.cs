namespace GALREVAN.Framework.ApiUtils.Responses
{
    /// <summary>
    /// Base of every answer; on its own it is the error body, carrying the error's message.
    /// </summary>
    public class Response
    {
        public string Message { get; set; }
    }
}
