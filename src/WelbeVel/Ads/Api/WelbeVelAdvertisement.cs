/*
 * The plug-in's advertisement entry, made over the ad handler that WelbeVelManager builds.
 */
namespace WelbeVel.Ads.Api
{
    public class WelbeVelAdvertisement : IAdvertisement
    {
        private IAdHandler _adHandler;

        public WelbeVelAdvertisement(IAdHandler adHandler)
        {
            _adHandler = adHandler;
        }
    }
}
