/*
 * Code-behind for an evaluation result page that passes its work to the page model held in
 * BindingContext. On iOS, the cell binding handlers measure label and radio button text through
 * the ITextMeter dependency service and set each ViewCell's height to fit, then force a relayout.
 * The button, radio and editor handlers read the row's AssesmentViewModel from the sender's
 * BindingContext and execute the matching page model command. Failures in the async handlers and
 * on the back button are shown through the page model's global alert, tagged with the page name
 * and handler.
 */
using System;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EvaluationResultDetailsPage : ContentPage
    {
        /// <summary>
        /// This is null unless BindingContext is an EvaluationResultDetailsPageModel, and every
        /// handler below dereferences it without a check.
        /// </summary>
        private EvaluationResultDetailsPageModel pageModel => BindingContext as EvaluationResultDetailsPageModel;

        /// <summary>
        /// Clearing the selection right after a tap keeps the tapped row from staying highlighted.
        /// </summary>
        private void ListTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

        async void OnGroupHeaderCellBindingContextChanged(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    ViewCell viewCell = (ViewCell)sender;
                    var instructionlabel = viewCell.View.FindByName<Label>("InstructionLabel");
                    // The height is the measured text height at the page width plus 15 of padding,
                    // and a null label text is measured as an empty string.
                    viewCell.Height = DependencyService.Get<ITextMeter>().MeasureTextSize(instructionlabel.Text ?? "", this.Width, instructionlabel.FontSize) + 15;
                    // Without ForceUpdateSize the list would keep the old row height after the
                    // binding has been applied.
                    viewCell.ForceUpdateSize();
                }
            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "OnGroupHeaderCellBindingContextChanged(Page)");
            }
        }

        async void OnRadioCellBindingChanged(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    double newSize = 0;
                    ViewCell viewCell = (ViewCell)sender;
                    var radioGroup = viewCell.View.FindByName<BindableRadioGroup>("ChoiceRadiofillinblanks");
                    foreach (CustomRadioButton customRadioButton in radioGroup.Items)
                    {
                        // Each option adds its own measured height plus 15, so three options that
                        // each measure 20 give a total of 105.
                        newSize = newSize + DependencyService.Get<ITextMeter>().MeasureTextSize(customRadioButton.Text ?? "", this.Width, customRadioButton.FontSize) + 15;
                    }

                    // Equal heights are skipped to avoid needless relayouts, and a zero total, as
                    // with no items, leaves the cell's height unchanged.
                    if (viewCell.Height != newSize && newSize != 0)
                    {
                        viewCell.Height = newSize;
                        viewCell.ForceUpdateSize();
                    }
                }
            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "OnRadioCellBindingChanged(Page)");
            }
        }
        protected override bool OnBackButtonPressed()
        {
            try
            {
                base.OnBackButtonPressed();
                pageModel.BackCommand.Execute("");
            }
            catch (Exception ex)
            {
                pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "OnBackButtonPressed(Page)");
            }
            // Returning true always consumes the back press, so navigation happens only through
            // BackCommand.
            return true;
        }

        void SubmitButtonClicked(object sender, EventArgs e)
        {
            var button = (Button)sender;
            // The button's BindingContext is the row's AssesmentViewModel, which becomes the
            // command parameter.
            var context = (AssesmentViewModel)button.BindingContext;
            pageModel.SubmitFeedbackCommand.Execute(context);
        }

        async void EvaluationAgreeDisagreeChanged(object sender, int e)
        {
            try
            {
                var button = (CustomRadioButton)sender;
                var context = (AssesmentViewModel)button.BindingContext;
                // Convert.ToBoolean maps an index of 0 to false and any other index to true, and
                // the command runs only when that value changes or on the first selection while
                // IsFirst is still set.
                if (pageModel.EvaluationAgreeDisagree != Convert.ToBoolean(context.SelectedIndex) || pageModel.IsFirst)
                {
                    pageModel.IsFirst = false;
                    pageModel.EvaluationAgreeDisagree = Convert.ToBoolean(context.SelectedIndex);
                    pageModel.EvaluationSelectedCommand.Execute(context);
                }
            }
            catch (Exception ex)
            {
                await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "ONmAgreeornotchanged(Page)");
            }
        }

        void RemarksTextChanged(object sender, TextChangedEventArgs e)
        {
            if (e.NewTextValue != null && e.OldTextValue != null)
            {
                // This fires only when the old or new text is blank after trimming, so "ok" to
                // "ok!" is ignored while "" to "o" and "o" to "" both trigger it.
                if (e.NewTextValue.Trim().Length <= 0 || e.OldTextValue.Trim().Length <= 0)
                {
                    var editor = (Editor)sender;
                    var context = (AssesmentViewModel)editor.BindingContext;
                    pageModel.RemarksTextChangedCommand.Execute(context);
                }
            }
        }
    }
}
