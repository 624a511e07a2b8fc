/*
 * Content page whose layout comes entirely from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AssignAssignmentPage : ContentPage
	{
		public AssignAssignmentPage ()
		{
			// Without this call, the XAML controls never load.
			InitializeComponent ();
		}
	}
}
