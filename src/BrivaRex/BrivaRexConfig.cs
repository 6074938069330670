/*
 * Holds fixed settings for analytics keys, remote content, store and policy links, plus a builder
 * that returns the in-app purchase setup as a JSON string.
 */
using SimpleJSON;

namespace BrivaRex
{
    public static class BrivaRexConfig
    {
        public const string FLURRY_ANDROID = "YOUR_FLURRY_ANDROID_API_KEY";
        public const string FLURRY_IOS = "YOUR_FLURRY_IOS_API_KEY";
        public const string SERVER_URL = "http://server.example";
        public const string XML_URL = "http://moreapps.example/xmlForThumbs/PretendPlay_Isometric-Android.xml";
        public const string VERSION_URL = "http://moreapps.example/versionInfo/PretendPlay_Isometric-Android.txt";
        public const string APP_STORE_URL = "https://play.google.com/store/apps/details?id=com.example.pretendplay";
        public const string PRIVACY_POLICY_URL = "http://www.publisher.example/privacypolicy.php";
        public const string TERMS_OF_SERVICE_URL = "http://publisher.example/terms_of_service.php";
        public const string REFERRER_NAME = "PretendPlay_IsoPP";
        public const string LOCALIZATION_FILE = "localization";
        public const string FEEDBACK_URL = "";

        /// <summary>
        /// Builds an android section holding the license key and an empty items object, and an ios
        /// section holding only an empty items object; SimpleJSON creates the nested android, ios
        /// and iap nodes the first time each indexed path is assigned.
        /// </summary>
        public static string IAPConfig()
        {
            JSONNode config = JSONNode.Parse("{}");
            JSONNode androidItems = JSONNode.Parse("{}");
            config["android"]["iap"]["key"] = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
            config["android"]["iap"]["items"] = androidItems;
            JSONNode iosItems = JSONNode.Parse("{}");
            config["ios"]["iap"]["items"] = iosItems;
            return config.ToString();
        }

        /// <summary>
        /// One consumable flag per android product; with a length of one, a single product can be
        /// marked.
        /// </summary>
        public static bool[] androidProductconsumable = new bool[1];
        public static string androidKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
    }
}
