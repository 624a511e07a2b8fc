/*
 * Builds the examination details page's list header: a bold coloured label, with its text bound to
 * QuestionBind, wrapped in a ContentView that becomes the template's root.
 */
using Xamarin.Forms;

namespace GALTETRO
{
    public partial class ExaminationDetailsPage : global::Xamarin.Forms.ContentPage
    {
        private sealed partial class ListHeaderTemplateContent
        {
            internal object LoadDataTemplate()
            {
                global::Xamarin.Forms.Label questionLabel = new global::Xamarin.Forms.Label
                {
                    Margin = new global::Xamarin.Forms.Thickness(10D, 0D, 5D, 0D),
                    AutomationId = "aid_exmdt_qus_label",
                    FontAttributes = global::Xamarin.Forms.FontAttributes.Bold,
                    FontSize = 19D,
                    TextColor = new global::Xamarin.Forms.Color(0.30980393290519714D, 0.46666666865348816D, 0.4745098054409027D, 1D)
                };
                // The help text repeats the AutomationId string.
                global::Xamarin.Forms.AutomationProperties.SetHelpText(questionLabel, "aid_exmdt_qus_label");
                // No source is set here, so the text is read from QuestionBind on whatever binding
                // context the header is given.
                questionLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "QuestionBind");

                global::Xamarin.Forms.ContentView container = new global::Xamarin.Forms.ContentView
                {
                    Content = questionLabel
                };
                // The ContentView is returned as a plain object.
                return container;
            }
        }
    }
}
