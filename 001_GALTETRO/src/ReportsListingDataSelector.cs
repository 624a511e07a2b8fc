/*
 * Picks a report row template by StatusId: 1 is fresh, 2 is in progress and 4 is complete; items
 * must be ReportAndResultListingModel.
 */
using Xamarin.Forms;

namespace GALTETRO
{
    public class ReportsListingDataSelector : DataTemplateSelector
    {
        public DataTemplate FreshTemplate { get; set; }
        public DataTemplate InProgressTemplate { get; set; }
        public DataTemplate CompleteTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (((ReportAndResultListingModel)item).StatusId == 1)
            {
                return FreshTemplate;
            }
            else if (((ReportAndResultListingModel)item).StatusId == 2)
            {
                return InProgressTemplate;
            }
            else if (((ReportAndResultListingModel)item).StatusId == 4)
            {
                return (CompleteTemplate);
            }
            else
            {
                // Any other status, such as 3, shows the fresh template.
                return (FreshTemplate);
            }
        }
    }
}
