/*
 * Gathers the offline results into one object. It holds assessment details, team members, level
 * and section feedback, and evaluation rows, plus a parallel set of coaching lists that use the
 * same element types. Every list is a public field initialized to an empty list, so a new instance
 * can be filled with Add straight away.
 */
using System.Collections.Generic;

namespace GALTETRO
{
    public class OfflineResultsViewModel
    {
        
        public List<AssessmentDetailsViewModel> AssessmentDetailsList = new List<AssessmentDetailsViewModel>();
        public List<OfflineTeamMembersViewModel> TeamMembersList = new List<OfflineTeamMembersViewModel>();
        public List<OfflineLevelFeedbackViewModel> AssessmentLevelFeedbackList = new List<OfflineLevelFeedbackViewModel>();
        public List<OfflineSectionFeedbackViewModel> AssessmentSectionFeedbackList = new List<OfflineSectionFeedbackViewModel>();
        public List<OfflineEvaluationViewModel> AssessmentEvaluationList = new List<OfflineEvaluationViewModel>();

        /// <summary>
        /// The coaching lists mirror the assessment lists, except that there is no coaching
        /// team-member list.
        /// </summary>
        public List<AssessmentDetailsViewModel> CoachingDetailsList = new List<AssessmentDetailsViewModel>();
        public List<OfflineLevelFeedbackViewModel> CoachingLevelFeedbackList = new List<OfflineLevelFeedbackViewModel>();
        public List<OfflineSectionFeedbackViewModel> CoachingSectionFeedbackList = new List<OfflineSectionFeedbackViewModel>();
        public List<OfflineEvaluationViewModel> CoachingEvaluationList = new List<OfflineEvaluationViewModel>();
        public string AssessmentsOrDays { get; set; }
         public int Number { get; set; }

    }
}
