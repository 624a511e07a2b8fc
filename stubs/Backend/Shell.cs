/*
 * Server stand-in: the endpoints of the app's shell (menu, dashboard, profile, team users,
 * suggestions), one method each, named as in IRestService, arguments in its order.
 */

namespace GALTETRO.Backend
{
    public partial class Data
    {
        public List<Suggestion> Suggestions { get; set; } = new List<Suggestion>();
    }

    public record Suggestion(int UserId, string Subject, string Description, int MarketId, DateTime Created);

    public partial class Api
    {
        User UserById(int userId) => db.Users.FirstOrDefault(u => u.UserId == userId);

        /// <summary>A user as the app's UserProfileViewModel names it.</summary>
        object Profile(User user) => new
        {
            user.UserId,
            UserTypeId = (int?)user.UserTypeId,
            user.FirstName,
            user.LastName,
            user.Gender,
            user.Designation,
            UserType = db.UserTypes.First(t => t.UserTypeId == user.UserTypeId).Description,
            UserTypeDisplayName = db.UserTypes.First(t => t.UserTypeId == user.UserTypeId).Description,
            ProfilePicture = user.ProfilePicture ?? "",
            user.IsMobileQuickTourRequired,
        };

        /// <summary>(user id, market id): the feature codes of the user's types; none in a market that isn't the user's.</summary>
        public object GetuserPrivilegeDetails(Args a)
        {
            var user = UserById(a.I(0));
            if (user == null || (a.I(1) != 0 && !user.MarketIds.Contains(a.I(1))))
                return new List<object>();
            return new[] { user.UserTypeId, user.SecondaryUserTypeId }
                .SelectMany(t => db.Privileges.GetValueOrDefault(t) ?? new List<string>())
                .Distinct().Select(code => new { Code = code });
        }

        /// <summary>
        /// (user id): the profile with the user's markets. UserMarkets starts with a lead row: id 0 (which
        /// the app drops, taking the next market) when the server can choose the market, that is the user
        /// has one or a default market (listed next); else the first market's id, which the menu takes for
        /// its privileges and the dashboard shows as "--select--", so that the user must choose.
        /// </summary>
        public object GetUserInfo(Args a)
        {
            var user = UserById(a.I(0));
            if (user == null)
                return Results.NotFound();
            var markets = db.Markets.Where(m => user.MarketIds.Contains(m.MarketId)).OrderBy(m => m.MarketId != user.DefaultMarketId).ToList();
            var chosen = markets.Count == 1 || markets.Any(m => m.MarketId == user.DefaultMarketId);
            var rows = new[] { new { MarketId = chosen ? 0 : markets.FirstOrDefault()?.MarketId ?? 0, MarketName = "Select market", DisplayName = "Select market", Default = (bool?)false } }
                .Concat(markets.Select(m => new { m.MarketId, m.MarketName, DisplayName = m.MarketName, Default = (bool?)(m.MarketId == user.DefaultMarketId) }));
            var profile = System.Text.Json.JsonSerializer.SerializeToNode(Profile(user), Backend.Json).AsObject();
            profile["UserMarkets"] = System.Text.Json.JsonSerializer.SerializeToNode(rows, Backend.Json);
            profile["MarketDetails"] = System.Text.Json.JsonSerializer.SerializeToNode(markets.Select(m => new { m.MarketId, m.MarketName, m.TimeZoneHours }), Backend.Json);
            return profile;
        }

        /// <summary>(user id, market id): "primary type,secondary type"; "0,0" in a market that isn't the user's.</summary>
        public object GetUserTypeDetails(Args a)
        {
            var user = UserById(a.I(0));
            return user == null || (a.I(1) != 0 && !user.MarketIds.Contains(a.I(1))) ? "0,0" : $"{user.UserTypeId},{user.SecondaryUserTypeId}";
        }

        /// <summary>(market id): what the market shows on the dashboard.</summary>
        public object GetMarketSettingDetails(Args a)
        {
            var market = db.Markets.FirstOrDefault(m => m.MarketId == a.I(0));
            return new { MarketSetting = market == null ? null : new { market.DisplayLearning, market.PerformanceEnhancement } };
        }

        /// <summary>(flag, user id): stores the flag that GetUserInfo returns as IsMobileQuickTourRequired.</summary>
        public object SaveQuickTourMobile(Args a)
        {
            var user = UserById(a.I(1));
            if (user != null)
                user.IsMobileQuickTourRequired = a.B(0);
            return user != null;
        }

        /// <summary>(user id, picture as base64, file extension): stores the picture if it is an allowed type.</summary>
        public object UpdateProfilePicture(Args a)
        {
            var user = UserById(a.I(0));
            var allowed = (Settings.AllowedFileType ?? "").Split(',', StringSplitOptions.TrimEntries);
            if (user == null || !allowed.Contains(a.S(2), StringComparer.OrdinalIgnoreCase))
                return "Failed";
            try { Convert.FromBase64String(a.S(1) ?? ""); }
            catch (FormatException) { return "Failed"; }
            user.ProfilePicture = a.S(1);
            return "Success";
        }

        /// <summary>(supervisor id, market id, user type): the supervisor's team in that market.</summary>
        public object GetTeamMembers(Args a) =>
            db.Users.Where(u => u.SupervisorId == a.I(0) && (a.I(1) == 0 || u.MarketIds.Contains(a.I(1)))).Select(Profile).ToList();

        /// <summary>(user id, subject, text, market id).</summary>
        public object SaveSuggestions(Args a)
        {
            if (UserById(a.I(0)) == null || string.IsNullOrWhiteSpace(a.S(1)) || string.IsNullOrWhiteSpace(a.S(2)))
                return "FAILED";
            db.Suggestions.Add(new Suggestion(a.I(0), a.S(1), a.S(2), a.I(3), DateTime.Now));
            return Success;
        }
    }
}
