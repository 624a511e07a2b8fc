using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    public partial class ExaminationListingPage : ContentPage
    {
    }
}
