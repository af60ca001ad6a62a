/*
 * Passes each logged screen on to the analytics service it was made with.
 */
namespace WelbeVel.Analytics.Api
{
    public class AnalyticsHandler : IAnalyticsHandler
    {
        private IAnalyticsService _analyticsService;

        public AnalyticsHandler(IAnalyticsService analyticsService)
        {
            _analyticsService = analyticsService;
        }

        public void LogScreen(string name)
        {
            _analyticsService.LogScreen(name);
        }
    }
}
