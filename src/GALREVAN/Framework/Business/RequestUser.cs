/*
 * Identifies the caller by user id and the user's own application.
 */
using System;

namespace GALREVAN.Framework.Business
{
    public class RequestUser
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
    }
}
