using GALTETRO.Infrastructure;
using GALTETRO.Infrastructure.Enum;
using GALTETRO.Pages.Templates;
using GALTETRO.Queries;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExaminationListingPage : ContentPage
    {
    }
}
