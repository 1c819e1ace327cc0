/*
 * Holds one stored navigation, scoped by ApplicationId. The creator fields are set on insert, and
 * the nullable modifier fields only on update.
 */
using System;

namespace GALREVAN.WidgetMng.Entities
{
    public class PortalNavigationEntity
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
        public Guid CreatedByUserId { get; set; }
        public DateTime CreatedOnDate { get; set; }
        public Guid? LastModifiedByUserId { get; set; }
        public DateTime? LastModifiedOnDate { get; set; }
    }
}
