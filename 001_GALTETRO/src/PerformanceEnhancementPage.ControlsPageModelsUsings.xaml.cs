using GALTETRO.Controls;
using GALTETRO.PageModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PerformanceEnhancementPage : ContentPage
    {
    }
}
