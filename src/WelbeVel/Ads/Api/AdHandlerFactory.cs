/*
 * Gives the ad handler by name: "default" is a SingleAdvertisementHandler over the network the
 * given factory supplies, any other name gives null.
 */
using WelbeVel.Ads.Impl;

namespace WelbeVel.Ads.Api
{
    public class AdHandlerFactory
    {
        public IAdHandler GetService(string name, IAdNetworkFactory networkFactory)
        {
            if (name == "default")
            {
                return new SingleAdvertisementHandler(networkFactory);
            }

            return null;
        }
    }
}
