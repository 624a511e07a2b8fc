/*
 * Entry that EntryRendererDroid (002) draws as a plain EditText; it uses only Entry's own members.
 */
using Xamarin.Forms;

namespace GALTETRO
{
    public class XfxEntry : Entry
    {
    }
}
