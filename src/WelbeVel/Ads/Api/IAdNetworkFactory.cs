/*
 * Gives an ad network by name, with optional arguments.
 */
namespace WelbeVel.Ads.Api
{
    public interface IAdNetworkFactory
    {
        IAdNetwork GetService(string name, params object[] args);
    }
}
