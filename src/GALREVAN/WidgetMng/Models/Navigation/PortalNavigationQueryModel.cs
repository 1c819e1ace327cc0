/*
 * Filters, page and sort for GetAllAsync; each empty string skips its filter, and an empty Sort
 * means Code.
 */
namespace GALREVAN.WidgetMng.Models.Navigation
{
    public class PortalNavigationQueryModel
    {
        public string FullTextSearch { get; set; }
        public string Type { get; set; }
        public int CurrentPage { get; set; }
        public int PageSize { get; set; }
        public string Sort { get; set; }
    }
}
