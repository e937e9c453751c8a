/*
 * Reads and writes chat settings through ConfigControl by property name on every access, with no
 * cached copy.
 */
using System;
using MailChatControl;

namespace MailChat
{
    /// <summary>
    /// 聊天的设置，存在数据库的设置表里
    /// </summary>
    public class Settings : NotifyPropertyClass
    {
        public PublishHotkey MsgPublishHotkeys
        {
            // A missing or unparsable stored value falls back to Enter. Example: a stored
            // "CtrlEnter" parses to CtrlEnter.
            get { return Enum.TryParse(ConfigControl.GetValue(nameof(MsgPublishHotkeys), null), out PublishHotkey value) ? value : PublishHotkey.Enter; }
            set
            {
                ConfigControl.SetValue(nameof(MsgPublishHotkeys), value.ToString());
                OnPropertyChanged(nameof(MsgPublishHotkeys));
            }
        }

        /// <summary>
        /// 上次选图片的目录
        /// </summary>
        public string ImageSelectPath
        {
            get { return ConfigControl.GetValue(nameof(ImageSelectPath), ""); }
        }

        /// <summary>
        /// "1"：群发后关闭窗口
        /// </summary>
        public string BriPhoneClose
        {
            get { return ConfigControl.GetValue(nameof(BriPhoneClose), "0"); }
        }

        /// <summary>
        /// 只保存，不通知变化
        /// </summary>
        public void UpdateSaveOnly(string name, string value)
        {
            // Unlike the MsgPublishHotkeys setter, this raises no PropertyChanged, so bindings
            // show the new value only when they read it again.
            ConfigControl.SetValue(name, value);
        }
    }
}
