/*
 * Code-behind for a Xamarin.Forms page whose constructor just loads its compiled XAML layout.
 */
using FreshMvvm;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportsPage : ContentPage
    {
        public ReportsPage()
        {
            // Builds the XAML-declared controls, so named elements stay null until this call
            // returns.
            InitializeComponent();
        }
    }
}
