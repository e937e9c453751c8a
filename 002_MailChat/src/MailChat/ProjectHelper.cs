/*
 * Derives the program's folders from its base directory, with all data kept under MCData.
 * InitMCFactory prepares everything once: under a lock, it creates every data folder and then
 * calls DatabaseManager.shared().
 */
using System;
using System.IO;
using System.Threading;

namespace MailChat
{
    /// <summary>
    /// 程序的目录和初始化
    /// </summary>
    public static class ProjectHelper
    {
        private static readonly object mInitLock = new object();
        private static bool mInited;

        /// <summary>
        /// 程序所在的目录
        /// </summary>
        public static string AppPath => AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// 程序的数据目录，下面是各类文件的目录
        /// </summary>
        public static string DataPath => Path.Combine(AppPath, "MCData");

        /// <summary>
        /// Example: a base directory of C:\App\ gives C:\App\MCData\Bussiness; the folders below
        /// follow the same pattern.
        /// </summary>
        public static string BussinessPath => Path.Combine(DataPath, "Bussiness");

        public static string TempPath => Path.Combine(DataPath, "Temp");

        public static string FilePath => Path.Combine(DataPath, "File");

        public static string ImagePath => Path.Combine(DataPath, "Image");

        public static string VoicePath => Path.Combine(DataPath, "Voice");

        public static string AvatarPath => Path.Combine(DataPath, "Avatar");

        /// <summary>
        /// Makes the data folders and the database ready, once; later calls do nothing.
        /// </summary>
        public static void InitMCFactory()
        {
            lock (mInitLock)
            {
                // The flag is read and set inside the lock, so concurrent first calls do the work
                // only once. If a step throws, the flag stays false and the next call tries again.
                if (mInited)
                {
                    return;
                }
                foreach (string dir in new[] { BussinessPath, TempPath, FilePath, ImagePath, VoicePath, AvatarPath })
                {
                    // CreateDirectory also makes missing parents such as MCData, and it succeeds
                    // when the folder already exists.
                    Directory.CreateDirectory(dir);
                }
                DatabaseManager.shared();
                mInited = true;
            }
        }

        public static void Sleep(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }
    }
}
