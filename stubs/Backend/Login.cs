/*
 * Server stand-in: the endpoints of the start, login, forgot and change password (one method
 * each, named as in IRestService, arguments in its order), and the tokens.
 */

namespace GALTETRO.Backend
{
    public partial class Api
    {
        const string Success = "SUCCESS";
        const string InvalidUser = "Invalid user name or password";
        const string MaxAttemptsReached = "Reached maximum login attempts, account has been locked";
        const string PasswordChanged = "Password Successfully Changed";
        const string PasswordUsedEarlier = "New password invalid: it has been used earlier";

        readonly Data db;
        readonly Dictionary<string, DateTime> tokens = new Dictionary<string, DateTime>();
        readonly Encryption.Encryption encryption = new Encryption.Encryption();

        public Api(Data db)
        {
            this.db = db;
        }

        GlobalSettings Settings => db.GlobalSettings;

        public bool IsValid(string token) => token != null && tokens.TryGetValue(token, out var expires) && expires > DateTime.UtcNow;

        User FindUser(string login) => db.Users.FirstOrDefault(u => string.Equals(u.Login, login, StringComparison.OrdinalIgnoreCase));

        bool SamePassword(string stored, string given) =>
            string.Equals(stored, given, Settings.IsCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);

        /// <summary>Counts a failed login; the allowed count reached locks the account.</summary>
        void CountFailure(User user)
        {
            if (++user.FailedAttempts >= Settings.UnsuccessfulLoginPermitCount && user.LockStatus == 0)
                user.LockStatus = 1;
        }

        bool UsedEarlier(User user, string password) =>
            user.PasswordHistory.TakeLast(Settings.LastKnownPasswordCount ?? 1).Any(p => SamePassword(p, password));

        void SetPassword(User user, string password)
        {
            user.Password = password;
            user.PasswordHistory.Add(password);
            user.PasswordChanged = DateTime.Today;
        }

        void Send(string to, string text)
        {
            db.Outbox.Add(new Message(to, text));
            Console.WriteLine($"[outbox] to {to}: {text}");
        }

        [Open]
        public object World(Args a) => "WORLD";

        [Open]
        public object GetGlobalSettings(Args a) => Settings;

        /// <summary>(login, password): SUCCESS, or the message the app shows; a wrong password counts.</summary>
        [Open]
        public object ValidateUnsuccessLogin(Args a)
        {
            var user = FindUser(a.S(0));
            if (user == null)
                return InvalidUser;
            if (SamePassword(user.Password, a.S(1)))
                return Success;
            CountFailure(user);
            return user.LockStatus == 1 ? MaxAttemptsReached : InvalidUser;
        }

        /// <summary>(login): locks the account.</summary>
        [Open]
        public object UpdateLockStatus(Args a)
        {
            var user = FindUser(a.S(0));
            if (user != null)
                user.LockStatus = 1;
            return user != null;
        }

        /// <summary>(login, password, "password"): an OAuth token reply, or 400 invalid_grant.</summary>
        [Open]
        public object GetToken(Args a)
        {
            var user = FindUser(a.S(0));
            if (a.S(2) != "password" || user == null || !SamePassword(user.Password, a.S(1)))
                return Results.BadRequest(new { error = "invalid_grant" });
            var token = Guid.NewGuid().ToString("N");
            tokens[token] = DateTime.UtcNow.AddMinutes(db.TokenMinutes);
            return new { access_token = token, token_type = "bearer", expires_in = (db.TokenMinutes * 60).ToString(), refresh_token = Guid.NewGuid().ToString("N") };
        }

        public object DeleteToken(Args a)
        {
            tokens.Remove(a.Token);
            return Success;
        }

        /// <summary>(login, password, token): the user with its text fields encrypted as the app decrypts them.</summary>
        public object GetUserDetails(Args a)
        {
            var user = FindUser(a.S(0));
            var details = new List<object>();
            if (user != null)
            {
                if (user.LockStatus == 0 && user.LastLoginDate < DateTime.Today.AddDays(-(Settings.UserInActiveDaysNotification ?? 0)))
                    user.LockStatus = 2;
                var daysLeft = (user.PasswordChanged.AddDays(Settings.PasswordAgeMaximumDays ?? 0) - DateTime.Today).Days;
                details.Add(new
                {
                    user.UserId,
                    FirstName = encryption.Encrypt(user.FirstName),
                    LastName = encryption.Encrypt(user.LastName),
                    EmailId = encryption.Encrypt(user.EmailId),
                    user.IsActive,
                    Login = encryption.Encrypt(user.Login),
                    UserTypeDescription = encryption.Encrypt(db.UserTypes.First(t => t.UserTypeId == user.UserTypeId).Description),
                    Password = encryption.Encrypt(user.Password),
                    PasswordAlert = daysLeft <= Settings.PasswordExpiryNotification ? daysLeft : (int?)null,
                    user.LockStatus,
                    user.LastLoginDate,
                    PhoneNo = encryption.Encrypt(user.PhoneNo),
                    user.UserTypeId,
                    Address = encryption.Encrypt(user.Address),
                    Gender = encryption.Encrypt(user.Gender),
                    user.IsReset,
                    user.Designation,
                });
            }
            return new
            {
                userdetails = details,
                token = a.S(2),
                userType = user?.AccessType,
                versionDetails = new[] { new { MobileMinVersion = db.MobileMinVersion } },
            };
        }

        /// <summary>(login, "S" or "F"): a success clears the failed count and records the login, a failure counts.</summary>
        public object UpdateLoginStatus(Args a)
        {
            var user = FindUser(a.S(0));
            if (user == null)
                return InvalidUser;
            if (a.S(1) == "S")
            {
                user.FailedAttempts = 0;
                user.LastLoginDate = DateTime.Now;
            }
            else
                CountFailure(user);
            return Success;
        }

        public object LanguageGet(Args a) => db.Languages.Where(l => l.IsActive);

        public object LanguageTag(Args a) => db.LanguageTags.Where(t => db.Languages.Any(l => l.IsActive && l.LanguageId == t.LanguageId));

        /// <summary>"type,minimum length,case sensitive", as ChangePasswordPageModel splits it.</summary>
        public object GetPasswordType(Args a) =>
            $"{db.PasswordTypes.GetValueOrDefault(Settings.PasswordTypeID ?? 0)},{Settings.MinimumPasswordLength},{Settings.IsCaseSensitive}";

        /// <summary>(present password, login, new password, user name, e-mail).</summary>
        public object ChangePassword(Args a)
        {
            var user = FindUser(a.S(1));
            if (user == null || !SamePassword(user.Password, a.S(0)))
                return InvalidUser;
            if (UsedEarlier(user, a.S(2)))
                return PasswordUsedEarlier;
            SetPassword(user, a.S(2));
            user.IsReset = false;
            Send(a.S(4), $"Dear {a.S(3)}, your password has been changed.");
            return PasswordChanged;
        }

        /// <summary>
        /// (login, e-mail / mobile number / a last known password, "E" / "M" / "P"): a matching value
        /// gets a new system password that must be changed at the next login; it is mailed or texted
        /// (SUCCESS) or, for "P", returned (SUCCESS:password).
        /// </summary>
        [Open]
        public object SendForgotPassword(Args a)
        {
            var user = FindUser(a.S(0));
            if (user == null)
                return InvalidUser;
            var value = a.S(1) ?? string.Empty;
            var type = a.S(2);
            var matches = type == "E" ? string.Equals(user.EmailId, value.Trim(), StringComparison.OrdinalIgnoreCase)
                : type == "M" ? user.PhoneNo == value.Trim()
                : type == "P" && UsedEarlier(user, value);
            if (!matches)
                return type == "E" ? "The e-mail does not match the user" : type == "M" ? "The mobile number does not match the user" : "The password does not match the last known passwords";
            const string letters = "abcdefghjkmnpqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ", digits = "23456789";
            var length = Math.Max(Settings.MinimumPasswordLength ?? 0, 8);
            var password = new string(Enumerable.Range(0, length - 2).Select(_ => letters[Random.Shared.Next(letters.Length)]).ToArray())
                + digits[Random.Shared.Next(digits.Length)] + "#";
            SetPassword(user, password);
            user.IsReset = true;
            user.LockStatus = 0;
            user.FailedAttempts = 0;
            if (type == "P")
                return Success + ":" + password;
            Send(type == "E" ? user.EmailId : user.PhoneNo, $"Your new password is {password}; change it when you log in.");
            return Success;
        }

        /// <summary>(user id, error text, function name).</summary>
        [Open]
        public object saveerrorlog(Args a)
        {
            db.ErrorLogs.Add(new ErrorLog(a.I(0), a.S(1), a.S(2), DateTime.Now));
            Console.WriteLine($"[error log] user {a.I(0)} in {a.S(2)}: {a.S(1)}");
            return Success;
        }
    }
}
