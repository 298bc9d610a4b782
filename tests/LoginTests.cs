using shortcut._Handlers;
using shortcut._Models;
using System.Security;
using System.Threading.Tasks;
using Xunit;

namespace tests
{
    [Collection("server")]
    public class LoginTests
    {
        /// <summary>
        /// Copies the text character by character into the SecureString that Login takes.
        /// </summary>
        private static SecureString Secure(string password)
        {
            var secure = new SecureString();
            foreach (char c in password)
                secure.AppendChar(c);
            return secure;
        }

        [Fact]
        public async Task The_right_pair_gives_the_token_with_its_password()
        {
            UserToken token = await new LoginHandler().Login("anna", Secure("Summer2026"), false);

            Assert.Null(token.error);
            Assert.Equal("anna", token.username);
            Assert.Equal("ntc", token.domain);
            Assert.Equal("Summer2026", token.password);
        }

        [Fact]
        public async Task A_wrong_pair_gives_the_servers_error()
        {
            UserToken token = await new LoginHandler().Login("anna", Secure("Summer2025"), true);

            Assert.Equal("Wrong username or password", token.error);
            Assert.Null(token.password);
        }
    }
}
