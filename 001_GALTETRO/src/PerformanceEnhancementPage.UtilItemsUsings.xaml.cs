using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GALTETRO.Util;
using GALTETRO.Items;
using Plugin.Connectivity;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerformanceEnhancementPage : ContentPage
    {
    }
}
