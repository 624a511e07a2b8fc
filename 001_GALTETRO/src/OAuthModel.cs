/*
 * Holds OAuth token response fields, with expires_in kept as a string.
 */
namespace GALTETRO
{
    public class OAuthModel
    {
        public string access_token { get; set; }

        public string token_type { get; set; }

        public string expires_in { get; set; }

        public string refresh_token { get; set; }
    }
}
