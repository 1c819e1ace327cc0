/*
 * Holds the navigation fields Code, Name and Type, without id or audit fields.
 */
namespace GALREVAN.WidgetMng.Models.Navigation
{
    public class NavigationRequestModel
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Type { get; set; }
    }
}
