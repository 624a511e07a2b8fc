/*
 * Progress bar of the learning and dashboard tiles: RemainingPercentage (0-100) is the filled
 * share, drawn in StartColor; EndColor is the colour of the bar's far end. HeightRequestValue
 * is the bar's height.
 */
using Xamarin.Forms;

namespace GALTETRO
{
    public class ProgressTile : ProgressBar
    {
        /// <summary>
        /// Rescales the percentage to ProgressBar's 0-1 Progress on each change, for example 75
        /// becomes 0.75. The callback runs only when the value changes, so the default 0 leaves
        /// Progress as ProgressBar set it.
        /// </summary>
        public static readonly BindableProperty RemainingPercentageProperty =
            BindableProperty.Create(nameof(RemainingPercentage), typeof(double), typeof(ProgressTile), 0d,
                propertyChanged: (bindable, oldValue, newValue) => ((ProgressTile)bindable).Progress = (double)newValue / 100);

        /// <summary>
        /// Each new StartColor is copied into ProgressColor. Until StartColor is first set,
        /// ProgressColor keeps the value ProgressBar gave it.
        /// </summary>
        public static readonly BindableProperty StartColorProperty =
            BindableProperty.Create(nameof(StartColor), typeof(Color), typeof(ProgressTile), Color.Default,
                propertyChanged: (bindable, oldValue, newValue) => ((ProgressTile)bindable).ProgressColor = (Color)newValue);

        /// <summary>
        /// EndColor has no change callback. It is only stored, and nothing in this class reads it.
        /// </summary>
        public static readonly BindableProperty EndColorProperty =
            BindableProperty.Create(nameof(EndColor), typeof(Color), typeof(ProgressTile), Color.Default);

        public double RemainingPercentage
        {
            get { return (double)GetValue(RemainingPercentageProperty); }
            set { SetValue(RemainingPercentageProperty, value); }
        }

        public Color StartColor
        {
            get { return (Color)GetValue(StartColorProperty); }
            set { SetValue(StartColorProperty, value); }
        }

        public Color EndColor
        {
            get { return (Color)GetValue(EndColorProperty); }
            set { SetValue(EndColorProperty, value); }
        }

        /// <summary>
        /// A plain pass-through to HeightRequest, not a bindable property, so it can be set from
        /// code or XAML but cannot be the target of a binding.
        /// </summary>
        public double HeightRequestValue
        {
            get { return HeightRequest; }
            set { HeightRequest = value; }
        }
    }
}
