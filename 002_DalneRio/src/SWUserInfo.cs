namespace DalneRio
{
    /// <summary>
    /// The signed-in user of the access framework. Anonymous until a login succeeds; a guest or a
    /// verified (registered) user after.
    /// </summary>
    public sealed class SWUserInfo
    {
        public enum UserType
        {
            Anonymous,
            Guest,
            Verified
        }

        public string userId = string.Empty;
        public string accessToken = string.Empty;
        public string ingameUrl = string.Empty;
        public UserType userType = UserType.Anonymous;

        public bool isLoggedIn()
        {
            return userType != UserType.Anonymous && !string.IsNullOrEmpty(accessToken);
        }
    }
}
