/*
 * Shows one evaluation result alongside its evaluation and module, with the page bound to itself
 * so the XAML can read the three read-only properties. The constructor stores the three objects
 * and hides the re-upload button when feedback is already recorded. The re-upload handler asks for
 * confirmation and checks connectivity. It then calls the network provider, and only on success
 * updates the local database, shows a toast and closes the page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GALTETRO.Services.Networking;
using GALTETRO.Services.Persistence;
using GALTETRO.Models.BusinessEntities.ModuleEvaluation;
using GALTETRO.Models.TransferModels.ModuleEvaluation.Responses;
using GALTETRO.Models.BusinessEntities.Modules;
using GALTETRO.ValueConverters;
using GALTETRO.Pages;
using GALTETRO.Pages.Dialogs;
using Plugin.Connectivity;

namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EvaluationResultDetailsPage : ContentPage
    {
        private Evaluation _evaluationDetail;
        private Module _moduleDetail;
        private EvaluationRecipientResult _result;

        public EvaluationResultDetailsPage(EvaluationRecipientResult result, Evaluation evalDetail, Module module)
        {
            // All three arguments are required; any null throws before InitializeComponent runs.
            if (evalDetail == null || result == null || module == null)
                throw new ArgumentException("Parameter cannot be set null");

            InitializeComponent();
            _evaluationDetail = evalDetail;
            _moduleDetail = module;
            _result = result;

            // Binding to the page itself exposes Result, EvaluationDetail and ModuleDetail to the
            // XAML bindings.
            BindingContext = this;

            // Only the value 1 hides the button; any other value leaves it as the XAML defines it.
            if (result.IsFeedbackGiven == 1)
            {
                reUploadFeedback.IsVisible = false;
            }
        }

        public EvaluationRecipientResult Result { get { return _result; } }

        public Evaluation EvaluationDetail { get { return _evaluationDetail; } }

        public Module ModuleDetail { get { return _moduleDetail; } }

        protected override bool OnBackButtonPressed()
        {
            // Returning false leaves the back press unhandled, so default back navigation still
            // happens.
            return false;
        }

        private async void FeedbackTextView_Focused(object sender, FocusEventArgs e)
        {
            // Scrolls the text view to the start of its scroll view before switching the editor to
            // its focused visual state.
            await feedbackContainerScrollView.ScrollToAsync(feedbackTextView, ScrollToPosition.Start, true);
            VisualStateManager.GoToState(feedbackEditor, "Focused");
        }

        private async void FeedbackTextView_Unfocused(object sender, FocusEventArgs e)
        {
            // Moves the text view back to zero offset over 250 ms.
            await feedbackTextView.TranslateTo(0, 0, 250);
            VisualStateManager.GoToState(feedbackEditor, "Unfocused");
        }

        private async void reUploadFeedback_Clicked(object sender, EventArgs e)
        {
            var answer = await DisplayAlert("Confirm", "Upload your feedback again?", "Yes", "No");
            if (answer)
            {
                if (CrossConnectivity.Current.IsConnected)
                {
                    bool isSucccessful = false;
                    // The local record is changed only after the server call returns true.
                    if (await EvaluationNetworkProvider.UpdateFeedbackGiven(Result.ModuleID, Result.ModuleEvalID, Result.LecturerID))
                    {
                        isSucccessful = true;
                    }
                    else
                    {
                        isSucccessful = false;
                    }

                    if (isSucccessful)
                    {
                        await EvaluationDB.UpdateEvaluationRecipientResult(Result.ModuleEvalID, Result.ModuleID, Result.LecturerID);
                        var toast = DependencyService.Get<IToast>();
                        await toast.Show("Feedback Uploaded");
                        await Navigation.PopAsync();
                    }
                    else
                    {
                        var toast = DependencyService.Get<IToast>();
                        await toast.Show("Failed to upload feedback. Please try again");
                    }
                }
                else
                {
                    // When offline, no request is made and only the no-connection alert is shown.
                    GALTETRO.MainPage.View.ShowNoConnectionAlert();
                }
            }
            else
            {
                return;
            }
        }
    }
}
