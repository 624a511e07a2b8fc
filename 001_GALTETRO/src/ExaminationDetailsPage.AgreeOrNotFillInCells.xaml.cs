/*
 * Builds two list cell layouts for the examination details page and handles changes to an
 * agree-or-not answer. CreateAgreeOrNotCell shows a checkbox and choice label above a horizontal
 * radio group, and routes the group's CheckedChanged to OnAgreeOrNotChanged.
 * CreateFillInBlanksCell puts a vertical, two-way-bound radio group inside a scroll view. When an
 * agree-or-not selection changes, the handler unticks checked "not applicable" items and loads the
 * stored answer for the selected choice from offline data. It then merges that answer into
 * pageModel.chosenAnswers. Any exception is shown to the user as an alert.
 */
using GALTETRO.Models;
using SkiaSharp;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace GALTETRO
{
	public partial class ExaminationDetailsPage : ContentPage
	{
        /// <summary>
        /// Runs when a radio button in an agree-or-not group changes, with e as the selected index.
        /// It updates both the page's question list and the shared chosenAnswers list.
        /// </summary>
        private async void OnAgreeOrNotChanged(object sender, int e)
        {
            try
            {
                // The sender must be a CustomRadioButton bound to an AssesmentViewModel. Any other
                // sender makes the cast throw, which ends in the alert below.
                var selectedItem = (AssesmentViewModel)((CustomRadioButton)sender).BindingContext;
                // An index of -1 skips only this clearing step. The answer is still loaded and
                // recorded further down.
                if (e != -1)
                {
                    // If AssessmentQueAns is null, the lifted comparison i < null is false, so the
                    // loop does not run.
                    for (int i = 0; i < pageModel.AssessmentQueAns?.Count; i++)
                    {
                        // ToLower makes the match case-insensitive, so "Not Applicable" is also
                        // unticked.
                        if (pageModel.AssessmentQueAns[i].Choice.ToLower().Equals("not applicable") && pageModel.AssessmentQueAns[i].AgreeOrNotChecked)
                        {
                            pageModel.AssessmentQueAns[i].AgreeOrNotChecked = false;
                            pageModel.AssessmentQueAns[i].ChoosedAnswer = false;
                        }
                    }
                }

                if (pageModel.chosenAnswers?.Count != 0)
                {
                    // The query is copied with ToList before anything is removed. Removing items
                    // while enumerating the lazy Where over the same list would throw.
                    var notApplicableAnswers = pageModel.chosenAnswers.Where(c => c.Choice.ToLower().Equals("not applicable")).ToList();
                    if (notApplicableAnswers?.Count != 0)
                    {
                        for (int i = 0; i < notApplicableAnswers.Count; i++)
                        {
                            pageModel.chosenAnswers.Remove(notApplicableAnswers[i]);
                        }
                    }
                }

                // Looks up the stored answer by schedule, question bank, choice id and user. If
                // ChoiceId has no value, or nothing is found, the following lines throw and the
                // user sees the alert.
                var answer = App.OfflineDataAccessManager.GetQuestionAnswerDetailByChoiceId(selectedItem.AssessmentScheduleId, selectedItem.QuestionBankId, selectedItem.ChoiceId.Value, selectedItem.UserId).FirstOrDefault();
                // Entries already chosen for this choice id are captured before any add. They
                // decide below whether the answer is appended or only updated.
                var existingAnswers = pageModel.chosenAnswers.Where(c => c.ChoiceId == answer.ChoiceId).ToList();
                answer.ChoosedAnswer = true;
                answer.Choice = selectedItem.Choice;
                // Index 0 sets IsAgree to true and index 1 sets it to false. Any other index
                // leaves IsAgree as loaded.
                if (e == 0 || e == 1)
                {
                    answer.IsAgree = e == 0;
                    // Existing entries receive the same IsAgree value, so a repeated selection
                    // changes the list in place rather than duplicating it.
                    foreach (var existingAnswer in existingAnswers)
                    {
                        existingAnswer.IsAgree = e == 0;
                    }
                }
                // The answer is appended only when no entry with its choice id exists. Otherwise
                // the ChoosedAnswer and Choice values just set on it are not stored in the list.
                if (existingAnswers?.Count == 0)
                {
                    pageModel.chosenAnswers.Add(answer);
                }
            }
            catch (Exception ex)
            {
                // The page name plus a handler tag is passed along with the exception message to
                // the shared alert helper.
                await pageModel.globalFuctionClass.DisplayAlert(StaticLanguageTags.ApplicationName, ex.Message, StaticLanguageTags.Ok, pageModel, true, pageModel.pageName + "ONmAgreeornotchanged(Page)");
            }
        }

        /// <summary>
        /// Each call returns a fresh cell. It has its own name scope, so every row can register the
        /// name "ChoiceAgree" without clashing with other rows.
        /// </summary>
        private ViewCell CreateAgreeOrNotCell()
        {
            var cell = new ViewCell();
            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            cell.BindingContextChanged += OnAgreeCellBindingChanged;

            var grid = new Grid
            {
                BackgroundColor = Color.FromHex("#CEE6E8"),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // A 1:9 star ratio gives the checkbox column a tenth of the width and the label the
            // rest.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(9, GridUnitType.Star) });

            var agreeCheckbox = new Checkbox();
            // The grid row comes from the item's Row value rather than being fixed at 0.
            agreeCheckbox.SetBinding(Grid.RowProperty, "Row");
            Grid.SetColumn(agreeCheckbox, 0);
            agreeCheckbox.AutomationId = "aid_exmdt_agrnotck_checkbox";
            AutomationProperties.SetHelpText(agreeCheckbox, "aid_exmdt_agrnotck_checkbox");
            agreeCheckbox.SetValue(Checkbox.CheckboxBackgroundColorProperty, Color.FromHex("#4F7779"));
            agreeCheckbox.SetBinding(Checkbox.CheckedProperty, "AgreeOrNotChecked");
            agreeCheckbox.CheckedChanged += OnAgreeOrNotCheckChanged;
            agreeCheckbox.HeightRequest = 30;
            agreeCheckbox.SetBinding(VisualElement.IsEnabledProperty, "IsCheckBoxEnabled");
            agreeCheckbox.SetValue(Checkbox.TickColorProperty, Color.White);
            agreeCheckbox.WidthRequest = 30;
            grid.Children.Add(agreeCheckbox);

            var choiceLabel = new Label();
            ((INameScope)nameScope).RegisterName("ChoiceAgree", choiceLabel);
            choiceLabel.StyleId = "ChoiceAgree";
            choiceLabel.SetBinding(Grid.RowProperty, "Row");
            Grid.SetColumn(choiceLabel, 1);
            choiceLabel.AutomationId = "aid_exmdt_chagr_label";
            AutomationProperties.SetHelpText(choiceLabel, "aid_exmdt_chagr_label");
            choiceLabel.FontSize = 19;
            choiceLabel.SetBinding(Label.TextProperty, "Choice");
            choiceLabel.TextColor = Color.FromHex("#4F7779");
            grid.Children.Add(choiceLabel);

            var agreeOrNotGroup = new BindableRadioGroup();
            Grid.SetRow(agreeOrNotGroup, 1);
            Grid.SetColumn(agreeOrNotGroup, 0);
            // The group spans both columns of the second row. Its 30-unit left margin equals the
            // checkbox's requested width.
            Grid.SetColumnSpan(agreeOrNotGroup, 2);
            agreeOrNotGroup.Margin = new Thickness(30, 5, 0, 0);
            agreeOrNotGroup.AutomationId = "aid_exmdt_agrnot_bindradgrp";
            AutomationProperties.SetHelpText(agreeOrNotGroup, "aid_exmdt_agrnot_bindradgrp");
            // A selection here goes to OnAgreeOrNotChanged, which updates the shared
            // chosen-answers list.
            agreeOrNotGroup.CheckedChanged += OnAgreeOrNotChanged;
            agreeOrNotGroup.SetValue(BindableRadioGroup.FontSizeProperty, 18d);
            agreeOrNotGroup.SetBinding(VisualElement.IsVisibleProperty, "AgreeOrNotVisible");
            agreeOrNotGroup.SetBinding(BindableRadioGroup.ItemsSourceProperty, "AgreeOrNot");
            agreeOrNotGroup.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            agreeOrNotGroup.SetBinding(BindableRadioGroup.SelectedIndexProperty, "SelectedChoiceIndex");
            agreeOrNotGroup.SetValue(BindableRadioGroup.TextColorProperty, Color.FromHex("#4F7779"));
            grid.Children.Add(agreeOrNotGroup);

            cell.View = grid;
            return cell;
        }

        /// <summary>
        /// Builds a cell whose vertically stacked radio group sits inside a scroll view. The cell
        /// has its own name scope for the "ChoiceRadiofillinblanks" name.
        /// </summary>
        private ViewCell CreateFillInBlanksCell()
        {
            var cell = new ViewCell();
            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            cell.BindingContextChanged += OnRadioCellBindingChanged;

            var layout = new StackLayout
            {
                Margin = new Thickness(5, 10, 0, 0),
                Padding = new Thickness(0),
                BackgroundColor = Color.FromHex("#CEE6E8"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            var scrollView = new ScrollView
            {
                IsClippedToBounds = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The page's Scrolled handler receives scroll events from the scroll view in every
            // such cell.
            scrollView.Scrolled += Scrolled;

            var fillInBlanksGroup = new BindableRadioGroup();
            ((INameScope)nameScope).RegisterName("ChoiceRadiofillinblanks", fillInBlanksGroup);
            fillInBlanksGroup.StyleId = "ChoiceRadiofillinblanks";
            fillInBlanksGroup.Margin = new Thickness(0, 5, 0, 5);
            fillInBlanksGroup.AutomationId = "aid_exmdt_choradfil_bindradgrp";
            AutomationProperties.SetHelpText(fillInBlanksGroup, "aid_exmdt_choradfil_bindradgrp");
            fillInBlanksGroup.CheckedChanged += OnFillTheBlanksChanged;
            fillInBlanksGroup.HorizontalOptions = LayoutOptions.FillAndExpand;
            fillInBlanksGroup.IsEnabled = true;
            fillInBlanksGroup.SetBinding(BindableRadioGroup.ItemsSourceProperty, "FillinblanksCollection");
            fillInBlanksGroup.SetValue(StackLayout.OrientationProperty, StackOrientation.Vertical);
            // TwoWay mode writes a user's selection back into the item's SelectedChoiceIndex, as
            // well as showing the stored index.
            fillInBlanksGroup.SetBinding(BindableRadioGroup.SelectedIndexProperty, new Binding("SelectedChoiceIndex", BindingMode.TwoWay));
            fillInBlanksGroup.SetValue(BindableRadioGroup.TextColorProperty, Color.FromHex("#4F7779"));
            fillInBlanksGroup.VerticalOptions = LayoutOptions.FillAndExpand;

            scrollView.Content = fillInBlanksGroup;
            layout.Children.Add(scrollView);
            cell.View = layout;
            return cell;
        }
    }
}
