/*
 * Holds the data for one assessment schedule entry, question or answer choice, and turns it into
 * the text, flags and colours that Xamarin.Forms bindings show. Each settable property stores its
 * value in a private field and returns early when the new value equals the old one. Otherwise it
 * raises PropertyChanged for itself and for every computed property whose getter reads it, so
 * those bound labels refresh together. Computed properties store nothing and recompute on every
 * read. Some of them read the user preference store through DependencyService, or translated text
 * through App.GlobalAlertManager and a shared static GlobalAlert. The agree and disagree button
 * texts are fixed once, when an instance is constructed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using SQLite;
using Xamarin.Forms;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GALTETRO
{
    /// <summary>
    /// Every notification below names its property with a string literal. Renaming a property means
    /// updating its own setter and every other setter that raises that name as a dependent;
    /// otherwise bindings to the new name stop refreshing.
    /// </summary>
    public class AssesmentViewModel : INotifyPropertyChanged
    {
        #region -- Private members --
        /// <summary>
        /// Read only by GetLanguageTags, which opens it on its first call and queries the LanguageTag table through it.
        /// </summary>
        SQLiteConnection sqlConnection;
        int id;
        string assessmentCode;
        string assessmentTitle;
        string role;
        string level;
        string fromDate;
        string toDate;
        string duration;
        int assessmentQuestionId;
        int assessmentScheduleId;
        int assessmentScheduleExamId;
        int? questionBankId;
        int? score;
        bool? isCorrectAnswer;
        int? questionareTypeId;
        int? sequenceNo;
        string questionText;
        int? defaultScore;
        int? questionTypeId;
        bool? isSuffleChoice;
        int? choiceTypeId;
        bool? isAllMandatory;
        bool? isRegionalLanguage;
        string regionalLanguageQuestionText;
        int? choiceId;
        string choiceText;
        string originalChoiceText;
        int? answerScoreValue;
        int? childQuestionId;
        bool? correctAnswer;
        bool? choosedAnswer;
        bool? isAgree;
        string userType;
        int? totalQuestions;
        int totalMarks;
        int totalTime;
        string startDate;
        string endDate;
        bool? isAllowMultipleAnswer;
        string fName;
        string lName;
        string name;
        int userId;
        string timeTaken;
        string timeRemaining;
        int attendedQuestions;
        DateTime? scheduleStartDate;
        DateTime? scheduleEndDate;
        string statusDescription;
        int? statusId;
        string regionalLanguageChoiceText;
        string section;
        decimal? percentage;
        string answeredText;
        string displayFormat;
        int levelId;
        bool? highlightCorrectChoice;
        bool? highlightWrongChoice;
        bool isRemainingTime;
        int assessmentSerialNo;
        int marketId;
        int? schedullerStatus;
        bool isMobileDownload;
        int? syncPercentage;
        int completedPercentage;
        int isCompleted;
        string feedbackText;
        bool answerSubmitted;
        int timeTakenInSeconds;
        int chosenLanguage;
        string choice;

        /// <summary>
        /// Starts as an empty list, so a binding reads an empty collection rather than null until a
        /// caller replaces it.
        /// </summary>
        List<GlobalAlert.ButtonTextAndColour> fillinblanksCollectionColour = new List<GlobalAlert.ButtonTextAndColour>();

        /// <summary>
        /// Both check-text colours start as the same grey hex string and keep it until a caller
        /// sets another value.
        /// </summary>
        string checkTextColour = "#83888C";
        string agreeCheckTextColour = "#83888C";
        List<string> trueorFalse;
        string orientation;
        /// <summary>
        /// Starts empty for the same reason as the colour list above. TrueorFalse has no
        /// initializer and starts null.
        /// </summary>
        List<string> fillinblanksCollection = new List<string>();
        /// <summary>
        /// -1 equals no zero-based list position, so no choice counts as selected until a caller
        /// sets one. SelectedIndex uses the same starting value.
        /// </summary>
        int selectedChoiceIndex = -1;
        bool multiChoiceSelected;
        bool isShowResultToAttendees;
        bool isScoreCalculationRequired;
        int mobileQuestionType;
        string examType;

        /// <summary>
        /// Starts true, so a new instance reports its sync as complete until a caller sets it
        /// false.
        /// </summary>
        bool syncCompleted = true;
        string designation;
        bool agreeOrNotChecked;
        bool isCheckBoxEnabled;
        bool agreeOrNotVisible;
        int row;
        int questionOrder;
        bool? isHide;
        string freeTextDescription;
        int assessmentScheduleStatus;
        bool evaluationEnable;
        string evaluationText;
        int selectedIndex = -1;
        string remarksText;
        string remarksTitle;
        bool remarksVisible;
        bool submitVisible;
        bool submitEnable;
        bool tabSelected;
        string tabName;
        string tileStartColor;
        string tileEndColor;
        /// <summary>
        /// Default gradient pair for StartColor and EndColor. The tile colour pair has no default
        /// and starts null.
        /// </summary>
        string startColor = "#017faf";
        string endColor = "#00a4e1";
        int? ratingId;
        string ratingRemarks;
        string ratingDesc;
        string ratingColor;
        bool ratingFeedbackVisible;
        bool answerLabelVisible;
        bool contentViewVisible;
        int isEvaluate;

        /// <summary>
        /// The attribute targets the event's hidden delegate field, so serializers that honour
        /// NonSerialized skip the subscriber list when the object is serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        #region Public Properties

        /// <summary>
        /// ID
        /// </summary>
        public int ID
       {
            get { return id; }
            set
           {
                // Returning early on an equal value means an assignment that changes nothing
                // raises no PropertyChanged and triggers no binding refresh. Every setter below
                // follows this pattern.
                if (id == value)
                    return;

                id = value;
                OnPropertyChanged("ID");
            }
        }

        /// <summary>
        /// [AssessmentCode]
        /// </summary>
        public string AssessmentCode
        {

            get { return assessmentCode; }
            set
            {
                // Ordinal comparison: values that differ only in letter case still count as a
                // change and raise the event.
                if (string.Equals(assessmentCode, value, StringComparison.Ordinal))
                    return;

                assessmentCode = value;
                OnPropertyChanged("AssessmentCode");
            }
        }
        /// <summary>
        /// [AssessmentTitle]
        /// </summary>
        public string AssessmentTitle
        {

            get { return assessmentTitle; }
            set
            {
                if (string.Equals(assessmentTitle, value, StringComparison.Ordinal)) return;

                assessmentTitle = value;
                // PercentageScored can return the first letter of the title in place of a number,
                // so it is refreshed along with the title.
                OnPropertyChanged("PercentageScored");
                OnPropertyChanged("AssessmentTitle");
            }
        }
        public string Role
        {

            get { return role; }
            set
            {
                if (string.Equals(role, value, StringComparison.Ordinal))
                    return;

                role = value;
                OnPropertyChanged("Role");
            }
        }
        public string Level
        {

            get { return level; }
            set
            {
                if (string.Equals(level, value, StringComparison.Ordinal))
                    return;

                level = value;
                OnPropertyChanged("Level");
            }
        }
        public string FromDate
        {

            get { return fromDate; }
            set
            {
                if (string.Equals(fromDate, value, StringComparison.Ordinal))
                    return;

                fromDate = value;
                OnPropertyChanged("FromDate");
            }
        }
        public string ToDate
        {

            get { return toDate; }
            set
            {
                if (string.Equals(toDate, value, StringComparison.Ordinal))
                    return;

                toDate = value;
                OnPropertyChanged("ToDate");
            }
        }
        public string Duration
        {
            get { return duration; }
            set
            {
                if (string.Equals(duration, value, StringComparison.Ordinal))
                    return;

                duration = value;
                // TotalRemainingTime parses Duration and InProgressLabel tests it for null, so
                // both are refreshed before Duration itself.
                OnPropertyChanged("TotalRemainingTime"); 
                OnPropertyChanged("InProgressLabel");
                OnPropertyChanged("Duration");

            }
        }

        public int AssessmentQuestionId
        {
            get { return assessmentQuestionId; }
            set
            {
                if (assessmentQuestionId == value)
                    return;

                assessmentQuestionId = value;
                OnPropertyChanged("AssessmentQuestionId");
            }
        }
        public int AssessmentScheduleId
        {
            get { return assessmentScheduleId; }
            set
            {
                if (assessmentScheduleId == value)
                    return;

                assessmentScheduleId = value;
                OnPropertyChanged("AssessmentScheduleId");
            }
        }
        public int AssessmentScheduleExamId
        {
            get { return assessmentScheduleExamId; }
            set
            {
                if (assessmentScheduleExamId == value)
                    return;

                assessmentScheduleExamId = value;
                OnPropertyChanged("AssessmentScheduleExamId");
            }
        }
        public int? QuestionBankId
        {
            get { return questionBankId; }
            set
            {
                // The lifted == on nullable ints treats two nulls as equal and a null against a
                // number as unequal. Setting null over null therefore raises nothing, while
                // setting null over 5 does.
                if (questionBankId == value)
                    return;

                questionBankId = value;
                OnPropertyChanged("QuestionBankId");
            }
        }
        public int? Score
        {
            get { return score; }
            set
            {
                if (score == value)
                    return;

                score = value;
                // PercentageScored shows the raw score when DisplayFormat is "S", and FinalMark
                // builds "score/total", so both depend on Score.
                OnPropertyChanged("PercentageScored");
                OnPropertyChanged("FinalMark");
                OnPropertyChanged("Score");
            }
        }
        public bool? IsCorrectAnswer
        {
            get { return isCorrectAnswer; }
            set
            {
                if (isCorrectAnswer == value)
                    return;

                isCorrectAnswer = value;
                OnPropertyChanged("IsCorrectAnswer");
            }
        }
        public int? QuestionareTypeId
        {
            get { return questionareTypeId; }
            set
            {
                if (questionareTypeId == value)
                    return;

                questionareTypeId = value;
                OnPropertyChanged("QuestionareTypeId");
            }
        }
        public int? SequenceNo
        {
            get { return sequenceNo; }
            set
            {
                if (sequenceNo == value)
                    return;

                sequenceNo = value;
                OnPropertyChanged("SequenceNo");
            }
        }
        public string QuestionText
        {
            get { return questionText; }
            set
            {
                if (String.Equals(questionText, value, StringComparison.Ordinal))
                    return;

                questionText = value;
                OnPropertyChanged("QuestionText");
            }
        }
        public int? DefaultScore
        {
            get { return defaultScore; }
            set
            {
                if (defaultScore == value)
                    return;

                defaultScore = value;
                OnPropertyChanged("DefaultScore");
            }
        }
        public int? QuestionTypeId
        {
            get { return questionTypeId; }
            set
            {
                if (questionTypeId == value)
                    return;

                questionTypeId = value;
                OnPropertyChanged("QuestionTypeId");
            }
        }
        public bool? IsSuffleChoice
        {
            get { return isSuffleChoice; }
            set
            {
                if (isSuffleChoice == value)
                    return;

                isSuffleChoice = value;
                OnPropertyChanged("IsSuffleChoice");
            }
        }
        public int? ChoiceTypeId
        {
            get { return choiceTypeId; }
            set
            {
                if (choiceTypeId == value)
                    return;

                choiceTypeId = value;
                OnPropertyChanged("ChoiceTypeId");
            }
        }
        public bool? IsAllMandatory
        {
            get { return isAllMandatory; }
            set
            {
                if (isAllMandatory == value)
                    return;

                isAllMandatory = value;
                OnPropertyChanged("IsAllMandatory");
            }
        }
        public bool? IsRegionalLanguage
        {
            get { return isRegionalLanguage; }
            set
            {
                if (isRegionalLanguage == value)
                    return;

                isRegionalLanguage = value;
                OnPropertyChanged("IsRegionalLanguage");
            }
        }
        public string RegionalLanguageQuestionText
        {
            get { return regionalLanguageQuestionText; }
            set
            {
                if (String.Equals(regionalLanguageQuestionText, value, StringComparison.Ordinal))
                    return;

                regionalLanguageQuestionText = value;

                OnPropertyChanged("RegionalLanguageQuestionText");
            }
        }
        public int? ChoiceId
        {
            get { return choiceId; }
            set
            {
                if (choiceId == value)
                    return;

                choiceId = value;
                OnPropertyChanged("ChoiceId");
            }
        }
        public string ChoiceText
        {
            get { return choiceText; }
            set
            {
                if (String.Equals(choiceText, value, StringComparison.Ordinal))
                    return;

                choiceText = value;
                OnPropertyChanged("ChoiceText");
            }
        }
        public string OriginalChoiceText
        {
            get { return originalChoiceText; }
            set
            {
                if (String.Equals(originalChoiceText, value, StringComparison.Ordinal))
                    return;

                originalChoiceText = value;
                OnPropertyChanged("OriginalChoiceText");
            }
        }
        /// <summary>
        /// The name raised is the property's own lowercase name, not the name of its backing field,
        /// since bindings listen by property name.
        /// </summary>
        public int? answerScore
        {
            get { return answerScoreValue; }
            set
            {
                if (answerScoreValue == value)
                    return;

                answerScoreValue = value;
                OnPropertyChanged("answerScore");
            }
        }
        public int? ChildQuestionId
        {
            get { return childQuestionId; }
            set
            {
                if (childQuestionId == value)
                    return;

                childQuestionId = value;
                OnPropertyChanged("ChildQuestionId");
            }
        }
        public bool? CorrectAnswer
        {
            get { return correctAnswer; }
            set
            {
                if (correctAnswer == value)
                    return;

                correctAnswer = value;
                OnPropertyChanged("CorrectAnswer");
            }
        }
        public bool? ChoosedAnswer
        {
            get { return choosedAnswer; }
            set
            {
                if (choosedAnswer == value)
                    return;

                choosedAnswer = value;
                OnPropertyChanged("ChoosedAnswer");
            }
        }
        public bool? IsAgree
        {
            get { return isAgree; }
            set
            {
                if (isAgree == value)
                    return;

                isAgree = value;
                OnPropertyChanged("IsAgree");
            }
        }
        public string UserType
        {
            get { return userType; }
            set
            {
                // == on strings compares values ordinally, so this check behaves the same as the
                // string.Equals checks in the other setters.
                if (userType == value)
                    return;

                userType = value;
                OnPropertyChanged("UserType");
            }
        }
        public int? TotalQuestions
        {
            get { return totalQuestions; }
            set
            {
                if (totalQuestions == value)
                    return;

                totalQuestions = value;
                // RemainingPercentage divides Attendedquestions by this count, so changing either
                // one refreshes it.
                OnPropertyChanged("RemainingPercentage");
                OnPropertyChanged("TotalQuestions");
            }
        }
        public int TotalMarks
        {
            get { return totalMarks; }
            set
            {
                if (totalMarks == value)
                    return;

                totalMarks = value;
                // FinalMark prints this value as the denominator, for example "8/10".
                OnPropertyChanged("FinalMark");
                OnPropertyChanged("TotalMarks");
            }
        }
        public int TotalTime
        {
            get { return totalTime; }
            set
            {
                if (totalTime == value)
                    return;

                totalTime = value;
                OnPropertyChanged("TotalTime");
            }
        }
        public string StartDate
        {
            get { return startDate; }
            set
            {
                if (String.Equals(startDate, value, StringComparison.Ordinal))
                    return;

                startDate = value;
                OnPropertyChanged("StartDate");
            }
        }

        public string EndDate
        {
            get { return endDate; }
            set
            {
                if (String.Equals(endDate, value, StringComparison.Ordinal))
                    return;

                endDate = value;
                OnPropertyChanged("EndDate");
            }
        }
        public bool? IsAllowMultipleAnswer
        {
            get
            {
                return isAllowMultipleAnswer;
            }
            set
            {
                if (isAllowMultipleAnswer == value)
                    return;

                isAllowMultipleAnswer = value;
                OnPropertyChanged("IsAllowMultipleAnswer");
            }
        }
        public string FName
        {
            get { return fName; }
            set
            {
                if (String.Equals(fName, value, StringComparison.Ordinal))
                    return;

                fName = value;
                // MemberName and MemberNameDesignation both concatenate the first and last names,
                // so a change to either name refreshes both.
                OnPropertyChanged("MemberName");
                OnPropertyChanged("MemberNameDesignation");

                OnPropertyChanged("FName");
            }
        }
        public string LName
        {
            get { return lName; }
            set
            {
                if (String.Equals(lName, value, StringComparison.Ordinal))
                    return;

                lName = value;
                OnPropertyChanged("MemberName");
                OnPropertyChanged("MemberNameDesignation");
                OnPropertyChanged("LName");
            }
        }
        public string Name
        {
            get { return name; }
            set
            {
                if (String.Equals(name, value, StringComparison.Ordinal))
                    return;

                name = value;
                OnPropertyChanged("Name");
            }
        }
        public int UserId
        {
            get { return userId; }
            set
            {
                if (userId == value)
                    return;

                userId = value;
                OnPropertyChanged("UserId");
            }
        }
        public string TimeTaken
        {
            get { return timeTaken; }
            set
            {
                if (String.Equals(timeTaken, value, StringComparison.Ordinal))
                    return;

                timeTaken = value;
                // TimeTakenShow parses this string and IsTimeTakenShow tests that result, so both
                // are refreshed with it.
                OnPropertyChanged("TimeTakenShow");
                OnPropertyChanged("IsTimeTakenShow");
                OnPropertyChanged("TimeTaken");
            }
        }
        public string TimeRemaining
        {
            get { return timeRemaining; }
            set
            {
                if (String.Equals(timeRemaining, value, StringComparison.Ordinal))
                    return;

                timeRemaining = value;
                OnPropertyChanged("TimeRemaining");
            }
        }
        public int Attendedquestions
        {
            get { return attendedQuestions; }
            set
            {
                if (attendedQuestions == value)
                    return;

                attendedQuestions = value;
                // Together with TotalQuestions, this feeds the attended percentage shown by
                // RemainingPercentage.
                OnPropertyChanged("RemainingPercentage");
                OnPropertyChanged("Attendedquestions");
            }
        }
        public DateTime? ScheduleStartDate
        {
            get { return scheduleStartDate; }
            set
            {
                if (scheduleStartDate == value)
                    return;

                scheduleStartDate = value;
                // DurationPeriod and ExamDate both need the start and end dates, so both are
                // refreshed from either setter.
                OnPropertyChanged("DurationPeriod");
                OnPropertyChanged("ExamDate");
                OnPropertyChanged("ScheduleStartDate");
            }
        }
        public DateTime? ScheduleEndDate
        {
            get { return scheduleEndDate; }
            set
            {
                if (scheduleEndDate == value)
                    return;

                scheduleEndDate = value;
                OnPropertyChanged("DurationPeriod");
                OnPropertyChanged("ExamDate");
                OnPropertyChanged("ScheduleEndDate");
            }
        }
        public string StatusDescription
        {
            get { return statusDescription; }
            set
            {
                if (String.Equals(statusDescription, value, StringComparison.Ordinal))
                    return;

                statusDescription = value;
                // StatusDesc translates this text, so it is refreshed first.
                OnPropertyChanged("StatusDesc");
                OnPropertyChanged("StatusDescription");
            }
        }
        public int? StatusId
        {
            get { return statusId; }
            set
            {
                if (statusId == value)
                    return;

                statusId = value;
                // All four visibility flags read StatusId. IsMemberVisible reads nothing else, so
                // this setter is the only one that refreshes it.
                OnPropertyChanged("IsDownloadVisible");
                OnPropertyChanged("IsMemberVisible");
                OnPropertyChanged("IsPlayVisible");
                OnPropertyChanged("IsDocumentVisible");
                OnPropertyChanged("StatusId");
            }
        }
        public string RegionalLanguageChoiceText
        {
            get { return regionalLanguageChoiceText; }
            set
            {
                if (String.Equals(regionalLanguageChoiceText, value, StringComparison.Ordinal))
                    return;

                regionalLanguageChoiceText = value;
                OnPropertyChanged("RegionalLanguageChoiceText");
            }
        }
        public string Section
        {
            get { return section; }
            set
            {
                if (String.Equals(section, value, StringComparison.Ordinal))
                    return;

                section = value;
                OnPropertyChanged("Section");
            }
        }
        public decimal? Percentage
        {
            get { return percentage; }
            set
            {
                if (percentage == value)
                    return;

                percentage = value;
                // PercentageScored prints this value rounded and PercentageValue converts it, so
                // both follow it.
                OnPropertyChanged("PercentageScored");
                OnPropertyChanged("PercentageValue");
                OnPropertyChanged("Percentage");
            }
        }
        public string AnsweredText
        { get { return answeredText; }
            set
            {
                if (String.Equals(answeredText, value, StringComparison.Ordinal))
                    return;

                answeredText = value;
                OnPropertyChanged("AnsweredText");
            }
        }
        public string DisplayFormat
        {
            get { return displayFormat; }
            set
            {
                if (String.Equals(displayFormat, value, StringComparison.Ordinal))
                    return;

                displayFormat = value;
                // The format decides between score and percentage display in IsScore,
                // PercentageScored and FinalMark, so all three are refreshed.
                OnPropertyChanged("IsScore");
                OnPropertyChanged("PercentageScored");
                OnPropertyChanged("FinalMark");
                OnPropertyChanged("DisplayFormat");
            }
        }
        public int LevelId
        {
            get { return levelId; }
            set
            {
                if (levelId == value)
                    return;

                levelId = value;
                OnPropertyChanged("LevelId");
            }
        }
        public bool? HighlightCorrectChoice
        {
            get { return highlightCorrectChoice; }
            set
            {
                if (highlightCorrectChoice == value)
                    return;

                highlightCorrectChoice = value;
                OnPropertyChanged("HighlightCorrectChoice");
            }
        }
        public bool? HighlightWrongChoice
        {
            get { return highlightWrongChoice; }
            set
            {
                if (highlightWrongChoice == value)
                    return;

                highlightWrongChoice = value;
                OnPropertyChanged("HighlightWrongChoice");
            }
        }
        public bool IsRemainingTime
        {
            get { return isRemainingTime; }
            set
            {
                if (isRemainingTime == value)
                    return;

                isRemainingTime = value;
                OnPropertyChanged("IsRemainingTime");
            }
        }
        public int AssessmentSerialNo
        {
            get { return assessmentSerialNo; }
            set
            {
                if (assessmentSerialNo == value)
                    return;

                assessmentSerialNo = value;
                OnPropertyChanged("AssessmentSerialNo");
            }
        }
        public int MarketId
        {
            get { return marketId; }
            set
            {
                if (marketId == value)
                    return;

                marketId = value;
                OnPropertyChanged("MarketId");
            }
        }
        public int? SchedullerStatus
        {
            get { return schedullerStatus; }
            set
            {

                if (schedullerStatus == value)
                    return;

                schedullerStatus = value;
                OnPropertyChanged("SchedullerStatus");
            }

        }
        public bool IsMobileDownload
        {
            get { return isMobileDownload; }
            set
            {
                if (isMobileDownload == value)
                    return;

                isMobileDownload = value;
                // The download, play and document flags check this value together with a StatusId
                // of 2. IsMemberVisible does not read it, so it is not raised here.
                OnPropertyChanged("IsDownloadVisible");
                OnPropertyChanged("IsPlayVisible");
                OnPropertyChanged("IsDocumentVisible");
                OnPropertyChanged("IsMobileDownload");
            }
        }
        public int? SyncPercentage
        {
            get { return syncPercentage; }
            set
            {
                if (syncPercentage == value)
                    return;

                syncPercentage = value;
                // CompletedSyncPercentage prints this value unless CompletedPercentage is already
                // 100.
                OnPropertyChanged("CompletedSyncPercentage");
                OnPropertyChanged("SyncPercentage");
            }
        }
        public int CompletedPercentage
        {
            get { return completedPercentage; }
            set
            {
                if (completedPercentage == value)
                    return;

                completedPercentage = value;
                // At exactly 100 this value overrides SyncPercentage in CompletedSyncPercentage,
                // so that text is refreshed here too.
                OnPropertyChanged("CompletedSyncPercentage");
                OnPropertyChanged("CompletedPercentage");
            }
        }
        public int IsCompleṭed 
        {
            get { return isCompleted; }
            set
            {
                if (isCompleted == value)
                    return;
                isCompleted = value;
                // The raised name must match the property's declared name character for character,
                // or bindings to it will not refresh.
                OnPropertyChanged("IsCompleṭed");
            }
        }
        public string FeedbackText
        {
            get { return feedbackText; }
            set
            {
                if (String.Equals(feedbackText, value, StringComparison.Ordinal))
                    return;

                feedbackText = value;
                OnPropertyChanged("FeedbackText");
            }
        }

        public string DurationPeriod
        {
            get
            {
                try
                {
                    // Both dates must be present. With either missing the text is "N/A", and the
                    // catch also returns "N/A" after writing the message to debug output.
                    if (ScheduleStartDate != null)
                    {
                        if (ScheduleEndDate != null)
                        {
                            // Each date is formatted as a two-digit day, an abbreviated month and
                            // a four-digit year. The invariant culture keeps month names in
                            // English whatever the device language.
                            return ScheduleStartDate.Value.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + " to " + ScheduleEndDate.Value.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
                        }
                    }

                    return "N/A";
                }
                catch (Exception e)
                {
                    Debug.Print(e.Message);
                    return "N/A";
                }
            }



        }
        public bool IsScore
        {
            get
            {
                // True for a null or empty format and for anything other than exactly "P". The
                // comparison is ordinal, so a lowercase "p" still counts as a score format.
                return string.IsNullOrEmpty(DisplayFormat) || !DisplayFormat.Equals("P");
            }
        }

        public bool IsDownloadVisible
        {
            get
            {
                // The checks run in order. Schedule status 1 hides the button first; then status 2
                // without a mobile download hides it; otherwise it is hidden only for status 7 or
                // 10.
                if (AssessmentScheduleStatus == 1)
                {
                    return false;
                }
                if (IsMobileDownload == false && StatusId != null && StatusId.Equals(2))
                {
                    return false;
                }
                // Nullable Equals returns false when StatusId has no value rather than throwing,
                // so a null status reaches this line and the button shows.
                return !(StatusId != null && StatusId.Equals(7) || StatusId.Equals(10));

            }
        }
        public bool IsMemberVisible
        {
            get
            {
                // Status 1 or 2 hides member details. A null status or any other value shows them.
                if (StatusId != null)
                {
                    if (StatusId.Equals(1) || StatusId.Equals(2))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        public bool IsPlayVisible
        {
            get
            {
                // Schedule status 1 always hides play. Otherwise play is hidden only when the item
                // is not a mobile download and its status is 2; a null status leaves it visible.
                if (AssessmentScheduleStatus == 1)
                {
                    return false;
                }
               
                return !(IsMobileDownload == false && StatusId.Equals(2));
            }
            set
            {
                if (IsPlayVisible == value)
                    return;
                OnPropertyChanged("IsPlayVisible");
            }
        }
        public string RemainingPercentage
        {
            get
            {
                // Integer division truncates. With 7 of 20 attended, 700 / 20 gives "35 %"; with 7
                // of 15, 700 / 15 gives "46 %". A count of zero gives "100 %" instead of dividing.
                if (TotalQuestions.GetValueOrDefault() != 0)
                    return string.Format("{0} %", Attendedquestions * 100 / TotalQuestions);

                return "100 %";
            }
        }
        public string PercentageScored
        {
            get
            {
                // When the stored preference equals "Y" in any case, and results are hidden from
                // attendees or no score is calculated, the tile shows the title's upper-cased
                // first letter in place of any number.
                if (DependencyService.Get<IUserPreferences>().GetString(Global.Constants.ISSHOWRESULTACCOUNTABLE).Equals("Y", StringComparison.OrdinalIgnoreCase))
                {
                    if (!IsShowResultToAttendees || !IsScoreCalculationRequired)
                    {
                        return string.IsNullOrEmpty(AssessmentTitle) ? string.Empty : AssessmentTitle.ToUpper().Substring(0, 1);
                    }
                }

                // An empty format shows nothing. This check comes after the preference check, so
                // the title initial can still appear with no format set.
                if (string.IsNullOrEmpty(DisplayFormat)) { return string.Empty; }

                // With format "S" (exact case) the raw score is shown; with no score yet, the
                // title initial takes its place.
                if (DisplayFormat.Equals("S"))
                {
                    if (Score != null)
                    {
                        return Score.ToString();
                    }

                    return string.IsNullOrEmpty(AssessmentTitle) ? string.Empty : AssessmentTitle.ToUpper().Substring(0, 1);
                }

                // Every other non-empty format shows a percentage. Convert.ToInt32 rounds a
                // decimal to the nearest whole number with ties to even: 72.6 gives "73%", 72.5
                // gives "72%" and 73.5 gives "74%".
                if (Percentage != null)
                {
                    return Convert.ToInt32(Percentage.Value) + "%";
                }

                return "0%";
            }

        }
        public string TotalRemainingTime
        {
            get
            {
                // The Duration string is parsed as a date-time and only its time of day is used.
                // For example, "01:30:00" less 600 seconds taken gives "01:20:00". If more time
                // has been taken than the duration allows, the TimeSpan prints negative, as in
                // "-00:10:00".
                if (!Duration.IsNullOrEmpty())
                {
                    return (Convert.ToDateTime(Duration, CultureInfo.InvariantCulture).TimeOfDay - TimeSpan.FromSeconds(TimeTakenInSeconds)).ToString();
                }
                else
                {
                    // With no duration, the elapsed time itself is shown in the same TimeSpan
                    // format.
                    return TimeSpan.FromSeconds(TimeTakenInSeconds).ToString();
                }
            }
        }
        public string TakenTime
        {
            get
            {
                // TimeSpan's default format is [-][d.]hh:mm:ss. 3725 seconds gives "01:02:05", and
                // 90000 seconds gives "1.01:00:00" with a day part.
                return TimeSpan.FromSeconds(TimeTakenInSeconds).ToString();
            }
        }
        public bool AnswerSubmitted
        {
            get { return answerSubmitted; }
            set
            {
                // Nothing else is computed from this flag, so only its own name is raised.
                if (answerSubmitted == value) return;
                answerSubmitted = value;
                OnPropertyChanged("AnswerSubmitted");
            }
        }
        public int TimeTakenInSeconds
        {
            get { return timeTakenInSeconds; }
            set
            {
                if (timeTakenInSeconds == value)
                    return;

                timeTakenInSeconds = value;
                // Both elapsed-time texts are derived from this count, so both are refreshed.
                OnPropertyChanged("TotalRemainingTime");
                OnPropertyChanged("TakenTime");
                OnPropertyChanged("TimeTakenInSeconds");
            }
        }
        public int ChosenLanguage
        {
            get { return chosenLanguage; }
            set
            {
                if (chosenLanguage == value) return;
                chosenLanguage = value;
                OnPropertyChanged("ChosenLanguage");
            }
        }
        public string Choice
        {
            get
            {
                return choice;
            }
            set
            {
                if (string.Equals(choice, value, StringComparison.Ordinal))
                    return;

                choice = value;
                OnPropertyChanged("Choice");
            }
        }

        public List<string> AgreeOrNot
        {
            get
            {
                // A new list with fixed English texts is built on every read. The translated texts
                // are in AgreeOrNotColour.
                return new List<string>() { "Agree", "Disagree" };
            }
        }

        /// <summary>
        /// Static, so one GlobalAlert is shared by every instance. It is created when the type is
        /// first used, before any instance initializer reads Agree_Text.
        /// </summary>
        public static GlobalAlert globalFuctionClass = new GlobalAlert();

        public static string Agree_Text
        {
            get
            {
                // Calls the shared helper on every read, passing the lookup key and the resource
                // text.
                return globalFuctionClass.GetLanguageText("Common_Agree",Resx.AppResources.Agree);
            }
        }

        public static string Disagree_Text
        {
            get
            {
                return globalFuctionClass.GetLanguageText("Common_Disagree", Resx.AppResources.Disagree);
            }
        }
        public LanguageTag GetLanguageTags(string keyWord, int LanguageId)
        {
            if (sqlConnection == null)
            {
                sqlConnection = DependencyService.Get<ISQLite>().GetConnection();
            }
            // SQLite-net turns the Where predicate into a query. The first row whose keyword and
            // language ID both match is returned, or null when no row matches.
            return sqlConnection.Table<LanguageTag>().Where(t => t.KeyWord == keyWord && t.LanguageId == LanguageId).FirstOrDefault();
        }

        public List<GlobalAlert.ButtonTextAndColour> AgreeOrNotColour
        {
            get
            {
                // A new list is built on each read, but it holds the same two instances every
                // time. Changes made to Agree or DisAgree therefore appear in every list handed
                // out.
                return new List<GlobalAlert.ButtonTextAndColour>() { Agree, DisAgree };
            }
        }
        /// <summary>
        /// Instance field initializers run during construction, so each instance reads the agree
        /// and disagree texts once. A language change afterwards does not update an existing
        /// instance.
        /// </summary>
        public GlobalAlert.ButtonTextAndColour Agree = new GlobalAlert.ButtonTextAndColour
        {
            Text = Agree_Text
        };

        public GlobalAlert.ButtonTextAndColour DisAgree = new GlobalAlert.ButtonTextAndColour
        {
            Text = Disagree_Text
        };

        public List<GlobalAlert.ButtonTextAndColour> FillinblanksCollectionColour
        {
            get
            {
                return fillinblanksCollectionColour;
            }
            set
            {
                // Equals on lists compares references. Assigning the same list object again, even
                // after changing its contents, raises nothing; assigning a new list with identical
                // items does raise.
                if (Equals(fillinblanksCollectionColour, value))
                    return;

                fillinblanksCollectionColour = value;
                OnPropertyChanged("FillinblanksCollectionColour");
            }
        }
        public string CheckTextColour
        {

            get { return checkTextColour; }
            set
            {
                if (string.Equals(checkTextColour, value, StringComparison.Ordinal))
                    return;

                checkTextColour = value;
                OnPropertyChanged("CheckTextColour");
            }
        }
        public string AgreeCheckTextColour
        {

            get { return agreeCheckTextColour; }
            set
            {
                if (string.Equals(agreeCheckTextColour, value, StringComparison.Ordinal))
                    return;

                agreeCheckTextColour = value;
                OnPropertyChanged("AgreeCheckTextColour");
            }
        }
        public List<string> TrueorFalse
        {
            get
            {
                return trueorFalse;
            }
            set
            {
                // Reference comparison as above. This list starts null, so a binding sees null
                // until a caller sets it.
                if (Equals(trueorFalse, value))
                    return;

                trueorFalse = value;
                OnPropertyChanged("TrueorFalse");
            }
        }
        public string Orientation
        {
            get
            {
                return orientation;
            }
            set
            {
                if (string.Equals(orientation, value, StringComparison.Ordinal))
                    return;

                orientation = value;
                OnPropertyChanged("Orientation");
            }
        }
        public List<string> FillinblanksCollection
        {
            get
            {
                return fillinblanksCollection;
            }
            set
            {
                if (Equals(fillinblanksCollection, value))
                    return;

                fillinblanksCollection = value;
                OnPropertyChanged("FillinblanksCollection");
            }
        }
        public int SelectedChoiceIndex
        {
            get { return selectedChoiceIndex; }
            set
            {
                if (selectedChoiceIndex == value) return;
                selectedChoiceIndex = value;
                OnPropertyChanged("SelectedChoiceIndex");
            }
        }
        public bool MultiChoiceSelected
        {
            get { return multiChoiceSelected; }
            set
            {
                if (multiChoiceSelected == value) return;
                multiChoiceSelected = value;
                OnPropertyChanged("MultiChoiceSelected");
            }
        }
        public bool IsDocumentVisible
        {
            get
            {
                // Uses the same checks in the same order as IsDownloadVisible: schedule status 1,
                // then status 2 without mobile download, then status 7 or 10. The document and
                // download buttons therefore appear and hide together.
                if (AssessmentScheduleStatus == 1)
                {
                    return false;
                }
                if (IsMobileDownload == false && StatusId != null && StatusId.Equals(2))
                {
                    return false;
                }
                return !(StatusId != null && StatusId.Equals(7) || StatusId.Equals(10));

            }
            set
            {
                if (IsDocumentVisible == value)
                    return;
                OnPropertyChanged("IsDocumentVisible");
            }
        }

        public bool IsShowResultToAttendees
        {
            get { return isShowResultToAttendees; }
            set
            {
                if (isShowResultToAttendees == value)
                    return;

                isShowResultToAttendees = value;

                // Both result texts check this flag when the preference is "Y", so both are
                // refreshed.
                OnPropertyChanged("PercentageScored");
                OnPropertyChanged("FinalMark");
                OnPropertyChanged("IsShowResultToAttendees");
            }
        }
        public bool IsScoreCalculationRequired
        {
            get { return isScoreCalculationRequired; }
            set
            {
                if (isScoreCalculationRequired == value)
                    return;

                isScoreCalculationRequired = value;

                // This flag is the second condition in the same result-hiding check, so the same
                // two texts are refreshed.
                OnPropertyChanged("PercentageScored");
                OnPropertyChanged("FinalMark");
                OnPropertyChanged("IsScoreCalculationRequired");
            }
        }
        public int MobileQuestionType
        {

            get { return mobileQuestionType; }
            set
            {
                if (mobileQuestionType == value)
                    return;

                mobileQuestionType = value;
                OnPropertyChanged("MobileQuestionType");
            }
        }
        public string ExamType
        {

            get { return examType; }
            set
            {
                if (string.Equals(examType, value, StringComparison.Ordinal))
                    return;

                examType = value;
                // Whether the exam type is "EXAM" decides if a designation line is added and
                // whether the item counts as an evaluation.
                OnPropertyChanged("MemberNameDesignation");
                OnPropertyChanged("IsEvaluation");
                OnPropertyChanged("ExamType");
            }
        }
        public bool SyncCompleted
        {
            get { return syncCompleted; }
            set
            {
                if (syncCompleted == value)
                    return;

                syncCompleted = value;
                OnPropertyChanged("SyncCompleted");
            }
        }
        public string Designation
        {
            get { return designation; }
            set
            {
                if (String.Equals(designation, value, StringComparison.Ordinal))
                    return;

                designation = value;
                // Only MemberNameDesignation shows the designation, so only it is refreshed
                // besides the property itself.
                OnPropertyChanged("MemberNameDesignation");
                OnPropertyChanged("Designation");
            }
        }

        public string MemberName
        {
            // Gives "last, first". String concatenation treats null as empty, so with both names
            // null the result is ", ".
            get { return LName + ", " + FName; }
        }
        public string MemberNameDesignation
        {
            get
            {
                // The comparison ignores case. For an "EXAM" type only the name is shown; any
                // other type adds the designation on a second line.
                if (string.Equals(ExamType, "EXAM", StringComparison.OrdinalIgnoreCase))
                {
                    return MemberName;
                }

                return MemberName + "\n" + Designation;
            }
        }
        public bool IsEvaluation
        {
            get
            {
                // False only for the "EXAM" type in any case. Every other type counts as an
                // evaluation.
                if (string.Equals(ExamType, "EXAM", StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
                return true;

            }
        }
        public string ExamDate
        {
            get
            {
                try
                {
                    // Same date format as DurationPeriod. When either date is missing, or
                    // formatting throws, the text shows today's date at both ends, "N/A" is never
                    // used.
                    if (ScheduleStartDate != null)
                    {
                        if (ScheduleEndDate != null)
                        {
                            return ScheduleStartDate.Value.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + " to " + ScheduleEndDate.Value.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
                        }
                    }

                    return DateTime.Now.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + " to " + DateTime.Now.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
                }
                catch (Exception e)
                {
                    Debug.Print(e.Message);
                    return DateTime.Now.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + " to " + DateTime.Now.ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture);
                }
            }
        }

        public string InProgressLabel
        {
            get
            {
                // Only null selects the duration label. An empty Duration string still gets the
                // "Remaining" label.
                if (Duration == null)
                {
                    return App.GlobalAlertManager.GetLanguageText("Common_Duration", Resx.AppResources.Common_Duration);
                }
                return App.GlobalAlertManager.GetLanguageText("MobileTag_Remaining", Resx.AppResources.Remaining);
            }
        }

        public string TimeTakenLabel
        {
            get
            {
                return App.GlobalAlertManager.GetLanguageText("Common_TimeTaken", Resx.AppResources.Common_TimeTaken);
            }
        }

        public string TimeTakenShow
        {
            get
            {
                try
                {
                    // TimeTaken is parsed as a TimeSpan and its ticks become a DateTime, so
                    // HH:mm:ss shows only the time-of-day part. "01:02:03" stays "01:02:03", while
                    // "1.02:03:04" loses its day and shows "02:03:04".
                    if (!string.IsNullOrEmpty(TimeTaken))
                    {
                        var time = TimeSpan.Parse(TimeTaken, CultureInfo.InvariantCulture);
                        DateTime dateformat = new DateTime(time.Ticks);
                        return dateformat.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
                    }
                    // Null or empty input shows nothing. A parse failure, or a negative span that
                    // DateTime rejects, is caught and also shows nothing.
                    return string.Empty;
                }
                catch (Exception e)
                {
                    Debug.Print(e.Message);
                    return string.Empty;
                }
            }
        }

        public bool IsTimeTakenShow
        {
            get
            {
                // Hidden exactly when TimeTakenShow is empty, which covers a missing value and an
                // unparsable one.
                if (string.IsNullOrEmpty(TimeTakenShow))
                {
                    return false;
                }
                return true;
            }
        }

        public string FinalMark
        {
            get 
            {
                // Same preference gate as PercentageScored. Here, though, hidden results give an
                // empty string rather than the title initial.
                if (DependencyService.Get<IUserPreferences>().GetString(Global.Constants.ISSHOWRESULTACCOUNTABLE).Equals("Y", StringComparison.OrdinalIgnoreCase))
                {
                    if (!IsShowResultToAttendees || !IsScoreCalculationRequired)
                    {
                        return string.Empty;
                    }
                }

                if (string.IsNullOrEmpty(DisplayFormat))
                {
                    return string.Empty;
                }

                // Any non-empty format other than "P" shows marks. A score of 8 with TotalMarks 10
                // gives "8/10", and no score gives "0/10". Format "P" shows the percentage
                // elsewhere, so this text is empty.
                if (!DisplayFormat.Equals("P"))
                {
                    if (Score != null)
                    {
                        return $"{Score}/{TotalMarks}";
                    }

                    return $"0/{TotalMarks}";
                }

                return string.Empty;
            }
        }

        public bool AgreeOrNotChecked
        {
            get { return agreeOrNotChecked; }
            set
            {
                if (agreeOrNotChecked == value)
                    return;

                agreeOrNotChecked = value;
                OnPropertyChanged("AgreeOrNotChecked");
            }
        }
        public bool IsCheckBoxEnabled
        {
            get { return isCheckBoxEnabled; }
            set
            {
                if (isCheckBoxEnabled == value)
                    return;

                isCheckBoxEnabled = value;
                OnPropertyChanged("IsCheckBoxEnabled");
            }
        }
        public bool AgreeOrNotVisible
        {
            get { return agreeOrNotVisible; }
            set
            {
                if (agreeOrNotVisible == value)
                    return;

                agreeOrNotVisible = value;
                OnPropertyChanged("AgreeOrNotVisible");
            }
        }

        public int Row
        {
            get { return row; }
            set
            {
                if (row == value)
                    return;

                row = value;
                OnPropertyChanged("Row");
            }

        }
        public int QuestionOrder
        {
            get { return questionOrder; }
            set
            {
                if (questionOrder == value)
                    return;

                questionOrder = value;
                OnPropertyChanged("QuestionOrder");
            }

        }

        public bool? IsHide
        {
            get { return isHide; }
            set
            {
                if (isHide == value)
                    return;

                isHide = value;
                OnPropertyChanged("IsHide");
            }
        }

        public string FreeTextDescription
        {
            get { return freeTextDescription; }
            set
            {
                // == on strings compares ordinally, so this check matches the string.Equals checks
                // in the other setters.
                if (freeTextDescription == value)
                    return;

                freeTextDescription = value;
                OnPropertyChanged("FreeTextDescription");
            }
        } 
        public int AssessmentScheduleStatus
        {
            get { return assessmentScheduleStatus; }
            set
            {
                // The download, play and document flags all check schedule status 1 first, so all
                // three are refreshed.
                if (assessmentScheduleStatus == value) return;
                assessmentScheduleStatus = value;
                OnPropertyChanged("IsDownloadVisible");
                OnPropertyChanged("IsPlayVisible");
                OnPropertyChanged("IsDocumentVisible");
                OnPropertyChanged("AssessmentScheduleStatus");
            }
        }
        public string StatusDesc
        {
            get
            {
                // Only exact, case-sensitive matches of "Open", "In-progress" and "Completed" are
                // translated, each under its own key with the raw description as the second
                // argument. Any other non-empty text is returned unchanged.
                if (!string.IsNullOrEmpty(StatusDescription))
                {
                    if (StatusDescription.Equals("Open"))
                    {
                        return App.GlobalAlertManager.GetLanguageText("Common_Open", StatusDescription);
                    }
                    else if (StatusDescription.Equals("In-progress"))
                    {
                        return App.GlobalAlertManager.GetLanguageText("Common_Inprogress", StatusDescription);
                    }
                    else if (StatusDescription.Equals("Completed"))
                    {
                        return
                            App.GlobalAlertManager.GetLanguageText("Common_Completed",
                                StatusDescription);
                    }
                    return StatusDescription;
                }

                // A null or empty description is looked up under the in-progress key, with that
                // null or empty description as the second argument.
                return
                    App.GlobalAlertManager.GetLanguageText("Common_Inprogress",
                        StatusDescription);
            }
        }
        public string CompletedSyncPercentage
        {
            get
            {
                // Exactly 100 completed gives "100 %" whatever SyncPercentage holds. Otherwise a
                // missing sync value gives "0 %", and 45 gives "45 %".
                if (CompletedPercentage.Equals(100))
                {
                    return "100 %";
                }

                if (SyncPercentage == null)
                {
                    return "0 %";
                }

                return $"{SyncPercentage.Value} %";
            }
        }
        public string Static_Inprogress
        {
            // Looked up again on every read, so these labels follow the current language each time
            // a binding reads them.
            get { return App.GlobalAlertManager.GetLanguageText("Common_Inprogress", Resx.AppResources.Common_Inprogress); }
        }
        public string Static_Completed
        {
            get
            {
                return App.GlobalAlertManager.GetLanguageText("Common_Completed", Resx.AppResources.Completed);
            }
        }
        public bool EvaluationEnable
        {
            get { return evaluationEnable; }
            set
            {
                if (evaluationEnable == value)
                    return;

                evaluationEnable = value;
                OnPropertyChanged("EvaluationEnable");
            }
        }
        public string EvaluationText
        {
            get { return evaluationText; }
            set
            {
                if (evaluationText == value)
                    return;

                evaluationText = value;
                OnPropertyChanged("EvaluationText");
            }
        }
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                if (selectedIndex == value) return;
                selectedIndex = value;
                OnPropertyChanged("SelectedIndex");
            }
        }
        public string RemarksText
        {
            get { return remarksText; }
            set
            {
                if (remarksText == value)
                    return;
                remarksText = value;
                OnPropertyChanged("RemarksText");
            }
        }
        public string RemarksTitle
        {
            get { return remarksTitle; }
            set
            {
                if (remarksTitle == value)
                    return;
                remarksTitle = value;
                OnPropertyChanged("RemarksTitle");
            }
        }
        public bool RemarksVisible
        {
            get { return remarksVisible; }
            set
            {
                if (remarksVisible == value)
                    return;
                remarksVisible = value;
                OnPropertyChanged("RemarksVisible");
            }
        }
        public bool SubmitVisible
        {
            get { return submitVisible; }
            set
            {
                if (submitVisible == value)
                    return;
                submitVisible = value;
                OnPropertyChanged("SubmitVisible");
            }
        }

        public bool SubmitEnable
        {
            get { return submitEnable; }
            set
            {
                if (submitEnable == value) return;
                submitEnable = value;
                OnPropertyChanged("SubmitEnable");
            }
        }
        public bool TabSelected
        {
            get { return tabSelected; }
            set
            {
                if (tabSelected == value)
                    return;
                tabSelected = value;
                // TabStripColor is derived from this flag, so it is raised first and the strip
                // colour changes with the selection.
                OnPropertyChanged("TabStripColor");
                OnPropertyChanged("TabSelected");
            }
        }
        public string TabName
        {
            get { return tabName; }
            set
            {
                if (tabName == value)
                    return;
                tabName = value;
                OnPropertyChanged("TabName");
            }
        }
        public string TileStartColor
        {
            get { return tileStartColor; }
            set
            {
                if (tileStartColor == value) return;
                tileStartColor = value;
                OnPropertyChanged("TileStartColor");
            }
        }

        public string TileEndColor
        {
            get { return tileEndColor; }
            set
            {
                if (tileEndColor == value) return;
                tileEndColor = value;
                OnPropertyChanged("TileEndColor");
            }
        }

        public Color TabStripColor
        {
            get
            {
                // An eight-digit hex is read as ARGB. Alpha 00 makes an unselected strip fully
                // transparent, while a selected tab gets the opaque colour.
                if (!TabSelected)
                    return Color.FromHex("#00000000");
                return Color.FromHex("#FC5861");
            }
        }
        public string StartColor
        {
            get { return startColor; }
            set
            {
                if (startColor == value) return;
                startColor = value;
                OnPropertyChanged("StartColor");
            }
        }

        public string EndColor
        {
            get { return endColor; }
            set
            {
                if (endColor == value) return;
                endColor = value;
                OnPropertyChanged("EndColor");
            }
        }
        public string CommonSubmit
        {
            get
            {
                return App.GlobalAlertManager.GetLanguageText("Common_Submit", Resx.AppResources.Common_Submit);
            }
        }
        public int PercentageValue
        {
            get
            {
                // Both the emptiness test and the conversion are extension methods on the nullable
                // decimal. A missing percentage gives 0.
                if (!Percentage.IsNullOrEmpty())
                {
                    return Percentage.ToInt32();
                }
                return 0;
            }
        }

        public int? RatingId
        {
            get { return ratingId; }
            set
            {
                if (ratingId == value) return;
                ratingId = value;
                OnPropertyChanged("RatingId");
            }
        }

        public string RatingRemarks
        {

            get { return ratingRemarks; }
            set
            {
                if (ratingRemarks == value)
                    return;

                ratingRemarks = value;
                OnPropertyChanged("RatingRemarks");
            }
        }

        public string RatingDesc
        {

            get { return ratingDesc; }
            set
            {
                if (ratingDesc == value)
                    return;

                ratingDesc = value;
                OnPropertyChanged("RatingDesc");
            }
        }

        public string RatingColor
        {

            get { return ratingColor; }
            set
            {
                if (ratingColor == value)
                    return;

                ratingColor = value;
                OnPropertyChanged("RatingColor");
            }
        }

        public bool RatingFeedbackVisible
        {
            get { return ratingFeedbackVisible; }
            set
            {
                if (ratingFeedbackVisible == value)
                    return;
                ratingFeedbackVisible = value;
                OnPropertyChanged("RatingFeedbackVisible");
            }
        }
        public bool AnswerLabelVisible
        {
            get { return answerLabelVisible; }
            set
            {
                if (answerLabelVisible == value)
                    return;

                answerLabelVisible = value;
                OnPropertyChanged("AnswerLabelVisible");
            }
        }
        public bool ContentViewVisible
        {
            get { return contentViewVisible; }
            set
            {
                if (contentViewVisible == value)
                    return;

                contentViewVisible = value;
                OnPropertyChanged("ContentViewVisible");
            }
        }
        public int IsEvaluate
        {
            get { return isEvaluate; }
            set
            {
                if (isEvaluate == value)
                    return;
                isEvaluate = value;
                OnPropertyChanged("IsEvaluate");
            }
        }

        public string RatingLbl
        {
            get
            {
                return App.GlobalAlertManager.GetLanguageText("Common_Rating"
                    , Resx.AppResources.Rating);
            }
        }

        public string FeedbackLbl
        {
            get
            {
                return App.GlobalAlertManager.GetLanguageText("Common_Feedback", Resx.AppResources.MobileTag_Feedback);
            }
        }

        public string Tag_Answer
        {
            get
            {
                // The translated word is followed by " : " so the answer text can follow it
                // directly.
                return App.GlobalAlertManager.GetLanguageText(
                           "Common_Answer", Resx.AppResources.MobileTag_Answer) + " : ";
            }
        }

        #endregion
        #region ====== CTOR =======

        /// <summary>
        /// Does no work of its own. Setup comes from field initializers: the default colours, the
        /// -1 indexes, the empty lists, and the Agree and DisAgree texts read through the shared
        /// GlobalAlert.
        /// </summary>
        public AssesmentViewModel()
        {
        }

        #endregion

        #region - INotifyPropertyChanged implementation -

        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            // The handler is copied to a local first. A subscriber removed on another thread
            // between the null check and the call then cannot make the invoke hit null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, eventArgs);
        }

        private void OnPropertyChanged(string propertyName)
        {
            // Wraps the name in new event arguments on every call and passes them to the protected
            // overload, which does the actual raising.
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
