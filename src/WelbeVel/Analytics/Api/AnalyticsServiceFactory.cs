/*
 * Gives the analytics service by name: "default" is DebugAnalyticsService, any other name gives
 * null.
 */
namespace WelbeVel.Analytics.Api
{
    public class AnalyticsServiceFactory
    {
        public IAnalyticsService GetService(string name)
        {
            if (name == "default")
            {
                return new DebugAnalyticsService();
            }

            return null;
        }
    }
}
