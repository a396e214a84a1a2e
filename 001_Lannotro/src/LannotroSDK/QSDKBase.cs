/*
 * Declares what each platform's sign-in SDK must provide. This covers its lifecycle (Init, Update,
 * Destroy), the account (login, logout, guest mode, switching and binding users, token, open id
 * and platform keys), progress and purchase logging, help screens and the language. The members
 * are abstract, so each subclass decides how it performs them.
 */
using System;

namespace LannotroSDK
{
    /// <summary>
    /// The common face of a publisher's sign-in SDK, as QSDKManager drives it. Results come back as
    /// JSON strings through _QSdkCallback.
    /// </summary>
    public abstract class QSDKBase
    {
        /// <summary>
        /// Null until a caller assigns it; a subclass has nowhere to deliver results before then.
        /// </summary>
        public Action<string> _QSdkCallback = null;

        public abstract void Init();
        public abstract void Destroy();
        public abstract void Update();
        public abstract void SetObjectName(string ObjectName, string methodName);
        public abstract void DoLogin();
        public abstract bool Logout();
        public abstract bool IsGuestMode();
        public abstract bool SwitchUser(bool flag);
        public abstract void BindUser();
        public abstract string GetAccessToken();
        public abstract string GetOpenId();
        public abstract string GetPf();
        public abstract string GetPfKey();
        public abstract string GetExtraInfo();
        public abstract void SetLifeListener();
        public abstract void LogFtue(int step);
        public abstract void LogTutorialComplete();
        public abstract void LogLevel(int level, string levelType);
        public abstract void LogIapPurchase(string productId, float val, string currency, string receipt);
        public abstract void LogViPurchase(string productId, float val, string currency, int qty, string tag);
        public abstract void ShowFAQs(string jsonStr);
        public abstract void ShowConversation(string jsonStr);
        public abstract void SetLanguage(string locale);
    }
}
