/*
 * Writes debug output lines stamped with local time to the millisecond, as in "09:05:03.042 text".
 */
using System;
using System.Diagnostics;

namespace Tools
{
    /// <summary>
    /// 调试输出（窗口的 Tools 成员）
    /// </summary>
    public class ConsoleWriter
    {
        public void WriteConsoleLine(string text)
        {
            Debug.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + text);
        }
    }
}
