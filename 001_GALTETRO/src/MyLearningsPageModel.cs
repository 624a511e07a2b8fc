/*
 * A FreshMvvm page model that holds bindable state for a learnings page: a list of exams, lists of
 * level and section names with their selected indexes, a page title and a learning flag, plus
 * localized labels and a back command. Each settable property raises a change notification only
 * when the new value differs from the stored one, so bound views refresh only on real changes.
 * Init swaps in a fresh, empty exam list each time the page model is initialised.
 */
namespace GALTETRO
{
    #region using

    using System;
    using System.Collections.ObjectModel;
    using FreshMvvm;
    using Plugin.Connectivity;
    using Xamarin.Forms;
    using Xamarin.Essentials;

    #endregion

    /// <summary>
    ///  MyLearnings PageModel
    /// </summary>
    public class MyLearningsPageModel : FreshBasePageModel
    {
        /// <summary>
        ///Initializes a new instance of the MyLearningsPageModel class
        /// </summary>
        public MyLearningsPageModel()
        {
            // The field initializers already created these collections, so the setters see
            // different instances and raise LevelsBind and SectionBind notifications during
            // construction.
            this.LevelsBind = new ObservableCollection<string>();
            this.SectionBind = new ObservableCollection<string>();
        }

        #region Global Declaration

        /// <summary>
        /// Both indexes start at 0, the first entry of their lists.
        /// </summary>
        private int levelSelectedIndex;
        private int sectionSelectedIndex;

        /// <summary>
        /// Used by the tag properties to resolve localized text by tag, with the resource string
        /// passed alongside.
        /// </summary>
        public GlobalAlert globalAlert = new GlobalAlert();
        private ObservableCollection<Examination> myLearningsListBind = new ObservableCollection<Examination>();
        private ObservableCollection<string> levelsBind = new ObservableCollection<string>();
        private ObservableCollection<string> sectionBind = new ObservableCollection<string>();
        /// <summary>
        /// Resolved once, when the instance is created, through App.GlobalAlertManager rather than
        /// globalAlert.
        /// </summary>
        private string pageTitle = App.GlobalAlertManager.GetLanguageText(StaticLanguageTags.Common_MyLearning, GALTETRO.Resx.AppResources.Common_MyLearning);
        /// <summary>
        /// Starts true, so any view bound to IsLearning begins in that state.
        /// </summary>
        private bool isLearning = true;
        #endregion

        #region PageModel Overrides
        /// <summary>
        /// Init data binding
        /// </summary>
        /// <param name="initData">Init data</param>
        public override void Init(object initData)
        {
            base.Init(initData);
            // A new instance never equals the old one, so the setter always raises
            // MyLearningsListBind and bound lists are emptied on every Init.
            MyLearningsListBind = new ObservableCollection<Examination>();
        }
        #endregion

        #region Tags
        public string Tag_Back
        {
            get
            {
                // Computed on every read; nothing is cached.
                return globalAlert.GetLanguageText(StaticLanguageTags.Common_Back, GALTETRO.Resx.AppResources.Common_Back);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// MyLearnings list
        /// </summary>
        public ObservableCollection<Examination> MyLearningsListBind
        {
            get
            {
                return this.myLearningsListBind;
            }

            set
            {
                // Equals here is reference equality for the collection, so assigning the same
                // instance does nothing; adding or removing items is reported by the collection's
                // own events, not by this setter.
                if (Equals(this.myLearningsListBind, value))
                {
                    return;
                }

                this.myLearningsListBind = value;
                this.RaisePropertyChanged("MyLearningsListBind");
            }
        }
        /// <summary>
        /// Levels List
        /// </summary>
        public ObservableCollection<string> LevelsBind
        {
            get
            {
                return this.levelsBind;
            }

            set
            {
                if (Equals(this.levelsBind, value))
                {
                    return;
                }

                this.levelsBind = value;
                this.RaisePropertyChanged("LevelsBind");
            }
        }

        /// <summary>
        /// Section List
        /// </summary>
        public ObservableCollection<string> SectionBind
        {
            get
            {
                return this.sectionBind;
            }

            set
            {
                if (Equals(this.sectionBind, value))
                {
                    return;
                }

                this.sectionBind = value;
                this.RaisePropertyChanged("SectionBind");
            }
        }

        /// <summary>
        /// LevelSelectedIndex to select the Part
        /// </summary>
        public int LevelSelectedIndex
        {
            get
            {
                return this.levelSelectedIndex;
            }

            set
            {
                // Re-selecting the current index raises no notification.
                if (this.levelSelectedIndex == value)
                {
                    return;
                }
                this.levelSelectedIndex = value;
                this.RaisePropertyChanged("LevelSelectedIndex");
            }
        }

        /// <summary>
        /// SectionSelectedIndex to select the Part
        /// </summary>
        public int SectionSelectedIndex
        {
            get
            {
                return this.sectionSelectedIndex;
            }

            set
            {
                if (this.sectionSelectedIndex == value)
                {
                    return;
                }
                this.sectionSelectedIndex = value;
                this.RaisePropertyChanged("SectionSelectedIndex");
            }
        }

        public string PageTitle
        {
            get
            {
                return this.pageTitle;
            }

            set
            {
                // Ordinal comparison, so a title that differs only in letter case still counts as
                // a change.
                if (string.Equals(this.pageTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.pageTitle = value;
                this.RaisePropertyChanged("PageTitle");
            }
        }

		public bool IsLearning
        {
            get
            {
                return this.isLearning;
            }

            set
            {
                if (this.isLearning == value)
                {
                    return;
                }

                this.isLearning = value;
                this.RaisePropertyChanged("IsLearning");
            }
        }
        #endregion

        #region BindingCommands

		public Command BackCommand
        {
            get
            {
                // A new Command is built on every read of the property; PopPageModel(false, true)
                // pops as a non-modal page, with animation.
                return new Command(async () =>
                {
                    await CoreMethods.PopPageModel(false, true);
                });
            }
        }
        #endregion

        #region Tags

		public string Common_Back
        {
            get
            {
                // Returns the same localized text as Tag_Back.
                return globalAlert.GetLanguageText(StaticLanguageTags.Common_Back, GALTETRO.Resx.AppResources.Common_Back);
            }
        }

		public string NoRecordsFound
		{
			get
			{
				// Localized text for the empty-list message.
				return globalAlert.GetLanguageText(StaticLanguageTags.Common_NoRecordsFound, GALTETRO.Resx.AppResources.Common_NoRecordsFound);
			}
		}

        #endregion

	}
}
