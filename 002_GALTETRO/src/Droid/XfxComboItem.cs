/*
 * An entry of the two-column combo box list; XfxTwoComboBoxFilter matches the typed text against
 * its Code.
 */
namespace GALTETRO.Droid
{
    public class XfxComboItem : Java.Lang.Object
    {
        public string Code { get; set; }
    }
}
