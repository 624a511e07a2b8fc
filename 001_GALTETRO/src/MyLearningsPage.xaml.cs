/*
 * Builds the page from compiled XAML bindings; the only logic here clears a list entry's selection
 * when it is tapped, so no highlight remains.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyLearningsPage : ContentPage
	{
        public MyLearningsPage()
		{
            // Loads the XAML, which creates the controls and attaches ListItemTapped to the list's
            // ItemTapped event.
            InitializeComponent();
        }

        private void ListItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                ((ListView)sender).SelectedItem = null; //un highlights the item
            }
            catch (Exception)
            {
                //added to avoid background crash if user clicks same item multiple times   
            }
        }
    }
}
