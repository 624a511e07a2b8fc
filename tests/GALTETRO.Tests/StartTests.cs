using Xunit;

namespace GALTETRO.Tests
{
    public class StartTests
    {
        // S1: the phone boots SplashActivity -> MainActivity -> App -> the login page, whose header
        // follows the network.
        [Fact]
        public void PhoneBootsToTheLoginPageAndItsHeaderFollowsTheNetwork()
        {
            using var session = new PhoneSession();
            var output = session.FirstStart("show", "tap button_login_port", "show", "answer OK", "network off", "show");
            Assert.Contains("== LoginPage", output);
            Assert.Contains("CustomEntry UserName_Port:", output);
            Assert.Contains("Invalid user name or password", output);
            Assert.Contains("Grid Header: background #FF800A", output);
        }
    }
}
