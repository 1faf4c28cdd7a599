// Stand-in for Prime31's Flurry plug-in: the analytics service is not rebuilt, each call prints one line.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prime31 {
    public static class FlurryAnalytics {
        public static void startSession (string apiKey, bool enableCrashReporting) {
            Console.WriteLine("Flurry session started");
        }

        public static void logEvent (string eventName) {
            Console.WriteLine("Flurry event: " + eventName);
        }

        public static void logEvent (string eventName, Dictionary<string, string> parameters) {
            Console.WriteLine("Flurry event: " + eventName + " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}");
        }
    }
}
