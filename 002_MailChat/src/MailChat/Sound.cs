using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MailChat
{
    /// <summary>
    /// 删除缓存文件
    /// </summary>
    public static class Sound
    {
        /// <summary>
        /// Deletes the file, or the files in the folder (with its sub folders unless allDirectories is
        /// false); the folders stay. A missing path removes nothing. Returns how many files went.
        /// </summary>
        public static int removePath(string path, bool allDirectories = true)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
                return 1;
            }
            if (!Directory.Exists(path))
            {
                return 0;
            }
            int removed = 0;
            foreach (string file in Directory.GetFiles(path, "*", allDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly))
            {
                try
                {
                    File.Delete(file);
                    removed++;
                }
                catch (IOException) { }
                catch (UnauthorizedAccessException) { }
            }
            return removed;
        }

        /// <summary>
        /// 删除每个目录下的全部文件，返回删除的个数
        /// </summary>
        public static int doRemovePath(List<string> paths)
        {
            return paths.Sum(path => removePath(path));
        }
    }
}
