// Stand-in for the maker's licence client Bellabex.LicenseCheck, which stands for a licence
// server. It always refuses: no key is ever made, stored or accepted, and the programs run on
// the demo rights of MediasceneRights.GetDefault().
using Bellabex.LicenseCheck.Rights;

namespace Bellabex.LicenseCheck
{
    public static class LicenseManager
    {
        /// <summary>Error number of a refusal: the key is invalid.</summary>
        public const int Refused = 2;

        public static T CheckRights<T>() where T : GenericRights, new()
        {
            return new T { Success = false, ErrorNumber = Refused };
        }

        public static T SubscribeTo<T>(string licenseKey) where T : GenericRights, new()
        {
            return new T { Success = false, ErrorNumber = Refused };
        }

        public static T UnSubscribeTo<T>() where T : GenericRights, new()
        {
            return new T { Success = false, ErrorNumber = Refused };
        }
    }

    /// <summary>Key storage: nothing is ever stored.</summary>
    public static class Utils
    {
        public static string DecryptAndGetMediaSceneKey()
        {
            return null;
        }

        public static bool SaveAndEncryptMediaSceneKey(string licenseKey, int sceneLimit, int poiPerScene)
        {
            return false;
        }

        /// <summary>True: no key is left stored.</summary>
        public static bool CheckAndDeleteMediaSceneKey()
        {
            return true;
        }
    }
}
