using GALTETRO.Controls;
using GALTETRO.Controls.DataTemplates;
using GALTETRO.Controls.TaskTemplates;
using GALTETRO.Utils;
using GALTETRO.ViewModels;
using GALTETRO.ViewModels.Evaluation;
using SkiaSharp.Views.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EvaluationResultDetailsPage : ContentPage
    {
    }
}
