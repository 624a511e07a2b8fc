/*
 * Maps an assessment item's MobileQuestionType code to its question template, from 1 for multiple
 * choice through 6 for the evaluation form of agree-or-not.
 */
using System;
using Xamarin.Forms;

namespace GALTETRO
{
    public class QuestionTypeDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate AGREEORNOTTemplate { get; set; }
        public DataTemplate FILLINBLANKSTemplate { get; set; }
        public DataTemplate MULTIPLECHOICETemplate { get; set; }
        public DataTemplate TRUEORFALSETemplate { get; set; }
        public DataTemplate FREETEXTTEMPLATE { get; set; }
        public DataTemplate AGREEORNOTEvaluationTemplate { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            try
            {
                // Items must be AssesmentViewModel; any other type fails the cast, and the
                // exception reaches the caller.
                var v = (AssesmentViewModel)item;
                //QuestionType
                switch (v.MobileQuestionType)
                {
                    case 1:
                        return MULTIPLECHOICETemplate;
                    case 2:
                        return TRUEORFALSETemplate;
                    case 3:
                        return FILLINBLANKSTemplate;
                    case 4:
                        return AGREEORNOTTemplate;
                    case 5:
                        return FREETEXTTEMPLATE;
                    case 6:
                        return AGREEORNOTEvaluationTemplate;
                    // Unknown codes, such as 0 or 7, fall back to the fill-in-the-blanks template,
                    // so every row still gets a template.
                    default:
                        return FILLINBLANKSTemplate;
                }
            }
            catch (Exception e)
            {
                throw e;
            }

        }
    }
}
