using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace MailChat
{
    /// <summary>
    /// 消息的后台任务；截屏
    /// </summary>
    public static class UMessageEvent
    {
        public static CancellationTokenSource UserTokenSource { get; } = new CancellationTokenSource();

        /// <summary>
        /// Captures the whole screen into a picture in the program's picture folder. The key is the
        /// hot key that asked for it.
        /// </summary>
        public static void StartCapture(object key)
        {
            Rectangle bounds = SystemInformation.VirtualScreen;
            using (Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    graphics.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
                }
                ProjectHelper.InitMCFactory();
                string path = Path.Combine(ProjectHelper.ImagePath, "Screenshot_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".png");
                bitmap.Save(path, ImageFormat.Png);
                CaptureManager.LastScreenshot = path;
            }
        }
    }
}
