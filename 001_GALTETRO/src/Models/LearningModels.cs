/*
 * Learning as the server returns it: document types (DocumentManagement), the courses under one
 * (SubDocumentManagement) with their completion, a course's files and links
 * (CurriculumAttachment) and the attachment ids still assigned (LearningAttachmentDetails). The
 * Documents, SubDocuments and CuriculumAttachment tables keep the same fields offline.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using GALTETRO.Models;

namespace GALTETRO
{
    public class DocumentManagement : MyLearningViewModel
    {
        public string BGColor { get; set; }
        public string ColBGColor { get; set; }

        public string AvatarText
        {
            get { return string.IsNullOrEmpty(DocumentManagementDescription) ? string.Empty : DocumentManagementDescription.ToUpper().Substring(0, 1); }
        }
    }

    public class SubDocumentManagement : SubDocuments
    {
        public string CategoryName { get; set; }
        /// <summary>
        /// The course's completion in percent, as text ("100" when done).
        /// </summary>
        public string CompletionPercentage { get; set; }
        public string CompletedDate { get; set; }
        public string Dates { get; set; }
        public string StatusIcon { get; set; }
        public string TileStartColor { get; set; }
        public string TileEndColor { get; set; }
        public string BGColor { get; set; }
        public string ColBGColor { get; set; }

        public string Percentage
        {
            get { return (string.IsNullOrEmpty(CompletionPercentage) ? "0" : CompletionPercentage) + " %"; }
        }

        public string AvatarText
        {
            get { return string.IsNullOrEmpty(Name) ? string.Empty : Name.ToUpper().Substring(0, 1); }
        }
    }

    /// <summary>
    /// A course file (Link empty) or web link; CompletionPercentage becomes 100 once it is opened.
    /// </summary>
    public class CurriculumAttachment : CuriculumAttachment, INotifyPropertyChanged
    {
        int completionPercentage;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Link { get; set; } = string.Empty;
        public string CompletedDate { get; set; }

        public int CompletionPercentage
        {
            get { return completionPercentage; }
            set
            {
                if (completionPercentage == value)
                    return;
                completionPercentage = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("CompletionPercentage"));
            }
        }

        public bool LinkVisible
        {
            get { return !string.IsNullOrEmpty(Link); }
        }

        public string CompletionName
        {
            get { return "% " + App.GlobalAlertManager.GetLanguageText("Common_Completed", Resx.AppResources.Completed); }
        }

        public string UpdatedDate
        {
            get { return (Updated ?? Created)?.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) ?? string.Empty; }
        }
    }

    public class LearningAttachmentDetails
    {
        public int LearningCurriculumAttachmentId { get; set; }
    }
}

namespace GALTETRO.Models
{
    /// <summary>
    /// The course item the MyLearning template names; a SubDocumentManagement.
    /// </summary>
    public class MyLearningModel : SubDocumentManagement
    {
    }
}
