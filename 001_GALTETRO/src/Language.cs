/*
 * Describes one language: its code, names, culture code, active and default flags, and creation
 * and update audit fields. The two User references sit beside the CreatedBy and UpdatedBy ids, but
 * nothing in this class links either reference to either id.
 */
using System;

namespace GALTETRO
{
    public class Language
    {
        public int LanguageId { get; set; }
        public string LanguageCode { get; set; }
        public string LanguageName { get; set; }
        public bool IsActive { get; set; }
        public Nullable<System.DateTime> Created { get; set; }
        public Nullable<int> CreatedBy { get; set; }
        public Nullable<System.DateTime> Updated { get; set; }
        public Nullable<int> UpdatedBy { get; set; }
        public Nullable<bool> lsLanguageFileGenerated { get; set; }
        public string DisplayName { get; set; }
        public Nullable<System.DateTime> LastGeneratedFiledon { get; set; }
        public Nullable<System.DateTime> LangTransDate { get; set; }
        public string CultureCode { get; set; }
        public Nullable<bool> IsDefault { get; set; }

        public virtual User User { get; set; }
        public virtual User User1 { get; set; }
    }
}
