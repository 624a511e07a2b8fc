/*
 * Chooses one of five list-row templates for an assessment item. Exams and evaluations each have a
 * not-started and an in-progress template, and both share one completed template. Completion is
 * tested first, so a finished item never shows as in progress even when time has been taken.
 */
using System;
using Xamarin.Forms;

namespace GALTETRO
{
    public class AssessmentListingDataSelector : DataTemplateSelector
    {
        public DataTemplate FreshTemplate { get; set; }
        public DataTemplate InProgressTemplate { get; set; }

        public DataTemplate EvaluationTemplate { get; set; }
        public DataTemplate EvaluationProgressTemplate { get; set; }

        public DataTemplate CompletedTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // ExamType must be non-null. "EXAM" in any letter case picks the exam templates, and
            // every other value falls to the evaluation branch.
            if (((AssesmentViewModel)item).ExamType.Equals("EXAM", StringComparison.OrdinalIgnoreCase))
            {
                // An item is completed when its remaining-percentage text contains "100", or its
                // schedule end date is before today's local date, so an item ending today stays
                // open. It is also completed when a timed item has run out: Duration "00:30:00"
                // with TotalRemainingTime "00:00:00" counts, but a Duration of "00:00:00" or empty
                // never does by this test.
                if (((AssesmentViewModel)item).RemainingPercentage.Contains("100") || ((((AssesmentViewModel)item).ScheduleEndDate.HasValue && ((AssesmentViewModel)item).ScheduleEndDate < System.DateTime.Now.Date) || (((AssesmentViewModel)item).TotalRemainingTime == "00:00:00" && ((AssesmentViewModel)item).Duration != "00:00:00" && !string.IsNullOrEmpty(((AssesmentViewModel)item).Duration))))
                {
                    return CompletedTemplate;
                }
                // Any recorded time taken marks a started exam; zero means it has not begun.
                if (((AssesmentViewModel)item).TimeTakenInSeconds > 0)
                {
                    return InProgressTemplate;
                }
                else
                {
                    return FreshTemplate;
                }
            }
            else
            {
                // Same completion test as the exam branch, so completed items look alike in both
                // kinds.
                if (((AssesmentViewModel)item).RemainingPercentage.Contains("100") || ((((AssesmentViewModel)item).ScheduleEndDate.HasValue && ((AssesmentViewModel)item).ScheduleEndDate < System.DateTime.Now.Date) || (((AssesmentViewModel)item).TotalRemainingTime == "00:00:00" && ((AssesmentViewModel)item).Duration != "00:00:00" && !string.IsNullOrEmpty(((AssesmentViewModel)item).Duration))))
                {
                    return CompletedTemplate;
                }
                if (((AssesmentViewModel)item).TimeTakenInSeconds > 0)
                {
                    return EvaluationProgressTemplate;
                }
                else
                {
                    return EvaluationTemplate;
                }
            }
        }
    }
}
