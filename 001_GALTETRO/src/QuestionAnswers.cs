/*
 * Holds the answer state of one question for a form. Each answer style keeps its own selection:
 * agree/disagree, true/false, fill-in-the-blank and multiple choice. FillinBlanksAnswers and
 * MultipleChoiceList start out null.
 */
using System.Collections.Generic;

namespace GALTETRO
{
    public class QuestionAnswers
    {
        public string QuestionType { get; set; }

        public string Question { get; set; }

        public List<string> AgreeOrNot
        {
            // Builds a new two-entry list on every read, so changes made to a returned list are
            // not kept.
            get
            {
                return new List<string> { "Agree", "Disagree" };
            }
        }

        public bool AgreeorNotQuestionSelected1 { get; set; }

        public bool AgreeorNotQuestionSelected2 { get; set; }

        public string AgreeorNotQuestion1 { get; set; }

        public string AgreeorNotQuestion2 { get; set; }

        /// <summary>
        /// The default 3 lies past index 1, the last index of the two-entry AgreeOrNot and
        /// TrueorFalse lists.
        /// </summary>
        public int AgreeOrNotSelectedIndex1 { get; set; } = 3;

        public int AgreeOrNotSelectedIndex2 { get; set; } = 3;

        public int FillinBlanksSelectedIndex { get; set; } = 10;

        public List<string> FillinBlanksAnswers { get; set; }

        public List<MultipleChoice> MultipleChoiceList { get; set; }

        public List<string> TrueorFalse
        {
            get
            {
                return new List<string> { "True", "False" };
            }
        }

        public int TrueorFalseSelectedIndex { get; set; } = 3;

    }


    /// <summary>
    /// Pairs one choice's text with whether it is selected.
    /// </summary>
    public class MultipleChoice
    {
        public bool MultipleChoiceSelectedAnswer { get; set; }

        public string MultipleChoiceAnswers { get; set; }
    }

}
