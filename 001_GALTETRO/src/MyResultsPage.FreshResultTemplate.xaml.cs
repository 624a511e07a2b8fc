/*
 * Builds in code the view for one row of a results list: a serial number beside an assessment
 * title and an exam date. LoadFreshTemplate puts the construction inside a DataTemplate factory
 * and calls CreateContent at once. The caller therefore gets one ViewCell instance, not the
 * template itself. The three labels bind to SerialNo, AssessmentTitle and ExamDate, which resolve
 * against whatever BindingContext the cell is later given.
 */
using Xamarin.Forms;
using Newtonsoft.Json;
using Xamarin.Forms.Xaml;
using GALTETRO.Helpers;
using Xamarin.Essentials;
using Plugin.Media.Abstractions;
using Plugin.Media;
using FreshMvvm;
namespace GALTETRO
{
    public partial class MyResultsPage : ContentPage
    {
        private object LoadFreshTemplate()
        {
            // CreateContent runs this factory once, so each call to LoadFreshTemplate yields one
            // new cell with its own layouts and bindings.
            return new DataTemplate(() =>
            {
                var cell = new ViewCell();
                var outerLayout = new StackLayout
                {
                    Margin = new Thickness(0, 5, 0, 5),
                    BackgroundColor = Color.White
                };
                var masterLayout = new StackLayout
                {
                    BackgroundColor = Color.FromRgb(217, 217, 219),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // The grid's margin of 1 over the grey masterLayout lets that grey show as a thin
                // border around the white grid. Star widths of 1 and 3 give the serial column a
                // quarter of the width and the text column three quarters.
                var grid = new Grid
                {
                    Margin = 1,
                    BackgroundColor = Color.White,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    RowDefinitions =
                    {
                        new RowDefinition(){ Height = new GridLength(1, GridUnitType.Auto)},
                        new RowDefinition(){ Height = new GridLength(1, GridUnitType.Auto)}
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition{Width=new GridLength(1, GridUnitType.Star)},
                        new ColumnDefinition{Width=new GridLength(3, GridUnitType.Star)}
                    }
                };
                var id_label = new Label
                {
                    AutomationId = "aid_myrp_sno_label",
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 40,
                    BackgroundColor = Color.FromRgb(136, 137, 142),
                    HorizontalTextAlignment = TextAlignment.Center,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center
                };
                AutomationProperties.SetHelpText(id_label, "aid_myrp_sno_label");
                id_label.SetBinding(Label.TextProperty, new Binding("SerialNo"));
                grid.Children.Add(id_label, 0, 0);
                // Spanning both Auto-height rows makes the serial label fill the whole left column
                // beside the title and date, with its grey background marking that block.
                Grid.SetRowSpan(id_label, 2);
                // Second column
                var title = new Label
                {
                    AutomationId = "aid_myrp_asmttle_label",
                    Font = Font.SystemFontOfSize(20),
                    FontAttributes = FontAttributes.Bold,
                    Margin = new Thickness(0, 10, 0, 0)
                };
                AutomationProperties.SetHelpText(title, "aid_myrp_asmttle_label");
                title.SetBinding(Label.TextProperty, new Binding("AssessmentTitle"));
                grid.Children.Add(title, 1, 0);
                var examDate = new Label
                {
                    FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    TextColor = Color.FromRgb(188, 183, 183),
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                examDate.SetBinding(Label.TextProperty, new Binding("ExamDate"));
                // Row 1 of the second column places the date directly under the title.
                grid.Children.Add(examDate, 1, 1);
                masterLayout.Children.Add(grid);
                outerLayout.Children.Add(masterLayout);
                // The outer layout's top and bottom margins of 5 leave a white gap between
                // consecutive cells.
                cell.View = outerLayout;
                return cell;
            }).CreateContent();
        }
    }
}
