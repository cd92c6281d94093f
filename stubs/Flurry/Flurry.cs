// Stand-in for the Flurry SDK for Unity (FlurrySDK): the fluent builder keeps its settings and the
// key it was built with; nothing is sent.
namespace FlurrySDK
{
    public class Flurry
    {
        public enum LogLevel
        {
            VERBOSE
        }

        public static string ApiKey { get; private set; }

        public class Builder
        {
            public bool CrashReporting { get; private set; }
            public bool LogEnabled { get; private set; }
            public LogLevel Level { get; private set; }

            public Builder WithCrashReporting(bool crashReporting)
            {
                CrashReporting = crashReporting;
                return this;
            }

            public Builder WithLogEnabled(bool enableLog)
            {
                LogEnabled = enableLog;
                return this;
            }

            public Builder WithLogLevel(LogLevel logLevel)
            {
                Level = logLevel;
                return this;
            }

            public void Build(string apiKey)
            {
                ApiKey = apiKey;
            }
        }
    }
}
