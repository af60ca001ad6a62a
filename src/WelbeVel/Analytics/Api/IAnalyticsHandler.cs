/*
 * The game's entry to analytics: records a visited screen by name.
 */
namespace WelbeVel.Analytics.Api
{
    public interface IAnalyticsHandler
    {
        void LogScreen(string name);
    }
}
