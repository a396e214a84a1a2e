// Stand-in for the Helpshift help-desk SDK (reached by reflection from SWHelpshiftWrapper): holds the user's meta
// data and language, and records each screen it would show (FAQs, conversation) with the meta data it carries.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Helpshift
{
    public class HelpshiftSdk
    {
        static HelpshiftSdk s_instance;
        static HelpshiftSdk() { Player.ResetHooks += () => s_instance = null; }

        public bool installed;
        public string language;
        public string deviceToken;
        public Dictionary<string, object> metaData = new Dictionary<string, object>();
        public readonly List<string> Shown = new List<string>();

        public static HelpshiftSdk getInstance() { return s_instance ?? (s_instance = new HelpshiftSdk()); }
        public void install() { installed = true; }
        /// <summary>
        /// The key, domain and app id are ignored in this stub, while the real install uses them to
        /// connect to the Helpshift account.
        /// </summary>
        public void install(string apiKey, string domainName, string appId) { install(); }
        public void updateMetaData(Dictionary<string, object> meta) { metaData = new Dictionary<string, object>(meta); }
        public void setSDKLanguage(string locale) { language = locale; }
        public void registerDeviceToken(string token) { deviceToken = token; }
        public void showFAQs() { Show("faqs"); }
        /// <summary>
        /// The config is ignored in this stub, while the real showFAQs and showConversation apply
        /// its options to the screen they open.
        /// </summary>
        public void showFAQs(Dictionary<string, object> config) { Show("faqs"); }
        public void showConversation() { Show("conversation"); }
        public void showConversation(Dictionary<string, object> config) { Show("conversation"); }

        void Show(string screen)
        {
            if (!installed) { Debug.LogWarning("Helpshift: " + screen + " before install"); return; }
            Shown.Add(screen + " " + string.Join(",", metaData.OrderBy(m => m.Key).Select(m => m.Key + "=" + m.Value)) + (language != null ? " lang=" + language : ""));
        }
    }
}
