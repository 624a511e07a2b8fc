/*
 * Builds the page from its XAML, then empties its toolbar so no toolbar items show.
 */
using GALTETRO.Helpers;
using FreshMvvm;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GALTETRO
{
	public partial class EvaluationResultDetailsPage : ContentPage
	{
		#region Evaluation Result Details Page

		public EvaluationResultDetailsPage ()
		{
			InitializeComponent ();
			// Clearing comes after InitializeComponent so items declared in the XAML are removed
			// too.
			this.ToolbarItems.Clear ();
		}

		#endregion
	}
}
