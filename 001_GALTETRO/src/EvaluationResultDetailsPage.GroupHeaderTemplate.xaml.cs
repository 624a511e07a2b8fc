/*
 * Builds a data template for group headers: each cell it creates holds a vertical stack with one
 * bold, dark-gray label whose text is bound to the group's Title. Each new cell also subscribes to
 * the page's binding-context-changed handler.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using SkiaSharp;
using SkiaSharp.Views.Forms;


namespace GALTETRO
{
    public partial class EvaluationResultDetailsPage : ContentPage
    {
        private DataTemplate LoadDataTemplate()
        {
            // The factory lambda runs once per cell created, so every header gets its own cell,
            // stack and label instead of sharing instances.
            return new DataTemplate(() =>
            {
                ViewCell viewCell = new ViewCell();
                // Subscribed on each new cell, so the handler runs whenever that cell receives or
                // changes its group object.
                viewCell.BindingContextChanged += OnGroupHeaderCellBindingContextChanged;
                StackLayout innerSL = new StackLayout
                {
                    Margin = 1,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Spacing = 5,
                    Orientation = StackOrientation.Vertical
                };
                Label headerLabel = new Label
                {
                    Margin = new Thickness(2, 2, 2, 0),
                    FontAttributes = FontAttributes.Bold,
                    FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                    StyleId = "InstructionLabel",
                    HorizontalOptions = LayoutOptions.StartAndExpand
                };
                // The path resolves against the cell's binding context; if that object has no
                // Title, the label stays empty.
                headerLabel.SetBinding(Label.TextProperty, "Title");
                headerLabel.TextColor = Color.DarkGray;
                headerLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                innerSL.Children.Add(headerLabel);
                viewCell.View = innerSL;
                return viewCell;
            });
        }
    }
}
