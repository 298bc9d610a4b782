/*
 * Logs users in through APIHandler and keeps their credentials in the operating system's
 * credential store under the entry assembly's name. CheckCachedCredential replays a stored
 * credential, while Login takes a SecureString and can store the credential when rememberMe is
 * set. Both methods accept a token only when the API echoes back the same username.
 */
using shortcut._Models;
using System;
using System.Net;
using System.Reflection;
using System.Security;
using System.Threading.Tasks;

namespace shortcut._Handlers
{
    class LoginHandler
    {
        public async Task<UserToken> CheckCachedCredential()
        {
            APIHandler ah = new APIHandler();
            try
            {
                // Read the credential:
                Credential cred = CredentialManager.ReadCredential(Assembly.GetEntryAssembly().GetName().Name);
                if (cred != null)
                {
                    // The stored credential is only returned if a fresh login with it still
                    // succeeds under the same username.
                    UserToken res = await ah.login(cred.UserName, cred.Password);

                    if (res != null && res.username == cred.UserName)
                    {
                        return res;
                    }
                }
                return null;
            } catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<UserToken> Login(string username, SecureString secpassword, bool rememberMe)
        {
            APIHandler ah = new APIHandler();
            try
            {
                // Converts the SecureString to a plain managed string so that it can be sent and
                // stored.
                string password = new NetworkCredential(string.Empty, secpassword).Password;
                UserToken res = await ah.login(username, password);

                // On failure the token is returned unchanged, so callers must inspect error
                // themselves.
                if (res.error == null && res.username == username)
                {
                    if (rememberMe)
                    {
                        // The bool from SaveCredentials is ignored, so a failed save does not stop
                        // the login.
                        SaveCredentials(username, password);
                    }
                    // The plain password is only attached to the returned token on success.
                    res.password = password;
                    return res;
                } else
                {
                    return res;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        private bool SaveCredentials(string username, string password)
        {
            try
            {
                uint result = CredentialManager.WriteCredential(Assembly.GetEntryAssembly().GetName().Name, username, password);
                // A result of zero is treated as success, and any other value as failure.
                if (result == 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            
        }

        private byte[] encryptPassword(string password)
        {
            return null;
        }
    }
}
