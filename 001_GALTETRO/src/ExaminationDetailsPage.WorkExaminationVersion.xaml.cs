/*
 * Shows one work examination as expandable groups of questions, bound to an ExaminationPageModel
 * built from the examination passed in. The constructor subscribes to a message that collapses the
 * finished group, then asks the page model to load the form version. Cell and control handlers
 * copy the user's answers into the bound ChoiceInfo or PictureView objects and apply a font size
 * stored in preferences. Confirming the back prompt clears the saved form progress and selected
 * data before the app returns to the work tab.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Plugin.Media.Abstractions;
using ImageCircle.Forms.Plugin.Abstractions;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExaminationDetailsPage : ContentPage
    {
        ExaminationPageModel pageModel;
        WorkExamination workExamination;

        public ExaminationDetailsPage(WorkExamination workExamination)
        {
            InitializeComponent();

            // The page itself is the subscriber. Only groups whose Key equals the sending group's
            // Key are collapsed.
            MessagingCenter.Subscribe<ExaminationGroup>(this, Constants.ExamItemCompleted, (sender) =>
            {
                foreach (var group in ExamListView.TemplatedItems.GetGroups())
                {
                    if (sender.Key == group.Key)
                        group.IsExpanded = false;
                }

            });

            this.workExamination = workExamination;
            pageModel = new ExaminationPageModel(workExamination);
            this.BindingContext = pageModel;
            this.Title = workExamination.WorkExaminationAnswerStateTitle;
            // Runs after BindingContext is set, so whatever the page model loads reaches views
            // that are already bound.
            pageModel.GetExaminationFormVersion();

        }

        protected override bool OnBackButtonPressed()
        {
            // The method returns true at once, so the system back action is always cancelled.
            // Leaving the page happens only if the user confirms in the async dialog.
            Device.BeginInvokeOnMainThread(async () =>
            {
                bool result = await DisplayAlert($"{UIResources.ConfirmTitle}", $"{UIResources.ExamAlertBackAction}", $"{UIResources.yesButtonTitle}", $"{UIResources.canceltButtonTitle}");

                if (result)
                {
                    // Setting both keys to null clears the saved form version and page number, so
                    // a later visit does not resume this examination.
                    Preferences.Set("ExaminationFormVersion", null);
                    Preferences.Set("ExaminationPageNumber", null);

                    App.EncryptionService.DeleteSelectedData();

                    App.Current.MainPage = new TabbedPageNavigationPage(TabbedPageNavigationPage.WorkPageName);                    
                }
            });
            return true;
        }

        async void OnFinishAction(object sender, EventArgs e)
        {
            var examGroupsObject = ExamListView.ItemsSource as List<ExaminationGroup>;

            // Takes the first expanded group. If no group is expanded, null is passed to the
            // mandatory check.
            var selectedGroup = examGroupsObject.Where(g => g.IsExpanded).FirstOrDefault();

            // If the open group's mandatory choices are not satisfied, the expansion state is left
            // unchanged.
            if (!pageModel.AreThereAnyMandatoryChoices(selectedGroup))
            {
                return;
            }

            else
            {
                // Flips every group. For example, with one group open and two closed, the open one
                // closes and the two closed ones open.
                foreach (var s in examGroupsObject)
                {
                    if (s.IsExpanded)
                        s.IsExpanded = false;
                    else
                        s.IsExpanded = true;
                }
            }

        }

        void OnMultipleCellBindingChanged(object sender, EventArgs e)
        {
            if (!(sender is ViewCell viewCell))
            {
                return;
            }

            if ((viewCell as ViewCell).FindByName("ChoiceLabel") is Label label && label.Text != null)
            {
                // The stored font size is converted to Int16 here, while the radio cell handler
                // converts the same setting to double.
                label.FontSize = Convert.ToInt16(Preferences.Get(Constants.ExamResultTableFontSizeKey, Constants.ExamResultTableFontSizeValue));
            }
        }
        void OnboolCellBindingChanged(object sender, EventArgs e)
        {
            if (!(sender is ViewCell viewCell))
            {
                return;
            }

            if ((viewCell as ViewCell).FindByName("ChoiceRadio") is BindableRadioGroup radioButtonGroup)
            {
                radioButtonGroup.FontSize = Convert.ToDouble(Preferences.Get(Constants.ExamResultTableFontSizeKey, Constants.ExamResultTableFontSizeValue));
            }
        }

        /// <summary>
        /// The integer e is the index of the selected radio button. Index 0 writes one pair of
        /// true/false constants and index 1 writes the other, while any other index leaves the
        /// choice as it was.
        /// </summary>
        void OnTrueOrFalseChanged(object sender, int e)
        {
            if (!(sender is BindableRadioGroup radioGroup))
            {
                return;
            }

            ChoiceInfo choice = radioGroup.BindingContext as ChoiceInfo;

            if (e == 0)
            {
                choice.TrueorFalse_tr_TR = Constants.TrueorFalse_tr_TRData;
                choice.TrueorFalse_en_US = Constants.TrueorFalse_en_USData;
            }

            if (e == 1)
            {
                choice.TrueorFalse_tr_TR = Constants.TrueorFalse_tr_TRData1;
                choice.TrueorFalse_en_US = Constants.TrueorFalse_en_USData2;
            }
        }


        public void OnMultiChoiceCheckChanged(object s, CheckedChangedEventArgs e)
        {
            var sender = s as Checkbox;
            ChoiceInfo multiChoiceValue = sender.BindingContext as ChoiceInfo;
            multiChoiceValue.MultiChoiceSelected = sender.Checked;
        }

        void OnCollectionViewPicturChecked(object sender, EventArgs e)
        {
            if (!(sender is Label label))
            {
                return;
            }

            PictureView pictureview = label.BindingContext as PictureView;

            // Cells whose picture question has no value keep their current background.
            if (pictureview.PictureQuestionValue == null)
                return;


            // One color marks questions with at least one picture, and the other marks questions
            // with zero pictures.
            if (pictureview.PictureQuestionValue.PictureCount > 0)
            {
                label.BackgroundColor = Color.FromRgba(12, 176, 140, 255);
            }
            else
            {
                label.BackgroundColor = Color.FromRgba(95, 207, 200, 255);
            }
        }
    }

}
