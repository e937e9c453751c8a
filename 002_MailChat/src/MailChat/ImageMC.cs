using System.Windows.Controls;

namespace MailChat
{
    /// <summary>
    /// 加载中的标记；图片是空白的占位图
    /// </summary>
    public class ImageMC : Image
    {
    }
}
