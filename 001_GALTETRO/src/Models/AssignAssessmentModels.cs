/*
 * Assigning assessments: the schedulable assessments (AssignAssessmentViewModel), their users with
 * the assigned flag (AssignAssessmentUserViewModel; the changed ones are kept as
 * AssignAssessmentUserModel), the geography filter and the sections of a level.
 */
using System;
using System.ComponentModel;

namespace GALTETRO
{
    public class AssignAssessmentViewModel
    {
        public int AssessmentScheduleId { get; set; }
        public int AssessmentScheduleExamId { get; set; }
        public string AssessmentTitle { get; set; }
        public int StatusId { get; set; }
        public string StatusDesc { get; set; }
        public string Type { get; set; }
        public int SerialNo { get; set; }
        public string StartColor { get; set; }
        public string EndColor { get; set; }
    }

    /// <summary>
    /// A user of the assessment; Status is true when assigned. Status, IsStatusEnabled and
    /// AddQuestionBtnVisible change while the row is shown, so they notify.
    /// </summary>
    public class AssignAssessmentUserViewModel : INotifyPropertyChanged
    {
        bool? status;
        bool isStatusEnabled;
        bool addQuestionBtnVisible;

        public event PropertyChangedEventHandler PropertyChanged;

        public int UserId { get; set; }
        public string UserName { get; set; }
        public int UserAssessmentId { get; set; }
        public int StatusId { get; set; }
        public string StatusDescription { get; set; }
        public Nullable<int> AssessmentScheduleId { get; set; }
        public int AssessmentScheduleExamId { get; set; }
        public string UserTypeDescription { get; set; }
        public string ProfileImage { get; set; }
        public string TileColor { get; set; }

        public bool? Status
        {
            get { return status; }
            set
            {
                if (status == value)
                    return;
                status = value;
                OnPropertyChanged("Status");
            }
        }

        public bool IsStatusEnabled
        {
            get { return isStatusEnabled; }
            set
            {
                if (isStatusEnabled == value)
                    return;
                isStatusEnabled = value;
                OnPropertyChanged("IsStatusEnabled");
            }
        }

        public bool AddQuestionBtnVisible
        {
            get { return addQuestionBtnVisible; }
            set
            {
                if (addQuestionBtnVisible == value)
                    return;
                addQuestionBtnVisible = value;
                OnPropertyChanged("AddQuestionBtnVisible");
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class AssignAssessmentUserModel : AssignAssessmentUserGet_Result
    {
    }

    /// <summary>
    /// A division, zone, territory or area of the filter; its Id holds D, Z, T or A.
    /// </summary>
    public class UserGeoViewModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public bool Selected { get; set; }
    }

    public class Section
    {
        public int SectionId { get; set; }
        public string SectionDescription { get; set; }
    }
}
