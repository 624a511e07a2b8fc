/*
 * Describes one menu entry: its title, image source and target page name.
 */
namespace GALTETRO
{
    public class MenuItems
    {
        public string Title { get; set; }
        public string ImageSource { get; set; }
        public string PageName { get; set; }
    }
}
