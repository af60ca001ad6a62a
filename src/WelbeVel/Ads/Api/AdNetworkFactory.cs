/*
 * Gives the ad network by name: "default" is the shared HeyzapHandler.Instance, any other name
 * gives null. The arguments are not used.
 */
namespace WelbeVel.Ads.Api
{
    public class AdNetworkFactory : IAdNetworkFactory
    {
        public IAdNetwork GetService(string name, params object[] args)
        {
            if (name == "default")
            {
                return HeyzapHandler.Instance;
            }

            return null;
        }
    }
}
