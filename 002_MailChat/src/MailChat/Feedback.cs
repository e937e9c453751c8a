/*
 * Records an analytics event named StatisticsModularity whose only parameter is the given code.
 */
using System.Collections.Generic;

namespace MailChat
{
    /// <summary>
    /// 使用统计
    /// </summary>
    public static class Feedback
    {
        public static void StatisticsModularity(string code)
        {
            UmengAnalyticsDotNet.Analytics.OnEvent("StatisticsModularity", new Dictionary<string, string> { { "code", code } });
        }
    }
}
