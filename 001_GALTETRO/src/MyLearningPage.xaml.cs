/*
 * Forwards the learning page's taps and selections to its page model. Each handler reads the page
 * model from the BindingContext, clears the control's selection and passes the chosen item to a
 * page-model command. Any exception goes to the page model's GlobalAlert, which shows the message
 * and logs it under a page-plus-handler label. The hardware back button is sent to the page
 * model's BackCommand.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyLearningPage : ContentPage
    {
        /// <summary>
        /// This is null until the BindingContext is a MyLearningPageModel, and every handler below
        /// reads it.
        /// </summary>
        MyLearningPageModel PageModel
        {
            get { return this.BindingContext as MyLearningPageModel; }
        }

        public MyLearningPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            try
            {
                PageModel.BackCommand.Execute("");
            }
            catch (Exception ex)
            {
                System.Diagnostics.Debug.WriteLine(ex);
                return false;
            }
            // Returning true tells Xamarin.Forms the press is handled, so its default back
            // navigation does not run and going back is left to BackCommand.
            return true;
        }

        /// <summary>
        /// Handles ListView taps, and setting SelectedItem to null after the command runs keeps the
        /// tapped row from staying highlighted.
        /// </summary>
        private async void SubDocumentsListTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                PageModel.ItemTappedCommand.Execute(e.Item);
                ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                // The label joins PageName with the handler name so the logged error shows which
                // handler failed.
                await PageModel.GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, IsCatch: true, FunctionName: PageModel.PageName + "SubDocumentsListTapped(Page)");
            }
        }
        public async void DocumentsListTapped(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var previousItem = e.PreviousSelection;
                // FirstOrDefault plus the as cast yields null when the selection is empty or the
                // item is not a SubDocumentManagement.
                var item = e.CurrentSelection.FirstOrDefault() as SubDocumentManagement;
                // Clearing the selection raises SelectionChanged again with an empty selection, so
                // this handler runs a second time with item null, and this check keeps that run
                // from clearing again.
                if (MyLearningList.SelectedItem != null)
                {
                    MyLearningList.SelectedItem = null;
                }
                // This list uses ItemTappedCommand, the same command as the ListView handler,
                // while the three section handlers below use ItemDocumentTappedCommand.
                if (item != null)
                    PageModel.ItemTappedCommand.Execute(item);
            }
            catch (Exception ex)
            {
                await PageModel.GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, IsCatch: true, FunctionName: PageModel.PageName + "DocumentsListTapped");
            }
        }
        /// <summary>
        /// The mandatory, recommended and popular handlers repeat the steps of DocumentsListTapped
        /// and differ only in which control they clear and in their log label.
        /// </summary>
        public async void MandatoryItemsSelected(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var previousItem = e.PreviousSelection;
                var item = e.CurrentSelection.FirstOrDefault() as SubDocumentManagement;
                if (Mandatory.SelectedItem != null)
                {
                    Mandatory.SelectedItem = null;
                }
                if (item != null)
                    PageModel.ItemDocumentTappedCommand.Execute(item);
            }
            catch (Exception ex)
            {
                await PageModel.GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, IsCatch: true, FunctionName: PageModel.PageName + "MandatoryItemsSelected");
            }
        }
        public async void RecommendItemsSelected(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var previousItem = e.PreviousSelection;
                var item = e.CurrentSelection.FirstOrDefault() as SubDocumentManagement;
                if (Recommended.SelectedItem != null)
                {
                    Recommended.SelectedItem = null;
                }
                if (item != null)
                    PageModel.ItemDocumentTappedCommand.Execute(item);
            }
            catch (Exception ex)
            {
                await PageModel.GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, IsCatch: true, FunctionName: PageModel.PageName + "RecommendItemsSelected");
            }
        }
        public async void PopularItemsSelected(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                var previousItem = e.PreviousSelection;
                var item = e.CurrentSelection.FirstOrDefault() as SubDocumentManagement;
                if (Popular.SelectedItem != null)
                {
                    Popular.SelectedItem = null;
                }
                if (item != null)
                    PageModel.ItemDocumentTappedCommand.Execute(item);
            }
            catch (Exception ex)
            {
                // The label names PopularItemsSelected so logged errors can be told apart from the
                // other two sections.
                await PageModel.GlobalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, PageModel, IsCatch: true, FunctionName: PageModel.PageName + "PopularItemsSelected");
            }
        }



    }
}
