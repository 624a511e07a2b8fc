/*
 * Adds a parameterless constructor that creates the page from its build-time compiled XAML layout.
 */
using GALTETRO.Pages;
using GALTETRO.ViewModels.Children;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EvaluationResultDetailsPage
    {
        public EvaluationResultDetailsPage()
        {
            // Creates the XAML-declared controls, which stay null until this runs.
            InitializeComponent();
        }
    }
}
