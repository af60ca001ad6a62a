/*
 * An analytics backend that records the screens the player visits.
 */
namespace WelbeVel.Analytics.Api
{
    public interface IAnalyticsService
    {
        void LogScreen(string name);
    }
}
