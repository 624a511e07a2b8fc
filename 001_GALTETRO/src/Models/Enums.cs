/*
 * Status and type codes the screens compare with the numbers the server and the dashboard tiles
 * use: 1 open (not yet started), 2 in progress (on the phone: not yet synchronized), 4 completed,
 * 6 not attended, 7 submitted, 9 reopened; question types use the MobileQuestionType codes 1-6.
 */
namespace GALTETRO
{
    /// <summary>
    /// Result tabs of the coaching results; the same numbers as Constants.Status.
    /// </summary>
    public enum SelfAssessmentStatus
    {
        UnSynchronized = 2,
        Completed = 4,
        NotAttended = 6
    }

    /// <summary>
    /// Result tabs of my results, set into StatusType and compared with Constants.Status.
    /// </summary>
    public enum MyDocument
    {
        OutProgress = 2,
        Completed = 4,
        Active = 6
    }

    /// <summary>
    /// Performance enhancement tabs and statuses.
    /// </summary>
    public enum OpenStatus
    {
        Open = 1,
        InProgress = 2,
        Submitted = 7
    }

    public enum SubStatus
    {
        Open = 1,
        Inprogress = 2,
        Reopen = 9
    }

    public enum ExamStatus
    {
        Submitted = 1
    }

    /// <summary>
    /// The LanguageCode preference: 0 shows the default texts, 1 the regional ones.
    /// </summary>
    public enum SupportedLanguage
    {
        English = 0,
        Regional = 1
    }

    public class ApplicationEnum
    {
        /// <summary>
        /// MobileQuestionType codes, as QuestionTypeDataTemplateSelector maps them (6, the
        /// evaluation form of agree or disagree, is set as a number), also compared with
        /// QuestionTypeId: a single answer question is the true or false form, a paragraph is free
        /// text, and a shown child question becomes type 1 (trueorfalse), as
        /// OfflineDataAccess.UpdateQuestionsAnswerbyChildId stores it.
        /// </summary>
        public enum QuestionType
        {
            MultipleChoice = 1,
            trueorfalse = 1,
            TrueorFalse = 2,
            Single = 2,
            FillInTheBlanks = 3,
            AgreeorDisagree = 4,
            Paragraph = 5
        }

        /// <summary>
        /// QuestionareTypeId codes, the same numbers as Constants.QuestionareType.
        /// </summary>
        public enum QuestionareType
        {
            YesNoNA = 2,
            AgreeDisagree = 4,
            FreeText = 5
        }
    }
}
