/*
 * Code-behind for the notification inbox page. It turns a list tap into one navigation through the
 * page model, sends hardware back presses to the model's back command, and keeps the model's
 * ChangedSet of checked inbox items in step with each row checkbox. Every handler reads the page
 * model from BindingContext, so the model must be bound before the user interacts. Errors are
 * shown through the model's globalAlert with a context string. ChangedSet decides both the
 * select-all checkbox state and whether delete is enabled.
 */
using System;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
    ///<summary>
    ///Code behind class for Notification Inbox Page
    ///</summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationInboxPage : CustomContentPage
    {
        ///<summary>
        ///Property returns bindingcontext as page model
        ///</summary>         
        private NotificationInboxPageModel pageModel
        {
            // The as-cast yields null when BindingContext is unset or of another type, so callers
            // that use the result without checking would throw.
            get { return BindingContext as NotificationInboxPageModel; }
        }

        ///<summary>
        ///Constructor for initializing UI Contols
        ///</summary>
        public NotificationInboxPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // Guarded because the page model may be null here; in that case the exception is
                // swallowed without any alert.
                if (pageModel != null)
                    pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel,true, pageModel.pageName + "Constructor(Page)");
            }
        }

        /// <summary>
        /// Event fired when list item tapped
        ///</summary>
        private void InboxListItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Clearing SelectedItem keeps the tapped row from staying highlighted.
            try
            {
                ((ListView)sender).SelectedItem = null;
                // The flag is set before the command runs, so further taps are ignored while it
                // stays true.
                if (!pageModel.isListItemClicked)
                {
                    pageModel.isListItemClicked = true;
                    pageModel.NavigateCommand.Execute(e.Item);
                }
            }
            catch (Exception ex)
            {
                pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "Constructor(Page)");
                // Resetting the flag after a failure keeps later taps from being blocked.
                pageModel.isListItemClicked = false;
            }
        }

        /// <summary>
        /// Event fires when back button clicked
        /// </summary>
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
            // Returning true marks the back press as handled, so leaving the page is left to
            // BackCommand.
            return true;
        }

        /// <summary>
        /// Raised by a row checkbox, whose BindingContext is that row's InboxDetailsGet_Result.
        /// </summary>
        private async void StatusChanged(object sender, object e)
        {
            try
            {
                InboxDetailsGet_Result SelectedInbox = (InboxDetailsGet_Result)((Checkbox)sender).BindingContext;
                if (SelectedInbox != null)
                {
                    int idx = -1;
                    // Only rows found in InboxNotifications are processed; others leave ChangedSet
                    // unchanged.
                    idx = pageModel.InboxNotifications.IndexOf(SelectedInbox);
                    if (!idx.Equals(-1))
                    {
                        if (((Checkbox)sender).Checked)
                        {
                            // Any entry with the same InboxId is removed before adding, so
                            // checking twice leaves one entry, not duplicates.
                            DeleteInboxModel existItem = pageModel.ChangedSet.Where(x => x.InboxId.Equals(SelectedInbox.InboxId)).FirstOrDefault();
                            if (existItem != null)
                            {
                                var index = pageModel.ChangedSet.IndexOf(existItem);
                                if (!index.Equals(-1))
                                {
                                    pageModel.ChangedSet.RemoveAt(index);
                                }
                            }
                            DeleteInboxModel deleteInboxModel = new DeleteInboxModel { InboxId = SelectedInbox.InboxId, Status = true };
                            pageModel.ChangedSet.Add(deleteInboxModel);
                        }
                        else
                        {
                            // Unchecking drops the row's entry if there is one.
                            DeleteInboxModel existItem = pageModel.ChangedSet.Where(x => x.InboxId.Equals(SelectedInbox.InboxId)).FirstOrDefault();
                            if (existItem != null)
                            {
                                var index = pageModel.ChangedSet.IndexOf(existItem);
                                if (!index.Equals(-1))
                                {
                                    pageModel.ChangedSet.RemoveAt(index);
                                }
                            }
                        }
                        // isSelectAllCalled is lowered while IsSelectAllChecked is updated and
                        // raised again afterwards.
                        pageModel.isSelectAllCalled = false;
                        // For example, with 5 notifications and 5 checked entries, select-all
                        // becomes checked; unchecking one gives 4 ≠ 5, which clears it.
                        if (pageModel.InboxNotifications.Count == pageModel.ChangedSet.Count)
                        {
                            pageModel.IsSelectAllChecked = true;
                        }
                        else
                        {
                            pageModel.IsSelectAllChecked = false;
                        }
                        pageModel.isSelectAllCalled = true;
                        // Delete stays enabled only while at least one item is checked.
                        if (pageModel.ChangedSet.Count > 0)
                        {
                            pageModel.DeleteEnabled = true;
                        }
                        else
                        {
                            pageModel.DeleteEnabled = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // As an async void handler, its exceptions are handled here; with no page model
                // they are silently dropped.
                if (pageModel != null)
                    await pageModel.globalAlert.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "StatusChanged(Page)");
            }
        }
    }
}
