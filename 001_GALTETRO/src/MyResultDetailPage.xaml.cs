/*
 * Code-behind for a result details page bound to a MyResultDetailPageModel. It sets the localized
 * title and enlarges the labels and margins on non-phone devices. A tap on a section row or on the
 * level feedback control pushes FeedbackSuggestionPageModel with the model's reports object. Both
 * handlers share the model's IsNavigated flag so a second tap cannot start another push. Before
 * pushing, they write ISLEVEL: "N" for a section and "Y" for the level.
 */
using System;
using GALTETRO.Resx;
using GALTETRO.Global;
using FreshMvvm;

namespace GALTETRO
{
	using Xamarin.Essentials;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MyResultDetailPage : ContentPage
	{
		/// <summary>
		/// Yields null until BindingContext holds a MyResultDetailPageModel, which is why the
		/// constructor's catch tests it before alerting.
		/// </summary>
		MyResultDetailPageModel pageModel => BindingContext as MyResultDetailPageModel;

		public MyResultDetailPage()
		{
			try
			{
				InitializeComponent();
				Title = App.GlobalAlertManager.GetLanguageText("MobileTag_ResultDetails", AppResources.MyResultsDetails);

				if (Device.Idiom != TargetIdiom.Phone)
				{
					Lbl_TestName.FontSize = 24;
					Lbl_TestDate.FontSize = 24;
					Sktl_marks.Margin = new Thickness(50, 0, 50, 0);
				}
			}
			catch (Exception ex)
			{
				if (pageModel != null)
					pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "Constructor(Page)");
			}
		}

		protected override void OnAppearing()
		{
			try
			{
				base.OnAppearing();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Lsts the view item selected.
		/// </summary>
		/// <returns>The view item selected.</returns>
		/// <param name="sender">Sender.</param>
		/// <param name="e">event args.</param>
		async void lstView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
		{
			try
			{
				var listView = (ListView)sender;
				// Clearing the selection lets the same row be tapped again; it also raises
				// ItemSelected with a null item, which the null check below ignores.
				listView.SelectedItem = null;
				var selectedSection = (GetSectionwiseMarks_Result)e.SelectedItem;
				// Navigation needs all of these: no push already under way, a real row, a row
				// flagged IsFeedback, and the ISFEEDBACK preference set to "Y".
				if (!pageModel.IsNavigated && selectedSection != null && selectedSection.IsFeedback &&
				    DependencyService.Get<IUserPreferences>().GetString(Constants.ISFEEDBACK).Equals("Y"))
				{
					pageModel.IsNavigated = true;
					pageModel.ShowProgressDialog(true);
					await System.Threading.Tasks.Task.Delay(40);
					DependencyService.Get<IUserPreferences>().SetString(Constants.ISLEVEL, "N");
					// Section feedback availability is looked up only when the model's
					// isSetFeedBack is true; otherwise ISFEEDBACKAVAILABLE keeps its earlier
					// value.
					if (pageModel.isSetFeedBack)
					{
						bool isSectionFeedbackAvailable = false;
						// When online, the service is asked; when offline, the local database
						// answers the same question.
						if (Plugin.Connectivity.CrossConnectivity.Current.IsConnected)
						{
							isSectionFeedbackAvailable = await App.ServiceManager.IsFeedBackAvailable(pageModel.userId,
																	   pageModel.reports.AssessmentScheduleId, selectedSection.SectionId, "Section");
						}
						else
						{
							isSectionFeedbackAvailable = App.LocalDBManager.GetIsSectionFeedbackAvailable(pageModel.userId,
																		  pageModel.reports.AssessmentScheduleId, selectedSection.SectionId);
						}
						if (isSectionFeedbackAvailable)
						{
							DependencyService.Get<IUserPreferences>().SetString(Constants.ISFEEDBACKAVAILABLE, "Y");
						}
						else
						{
							DependencyService.Get<IUserPreferences>().SetString(Constants.ISFEEDBACKAVAILABLE, "N");
						}
					}
					// The section goes on the shared reports object, so the pushed page model
					// receives it with the other report data.
					pageModel.reports.SectionId = selectedSection.SectionId;
					await pageModel.CoreMethods.PushPageModel<FeedbackSuggestionPageModel>(pageModel.reports, false, false);
				}
			}
			catch (Exception ex)
			{
				// Resetting the flag lets the user tap again after a failure.
				pageModel.IsNavigated = false;
				await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "lstView_ItemSelected(Page)");
			}
		}

		private async void LevelFeedbackClicked(object sender, EventArgs e)
		{
			try
			{
				// The inner catch hides the dialog and clears the flag, then rethrows so the outer
				// catch shows the alert.
				try
				{
					if (!pageModel.IsNavigated)
					{
						pageModel.IsNavigated = true;
						pageModel.ShowProgressDialog(true);
						await System.Threading.Tasks.Task.Delay(40);
						DependencyService.Get<IUserPreferences>().SetString(Constants.ISLEVEL, "Y");
						await pageModel.CoreMethods.PushPageModel<FeedbackSuggestionPageModel>(pageModel.reports, false, false);
					}
				}
				catch (Exception)
				{
					pageModel.ShowProgressDialog(false);
					pageModel.IsNavigated = false;
					throw;
				}
			}
			catch (Exception ex)
			{
				await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "LevelFeedbackClicked(Page)");
			}
		}

		protected override bool OnBackButtonPressed()
		{
			base.OnBackButtonPressed();
			try
			{
				pageModel.BackCommand.Execute("");
			}
			catch (Exception)
			{
			}
			// Returning true consumes the press, so going back is left to the model's BackCommand.
			return true;
		}
	}
}
