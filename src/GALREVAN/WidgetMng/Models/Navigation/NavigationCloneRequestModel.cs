/*
 * Carries the code that a cloned navigation is stored under.
 */
namespace GALREVAN.WidgetMng.Models.Navigation
{
    public class NavigationCloneRequestModel
    {
        public string Code { get; set; }
    }
}
