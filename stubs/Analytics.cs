// Stand-in for Unity Analytics (UnityEngine.Analytics), a service: events are printed, not sent.
namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        public static void LevelComplete(int levelIndex)
        {
            Console.WriteLine("analytics: LevelComplete " + levelIndex);
        }

        public static void LevelFail(int levelIndex)
        {
            Console.WriteLine("analytics: LevelFail " + levelIndex);
        }
    }

    public static class Analytics
    {
        /// <summary>
        /// Returns nothing here; Unity's returns an AnalyticsResult telling how the send went.
        /// </summary>
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine("analytics: " + customEventName + " " + string.Join(", ", eventData.Select(p => p.Key + " = " + p.Value)));
        }
    }
}
