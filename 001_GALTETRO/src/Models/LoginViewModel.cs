/*
 * Models the data returned by a login: LoginUserGet_Result holds one user's profile, account and
 * lock fields, and LoginViewModel wraps a list of those with a token, user-type text and
 * application version details.
 */
using System;
using System.Collections.Generic;

namespace GALTETRO.Models
{
    /// <summary>
    /// One user record. The nullable members may be null when no value was supplied. The others
    /// fall back to their type defaults, such as 0, false or null for strings.
    /// </summary>
    public class LoginUserGet_Result
    {
        public int UserId { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string EmailId { get; set; }
        public bool IsActive { get; set; }
        public string Login { get; set; }
        public string UserTypeDescription { get; set; }
        public string Password { get; set; }
        public int? PasswordAlert { get; set; }
        public int LockStatus { get; set; }
        public DateTime? LastLoginDate { get; set; }
        public int? ModifiedDate { get; set; }
        public string PhoneNo { get; set; }
        public int UserTypeId { get; set; }
        public string Address { get; set; }
        public string Gender { get; set; }
        public bool IsReset { get; set; }
        public int? UserAccessTypeId { get; set; }
        public string Designation { get; set; }
    }

    public class LoginViewModel
    {
        public System.Collections.Generic.IList<LoginUserGet_Result> userdetails { get; set; }
        public string token { get; set; }
        public string userType { get; set; }
        public List<ApplicationVersionDetails> versionDetails { get; set; }
    }
}
