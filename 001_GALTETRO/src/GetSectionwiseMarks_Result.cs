/*
 * Holds one section's marks for a results screen and derives display values from them. The color
 * getters each switch between two fixed hex colors depending on whether Qualification reads
 * "disqualified" in any letter case. The display flags come from DisplayFormat, and
 * SectionPercentage turns the weightage contribution into text. Feedback reads three stored
 * preference strings through DependencyService on every read and returns one of two localized
 * labels from App.GlobalAlertManager.
 */
using Cross.Pie.Forms;
using System;
using System.Collections.ObjectModel;
using System.Text;
using Xamarin.Forms;
namespace GALTETRO
{
    public class GetSectionwiseMarks_Result
    {
        public int SectionId { get; set; }

        public string SectionDescription { get; set; }

        public int? SectionWeightage { get; set; }

        public double? Mark { get; set; }

        public double? Percentage { get; set; }

        public string Qualification { get; set; }

        public string DisplayFormat { get; set; }

        public  int feedback { get; set; }

        public Decimal? WeightageOutput_Contribution { get; set; }

        /// <summary>
        /// Starts as an empty collection, so bindings and Add calls have a list before any pie
        /// items are filled in.
        /// </summary>
        public ObservableCollection<PieItem> PieChartCollection { get; set; } = new ObservableCollection<PieItem>();

        public string BGColor 
        {
            get
            {
                // The null-or-empty check guards the ToLower call. The match is exact after
                // lowering, so "Disqualified" matches but " disqualified" with a leading space
                // does not.
                if (!string.IsNullOrEmpty(Qualification) && Qualification.ToLower().Equals("disqualified"))
                {
                    return "#17262D";
                }
                return "#ffffff";
            }
        }

        public string SectionTetxColor
        {
            get
            {
                if (!string.IsNullOrEmpty(Qualification) && Qualification.ToLower().Equals("disqualified"))
                {
                    return "#A6A7AB";
                }
                return "#88898E";
            }
        }

        public string ScoredMarkBGolor
        {
            get
            {
                if (!string.IsNullOrEmpty(Qualification) && Qualification.ToLower().Equals("disqualified"))
                {
                    return "#ffffff";
                }
                return "#C1CD23";
            }
        }

        public string ScoredMarkTextolor
        {
            get
            {
                if (!string.IsNullOrEmpty(Qualification) && Qualification.ToLower().Equals("disqualified"))
                {
                    return "#17262D";
                }
                return "#ffffff"; 
            }
        }

        public string TotalMarkTextolor
        {
            get
            {
                if (!string.IsNullOrEmpty(Qualification) && Qualification.ToLower().Equals("disqualified"))
                {
                    return "#FFFFFF"; 
                }
                return "#88898E"; 
            }
        }

        public string SectionPercentage
        {
            get
            {
                // A null contribution gives an empty string. A value equal to 100, including
                // 100.00m, which converts to the double 100, gives "100 %" with a space. Any other
                // value uses the decimal's own ToString plus "%" with no space, so 42.5 becomes
                // "42.5%" and the decimal separator follows the current culture.
                if (WeightageOutput_Contribution.HasValue)
                {
                    if (Convert.ToDouble(WeightageOutput_Contribution).Equals(100))
                    {
                        return "100 %";
                    }
                    return WeightageOutput_Contribution.Value.ToString() + "%";
                    
                }
                return string.Empty;
            }
        }

        public bool IsBoth
        {
            get
            {
                // DisplayFormat is compared case-sensitively. Null or "B" means both, and "P"
                // means percentage only. Any non-null value other than "P" sets IsScore, so "B"
                // makes IsBoth and IsScore true together, while null sets only IsBoth.
                return (this.DisplayFormat == null || this.DisplayFormat.Equals("B"));
            }
        }

        public bool IsPercentage
        {
            get
            {
                return (this.DisplayFormat != null && this.DisplayFormat.Equals("P"));
            }
        }

        public bool IsScore
        {
            get
            {
                return (this.DisplayFormat != null && !this.DisplayFormat.Equals("P"));
            }
        }

        public bool IsFeedback
        {
            get
            {
                // True only when feedback is exactly 1; any other value gives false.
                if (this.feedback.Equals(1))
                {
                    return true;
                }

                return false;
            }
        }

        public string Feedback
        {
            get
            {
                string FromPage = DependencyService.Get<IUserPreferences>().GetString(GALTETRO.Global.Constants.FROMPAGE);
                string IsSelfEvaluation = DependencyService.Get<IUserPreferences>().GetString(GALTETRO.Global.Constants.ISSELFEVALUATION);
                string isFeedbackAvailable = DependencyService.Get<IUserPreferences>().GetString(GALTETRO.Global.Constants.ISFEEDBACKAVAILABLE);

                // && binds tighter than ||, so the view-feedback label is chosen when FromPage is
                // "Results", or FromPage is "Evaluation" with IsSelfEvaluation "Y", or
                // isFeedbackAvailable is "Y" on any page. FromPage ignores case but the "Y" checks
                // do not. For example, FromPage "evaluation", IsSelfEvaluation "N" and
                // isFeedbackAvailable "Y" still give the view-feedback label.
                if (FromPage.Equals("Results", StringComparison.OrdinalIgnoreCase) || (FromPage.Equals("Evaluation", StringComparison.OrdinalIgnoreCase) && IsSelfEvaluation.Equals("Y") || isFeedbackAvailable.Equals("Y")))
                {
                   
                    // Both branches pass a tag key and an app resource string to GetLanguageText.
                    return App.GlobalAlertManager.GetLanguageText("Common_ViewFeedBack", Resx.AppResources.ViewFeedback);
                }
                else
                {
                    return App.GlobalAlertManager.GetLanguageText("Common_Feedback", Resx.AppResources.MobileTag_Feedback);
                }
            }
        }
    }

}
