/*
 * A Xamarin.Forms page whose constructor only loads its XAML layout, compiled at build time.
 */
using GALTETRO.Common.Services.Models;
using FreshMvvm;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EvaluationResultDetailsPage : ContentPage
	{
		public EvaluationResultDetailsPage ()
		{
			// Builds the XAML-declared controls, so named elements stay null until this call.
			InitializeComponent ();


        }
	}
}
