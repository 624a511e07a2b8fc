/*
 * Builds one list cell for an evaluation item: a single-column grid stacks a divider, the
 * evaluation title, an agree/disagree radio group, a remarks title and editor, and a submit
 * button. Each control binds to properties on the cell's binding context, so the item object
 * supplies the text, the enabled and visible flags, and the selected answer. User actions go to
 * the page's EvaluationAgreeDisagreeChanged, RemarksTextChanged and SubmitButtonClicked handlers.
 */
using Xamarin.Forms;
using FreshMvvm;
using SkiaSharp;
using SkiaSharp.Views.Forms;
using System.ComponentModel;
using Plugin.Connectivity;
using Plugin.Media.Abstractions;
using Xamarin.Essentials;

namespace GALTETRO
{
    public partial class EvaluationResultDetailsPage : ContentPage
    {
        /// <summary>
        /// Every call builds a fresh control tree, and its bindings resolve against whatever
        /// BindingContext the returned cell receives.
        /// </summary>
        private ViewCell CreateEvaluationCell()
        {
            // This grey is shared by the labels, the radio group and the editor, so they all look
            // alike.
            var textColor = Color.FromRgb(131, 136, 140);

            var grid = new Grid
            {
                Margin = new Thickness(2, 0, 0, 20),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // There are six auto-height rows, one per child in order from row 0 to row 5, so each
            // row takes its content's height.
            for (int row = 0; row < 6; row++)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            // A single star column makes every child span the full cell width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // This one-unit-high white strip in row 0 acts as the divider above each evaluation.
            var separator = new ContentView
            {
                BackgroundColor = Color.White,
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(separator, 0);
            grid.Children.Add(separator);

            var evaluationLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 19,
                TextColor = textColor,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(30, 0, 0, 0)
            };
            Grid.SetRow(evaluationLabel, 1);
            evaluationLabel.SetBinding(VisualElement.IsEnabledProperty, "EvaluationEnable");
            evaluationLabel.SetBinding(Label.TextProperty, "EvaluationText");
            grid.Children.Add(evaluationLabel);

            var agreeGroup = new BindableRadioGroup();
            Grid.SetRow(agreeGroup, 2);
            agreeGroup.SetValue(View.MarginProperty, new Thickness(30, 5, 0, 5));
            // Changes to the selected option are reported to the page handler as well as written
            // back through the SelectedIndex binding.
            agreeGroup.CheckedChanged += EvaluationAgreeDisagreeChanged;
            agreeGroup.SetValue(BindableRadioGroup.FontSizeProperty, 18d);
            agreeGroup.SetBinding(VisualElement.IsEnabledProperty, "EvaluationEnable");
            // The options come from the item's AgreeOrNotColour collection, and the two-way
            // SelectedIndex binding stores the user's choice on the item.
            agreeGroup.SetBinding(BindableRadioGroup.ItemsSourceProperty, "AgreeOrNotColour");
            // StackLayout's orientation property is applied here so the options sit side by side.
            agreeGroup.SetValue(StackLayout.OrientationProperty, StackOrientation.Horizontal);
            agreeGroup.SetBinding(BindableRadioGroup.SelectedIndexProperty, "SelectedIndex", BindingMode.TwoWay);
            agreeGroup.SetValue(BindableRadioGroup.TextColorProperty, textColor);
            agreeGroup.SetValue(View.VerticalOptionsProperty, LayoutOptions.FillAndExpand);
            grid.Children.Add(agreeGroup);

            var remarksLabel = new Label
            {
                FontSize = 19,
                TextColor = textColor,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(remarksLabel, 3);
            remarksLabel.SetBinding(VisualElement.IsEnabledProperty, "EvaluationEnable");
            // The remarks label and editor both follow RemarksVisible, so they appear and
            // disappear together.
            remarksLabel.SetBinding(VisualElement.IsVisibleProperty, "RemarksVisible");
            remarksLabel.SetBinding(Label.TextProperty, "RemarksTitle");
            grid.Children.Add(remarksLabel);

            var remarksEditor = new Editor
            {
                Margin = new Thickness(15, 0, 15, 0),
                AutoSize = EditorAutoSizeOption.TextChanges,
                BackgroundColor = Color.White,
                IsSpellCheckEnabled = false,
                Placeholder = "",
                TextColor = textColor
            };
            Grid.SetRow(remarksEditor, 4);
            remarksEditor.SetBinding(VisualElement.IsEnabledProperty, "EvaluationEnable");
            remarksEditor.SetBinding(VisualElement.IsVisibleProperty, "RemarksVisible");
            remarksEditor.SetBinding(Editor.TextProperty, "RemarksText");
            // The item's RemarksText binding and the page's TextChanged handler both see each
            // edit.
            remarksEditor.TextChanged += RemarksTextChanged;
            grid.Children.Add(remarksEditor);

            var submitButton = new Button
            {
                Margin = new Thickness(15, 15, 15, 15),
                BackgroundColor = Color.FromRgb(193, 205, 35),
                TextColor = Color.White
            };
            Grid.SetRow(submitButton, 5);
            submitButton.Clicked += SubmitButtonClicked;
            // The button's enabled and visible state come from separate item flags, independent of
            // EvaluationEnable.
            submitButton.SetBinding(VisualElement.IsEnabledProperty, "SubmitEnable");
            submitButton.SetBinding(VisualElement.IsVisibleProperty, "SubmitVisible");
            submitButton.SetBinding(Button.TextProperty, "CommonSubmit");
            grid.Children.Add(submitButton);

            // The grid is wrapped in a vertical StackLayout, which becomes the cell's view.
            var container = new StackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Vertical
            };
            container.Children.Add(grid);

            return new ViewCell { View = container };
        }
    }
}
