// Stand-in for Dymbrary.Utils.Common of the maker's library. It reaches no outside address: it
// asks the system whether a network connection is up.
using System.Net.NetworkInformation;

namespace Dymbrary.Utils
{
    public static class Common
    {
        public static bool CheckInternetConnection(int timeoutSeconds)
        {
            return NetworkInterface.GetIsNetworkAvailable();
        }
    }
}
