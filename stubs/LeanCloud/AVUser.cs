// Stands in for LeanCloud.AVUser (LeanCloud .NET SDK): players in the backend folder, sign-up, log-in and the device's current user.
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace LeanCloud
{
    public class AVUser : AVObject
    {
        internal const string UserClass = "_User";

        private static readonly DeviceSlot<AVUser> s_current = new DeviceSlot<AVUser>("LeanCloud.CurrentUser.json");
        private string m_password;

        public AVUser() : base(UserClass)
        {
        }

        public string Username
        {
            get { return ContainsKey("username") ? Get<string>("username") : null; }
            set { this["username"] = value; }
        }

        public string Password
        {
            set { m_password = value; }
        }

        /// <summary>The user this device last signed up or logged in, kept in AVClient.DeviceFolder; null if none.</summary>
        public static AVUser CurrentUser
        {
            get { return s_current.Get(() => new AVUser()); }
        }

        public static AVQuery<AVUser> Query
        {
            get { return new AVQuery<AVUser>(UserClass); }
        }

        public Task SignUpAsync()
        {
            return AVStore.Run(() =>
            {
                if (string.IsNullOrEmpty(Username))
                {
                    throw new AVException(AVException.ErrorCode.UsernameMissing, "Username is missing or empty.");
                }
                if (string.IsNullOrEmpty(m_password))
                {
                    throw new AVException(AVException.ErrorCode.PasswordMissing, "Password is missing or empty.");
                }
                AVStore.Locked(() =>
                {
                    if (FindRecord(Username) != null)
                    {
                        throw new AVException(AVException.ErrorCode.UsernameTaken, "Username has already been taken.");
                    }
                    Save();
                });
                s_current.Set(this);
                return true;
            });
        }

        public static Task<AVUser> LogInAsync(string username, string password)
        {
            return AVStore.Run(() =>
            {
                // The username lookup and the password check both happen on the device, against
                // the record in the backend folder, while the real SDK leaves both to the server.
                JObject record = FindRecord(username);
                if (record == null)
                {
                    throw new AVException(AVException.ErrorCode.UsernameNotFound, "Could not find user.");
                }
                if ((string)record["password"] != AVStore.HashPassword(password))
                {
                    throw new AVException(AVException.ErrorCode.UsernamePasswordMismatch, "The username and password mismatch.");
                }
                var user = new AVUser();
                user.LoadRecord(record);
                s_current.Set(user);
                return user;
            });
        }

        internal override void Save()
        {
            base.Save();
            if (s_current.Holds(this))
            {
                s_current.Set(this);
            }
        }

        internal override void OnSaving(JObject record)
        {
            if (m_password != null)
            {
                record["password"] = AVStore.HashPassword(m_password);
                m_password = null;
            }
        }

        private static JObject FindRecord(string username)
        {
            return AVStore.LoadAll(UserClass).FirstOrDefault(r => (string)r["fields"]?["username"] == username);
        }
    }
}
