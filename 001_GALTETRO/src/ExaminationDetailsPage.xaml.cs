/*
 * Turns control events on an exam screen into changes to the bound page model's chosenAnswers list
 * and its AssessmentQueAns rows. The multiple-choice and agree-style checkbox handlers keep a
 * rule: the "not applicable" choice and the other choices exclude each other. After each change
 * they rebuild AssessmentQueAns so the list redraws. The true/false and fill-in-the-blank radio
 * handlers replace any earlier pick for the same question with a record read from
 * App.OfflineDataAccessManager. The page model is reached only through BindingContext, so it must
 * be an ExaminationDetailsPageModel before any handler fires. Exceptions in the async handlers
 * surface as alerts tagged with the page name and the handler name.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

using Xamarin.Forms.Xaml;


namespace GALTETRO
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExaminationDetailsPage : ContentPage
    {

        #region Constructors

        /// <summary>
        /// InitializeComponent must run first, because the controls declared in the compiled XAML
        /// don't exist until it does.
        /// </summary>
        public ExaminationDetailsPage()
        {        
            InitializeComponent();
        }

        #endregion

        #region Private Variables and Properties

        /// <summary>
        /// Casts BindingContext on every read. It throws InvalidCastException for a context of
        /// another type and yields null when the context is unset.
        /// </summary>
        private ExaminationDetailsPageModel pageModel
        {
            get
            {
                return (ExaminationDetailsPageModel)BindingContext;
            }
        }

        #endregion

        #region function overriden

        /// <summary>
        /// Runs the base handler and then hands navigation to the page model's BackCommand.
        /// Returning true tells Xamarin.Forms the press is handled, so the page is not popped by
        /// the framework.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            // Any exception from the command is swallowed, so the press still counts as handled.
            try
            {
                pageModel.BackCommand.Execute("");
            }
            catch (Exception ex)
            {
            }
            return true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        #endregion

       
        #region Events

        /// <summary>
        /// On iOS a tap flips the row's MultiChoiceSelected flag directly, and also
        /// AgreeOrNotChecked when the row is "not applicable". On every platform the selection is
        /// then cleared, so no row stays highlighted and the same row can be tapped again.
        /// </summary>
        private async void ListItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    AssesmentViewModel assesment = e.Item as AssesmentViewModel;
                    assesment.MultiChoiceSelected = !assesment.MultiChoiceSelected;
                    // ToLower makes the match case-insensitive, so "Not Applicable" matches too.
                    if(assesment.ChoiceText.ToLower().Equals("not applicable"))
                    {
                        assesment.AgreeOrNotChecked = !assesment.AgreeOrNotChecked;
                    } 
                }
                 ((ListView)sender).SelectedItem = null;
            }
            catch (Exception ex)
            {
                // The handler name is appended to pageName so the alert records where the error
                // was raised.
                await pageModel.globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "ListItemTapped(Page)");
            }
        }

        private void RadioButtonClicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Clearing the selection right away means the same row raises the event again when it is
        /// selected again.
        /// </summary>
        private void MultipleChoiceListSelected(object sender, SelectedItemChangedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }

       
        /// <summary>
        /// Keeps chosenAnswers in step with a multiple-choice checkbox. Checking a normal choice
        /// adds its stored record once and unchecks the "not applicable" row. Checking "not
        /// applicable" drops every other pick. Unchecking removes all entries with that row's
        /// ChoiceId.
        /// </summary>
        private async void OnMultiChoiceCheckChanged(object sender, object e)
        {
            try
            {
               
                AssesmentViewModel viewModel = (AssesmentViewModel)((Checkbox)sender).BindingContext;
                if (viewModel != null)
                {

                    // A copy of the rows, so they can be edited and then handed back as a new
                    // collection.
                    var listOfAnswers = new List<AssesmentViewModel>(pageModel.AssessmentQueAns);

                    // Get the Tapped
                    if (((Checkbox)sender).Checked)
                    {
                        if (!viewModel.ChoiceText.ToLower().Equals("not applicable"))
                        {
                            // Duplicate guard: the record is added only when no chosen answer has
                            // this ChoiceId. For example, a second Checked event for choice 7 adds
                            // nothing.
                            if (pageModel.chosenAnswers!=null && pageModel.chosenAnswers.Where(c => c.ChoiceId == viewModel.ChoiceId).ToList()?.Count == 0)
                            {
                                // Loads the stored answer for this schedule, question, choice and
                                // user, takes the first match, and marks it chosen with the row's
                                // Choice.
                                var answerTick = App.OfflineDataAccessManager.GetQuestionAnswerDetailByChoiceId(viewModel.AssessmentScheduleId,
                                                                          viewModel.QuestionBankId,
                                                                          viewModel.ChoiceId.Value,
                                                                          viewModel.UserId)
                                                    .FirstOrDefault();
                                answerTick.ChoosedAnswer = true;
                                answerTick.Choice = viewModel.Choice;
                                if (pageModel.chosenAnswers != null)
                                {
                                    pageModel.chosenAnswers.Add(answerTick);
                                }
                                if (pageModel.AssessmentQueAns?.Count > 0)
                                {   
                                    foreach (var ans in listOfAnswers)
                                    {
                                        // Clears both flags on the "not applicable" row so it
                                        // shows as unchecked next to the new pick.
                                        if (ans.Choice.ToLower().Equals("not applicable"))
                                        {
                                            ans.MultiChoiceSelected = false;
                                            ans.ChoosedAnswer = false;
                                        }
                                    }
                                    // Assigns an empty collection first and then one built from
                                    // the edited copy. This makes two distinct property changes,
                                    // so the bound list redraws every row even though the row
                                    // objects are the same.
                                    pageModel.AssessmentQueAns = new ObservableCollection<AssesmentViewModel>();
                                    pageModel.AssessmentQueAns = new ObservableCollection<AssesmentViewModel>(listOfAnswers);
                                }
                            }
                        }
                        else
                        {
                            // The same ChoiceId guard, applied when the checked row is "not
                            // applicable".
                            if (pageModel.chosenAnswers != null && pageModel.chosenAnswers.Where(c => c.ChoiceId == viewModel.ChoiceId).ToList()?.Count == 0)
                            {
                                // Drops every earlier pick. The loop then unchecks all rows and
                                // adds the "not applicable" row itself (the view model, not a
                                // stored record) as the only answer.
                                pageModel.chosenAnswers?.Clear();
                                if (pageModel.AssessmentQueAns?.Count > 0)
                                {
                                    foreach (var ans in listOfAnswers)
                                    {
                                        ans.MultiChoiceSelected = false;
                                        if (ans.Choice.ToLower().Equals("not applicable"))
                                        {
                                            ans.MultiChoiceSelected = true;
                                            ans.ChoosedAnswer = true;
                                            pageModel.chosenAnswers.Add(ans);
                                        }
                                    }

                                    // The same two-step reassignment as above, so the unchecked
                                    // rows redraw.
                                    pageModel.AssessmentQueAns = new ObservableCollection<AssesmentViewModel>();
                                    pageModel.AssessmentQueAns = new ObservableCollection<AssesmentViewModel>(listOfAnswers);
                                }
                            }
                        }
                    }
                    // Remove the item if it is not tapped
                    else
                    {
                        if(pageModel.chosenAnswers?.Count!=0)
                        {
                            // The matches are gathered into a separate list first, so removal
                            // doesn't change the collection being enumerated.
                            var chosenLst = pageModel.chosenAnswers.Where(c => c.ChoiceId == viewModel.ChoiceId).ToList();
                            if (chosenLst?.Count != 0)
                            {
                                for (int i = 0; i < chosenLst.Count; i++)
                                {
                                    pageModel.chosenAnswers.Remove(chosenLst[i]);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await pageModel.globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "MultipleChoiceListSelected(Page)");
            }
        }

        /// <summary>
        /// Handles a true/false pick, where e is the selected index and -1 means nothing is
        /// selected. Among the stored rows for the question, it finds the one whose ChoiceText or
        /// RegionalLanguageChoiceText equals the button Text, ignoring case, so "true" matches
        /// "TRUE" and a regional "Vrai" matches too. That row is marked
        /// chosen and replaces every chosenAnswers entry with the same QuestionBankId, so each
        /// question holds one answer.
        /// </summary>
        private async void OnTrueOrFalseChanged(object sender, int e)
        {
            try
            {
                AssesmentViewModel viewModel = (AssesmentViewModel)((CustomRadioButton)sender).BindingContext;
                // The radio control's Text holds the label of the picked option, which is compared
                // against ChoiceText and RegionalLanguageChoiceText below.
                var checkedString = ((CustomRadioButton)sender).Text;
                    if (e != -1)
                    {
                        var listOfAnswers = App.OfflineDataAccessManager.GetQuestionAnswerDetailByQuestionId(viewModel.AssessmentScheduleId, viewModel.QuestionBankId, viewModel.UserId);
                        if (listOfAnswers?.Count > 0)
                        {
                            var asm = listOfAnswers.Where(c => c.ChoiceText.ToUpper() == checkedString.ToUpper() || c.RegionalLanguageChoiceText?.ToUpper() == checkedString.ToUpper()).FirstOrDefault();
                            asm.ChoosedAnswer = true;
                            asm.Choice = viewModel.Choice;
                            // ToList takes a copy of the matches, which lets the loop below remove
                            // them from chosenAnswers.
                            var connectedAnswers = pageModel.chosenAnswers.Where(c => c.QuestionBankId == asm.QuestionBankId)?.ToList();
                            if (connectedAnswers?.Count != 0)
                            {
                                foreach (var remove in connectedAnswers)
                                {
                                    pageModel.chosenAnswers.Remove(remove);
                                }
                            }
                            pageModel.chosenAnswers.Add(asm);
                        }
                    }
            }
            catch (Exception ex)
            {
                await pageModel.globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "ONntrueorFalseChanged(Page)");
            }
        }

        /// <summary>
        /// Handles a fill-in-the-blank pick. It reads the answers for the current page at
        /// currentIndex - 1, so currentIndex counts from 1. It then keeps only the rows of this
        /// question.
        /// </summary>
        private async void OnFillTheBlanksChanged(object sender, int e)
        {
            try
            {
                AssesmentViewModel viewModel = (AssesmentViewModel)((CustomRadioButton)sender).BindingContext;
                if (e != -1)
                {
                    var FillinTheBlanks = pageModel.answers[pageModel.currentIndex - 1].Where(c => c.QuestionBankId == viewModel.QuestionBankId)?.ToList();
                    if (FillinTheBlanks?.Count > 0)
                    {
                        // The button Text may match either the default ChoiceText or the
                        // RegionalLanguageChoiceText, so a pick works in either language.
                        var totalAns = FillinTheBlanks.Where(c => 
                        ((c.ChoiceText == ((CustomRadioButton)sender).Text)
                        || (c.RegionalLanguageChoiceText == ((CustomRadioButton)sender).Text))).FirstOrDefault();
                        // Reloads the stored record by schedule, question, choice, question text,
                        // choice text and user, and takes the first match.
                        var asm = App.OfflineDataAccessManager.GetQuestionAnswerDetailByQuestionText(totalAns.AssessmentScheduleId,
                                                                                                    totalAns.QuestionBankId,
                                                                                                   totalAns.ChoiceId,
                                                                                                    totalAns.QuestionText,
                                                                                                    totalAns.ChoiceText,
                                                                                                    totalAns.UserId).FirstOrDefault();
                        // When no stored record is found, chosenAnswers is left as it was.
                        if (asm != null)
                        {
                            asm.ChoosedAnswer = true;
                            asm.Choice = viewModel.Choice;
                            // Removes every earlier answer for this question before adding the new
                            // one, so the question keeps exactly one entry.
                            var connectedAnswers = pageModel.chosenAnswers.Where(c => c.QuestionBankId == asm.QuestionBankId)?.ToList();
                            if (connectedAnswers?.Count != 0)
                            {
                                foreach (var remove in connectedAnswers)
                                {
                                    pageModel.chosenAnswers.Remove(remove);
                                }
                            }
                            pageModel.chosenAnswers.Add(asm);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await pageModel.globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "OnfillinthebanksChanged(Page)");
            }
        }

        /// <summary>
        /// Only the "not applicable" checkbox of an agree-style question is acted on here;
        /// checkboxes on the other rows change nothing in this handler.
        /// </summary>
        private async void OnAgreeOrNotCheckChanged(object sender, object e)
        {
            try
            {
                AssesmentViewModel viewModel = (AssesmentViewModel)((Checkbox)sender).BindingContext;
                if (viewModel != null && viewModel.ChoiceText.ToLower().Equals("not applicable"))
                {

                    var listOfAnswers = new List<AssesmentViewModel>(pageModel.AssessmentQueAns);

                    // Get the Tapped
                    if (((Checkbox)sender).Checked)
                    {
                        // Checking it when it is not already chosen clears all picks, unchecks
                        // every row, resets SelectedChoiceIndex to -1, and then makes "not
                        // applicable" the sole chosen answer.
                        if (pageModel.chosenAnswers!=null && pageModel.chosenAnswers.Where(c => c.ChoiceId == viewModel.ChoiceId).ToList()?.Count == 0)
                        {
                            pageModel.chosenAnswers.Clear();
                            foreach (var ans in listOfAnswers)
                            {
                                ans.MultiChoiceSelected = false;
                                ans.AgreeOrNotChecked = false;
                                ans.SelectedChoiceIndex = -1;
                                if (ans.Choice.ToLower().Equals("not applicable"))
                                {
                                    ans.AgreeOrNotChecked = true;
                                    ans.ChoosedAnswer = true;
                                    pageModel.chosenAnswers.Add(ans);
                                }
                            }

                            pageModel.AssessmentQueAns = new ObservableCollection<AssesmentViewModel>();
                            pageModel.AssessmentQueAns = new ObservableCollection<AssesmentViewModel>(listOfAnswers);
                            
                        }
                    }
                    // Remove the item if it is not tapped
                    else
                    {
                        // Unchecking, when "not applicable" is in chosenAnswers, sets every
                        // row to checked and empties chosenAnswers. Only the "not applicable" row
                        // ends up unchecked and not chosen. Each row keeps its agree index: the
                        // check above set them to -1, and an agree or disagree picked since is
                        // what unchecks this box, so that pick stays shown.
                        if (pageModel.chosenAnswers != null)
                        {
                            if (pageModel.chosenAnswers.Where(c => c.ChoiceId == viewModel.ChoiceId).ToList()?.Count != 0)
                            {
                                foreach (var ans in listOfAnswers)
                                {
                                    ans.MultiChoiceSelected = true;
                                    ans.AgreeOrNotChecked = true;
                                    // Runs once per row; either way the list is empty when the
                                    // loop ends.
                                    pageModel.chosenAnswers.Clear();
                                    if (ans.Choice.ToLower().Equals("not applicable"))
                                    {
                                        ans.AgreeOrNotChecked = false;
                                        ans.ChoosedAnswer = false;
                                    }
                                }

                                // The same two-step reassignment as above, so the list shows the
                                // new flags.
                                pageModel.AssessmentQueAns = new ObservableCollection<AssesmentViewModel>();
                                pageModel.AssessmentQueAns = new ObservableCollection<AssesmentViewModel>(listOfAnswers);
                            }
                        }                    
                       
                      
                    }
                }
            }
            catch (Exception ex)
            {
                await pageModel.globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "ONAgreeornotChanged(Page)");
            }
        }

        /// <summary>
        /// On iOS, sizes a fill-in-the-blank cell from its text. It adds up each radio option's
        /// measured size at the page Width, plus 15 per option, so three options measuring 20 each
        /// give 105. If that total is non-zero and differs from the cell height, tablets get the
        /// total plus 100 and desktop the total plus 250. ForceUpdateSize then runs for every
        /// idiom, while phones keep their current height.
        /// </summary>
        private async void OnRadioCellBindingChanged(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform == Device.iOS)
                {
                    var viewCell = (ViewCell)sender;
                    // Finds the radio group by its template name, so this lookup depends on the
                    // XAML keeping the name "ChoiceRadiofillinblanks".
                    var rt = ((Grid)viewCell.View).FindByName<BindableRadioGroup>("ChoiceRadiofillinblanks");
                    double cumulativeHeight = 0;
                    foreach (var choice in rt.Items)
                    {
                        cumulativeHeight += DependencyService.Get<ITextMeter>().MeasureTextSize(choice.Text, Width, choice.FontSize) + 15;
                    }
                    if (viewCell.Height != cumulativeHeight && cumulativeHeight != 0)
                    {
                        if (Device.Idiom == TargetIdiom.Tablet)
                        { viewCell.Height = cumulativeHeight+100; }
                        if (Device.Idiom == TargetIdiom.Desktop)
                        { viewCell.Height = cumulativeHeight+250; }

                        viewCell.ForceUpdateSize();
                    }
                }
            }
            catch (Exception ex)
            {
                await pageModel.globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "OnRadioCellBindingChanged(Page)");
            }
        }
        private void OnboolCellBindingChanged(object sender, EventArgs e)
        {
        }
        private void OnMultipleCellBindingChanged(object sender, EventArgs e)
        {
        }
        private void OnAgreeCellBindingChanged(object sender, EventArgs e)
        {
        }

        private void OnGroupHeaderCellBindingContextChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// On every scroll, the ScrollView is clipped to its bounds and laid out again. Errors here
        /// are ignored and never raise an alert.
        /// </summary>
        private void Scrolled(object sender, ScrolledEventArgs e)
        {
            try
            {
                ((ScrollView)sender).IsClippedToBounds = true;
                ((ScrollView)sender).ForceLayout();
            }
            catch (Exception EX)
            {
            }
        }

        #endregion
    }
}
