// Stand-in for the UmengAnalyticsDotNet analytics service (not served here). It sends nothing over
// the network: each event is appended as one line to analytics.log beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UmengAnalyticsDotNet
{
    public static class Analytics
    {
        private static readonly object mLock = new object();

        public static void OnEvent(string eventId, Dictionary<string, string> attributes)
        {
            string line = DateTime.Now.ToString("s") + "\t" + eventId + "\t"
                + string.Join(";", attributes.Select(a => a.Key + "=" + a.Value));
            lock (mLock)
            {
                File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "analytics.log"), line + Environment.NewLine);
            }
        }
    }
}
