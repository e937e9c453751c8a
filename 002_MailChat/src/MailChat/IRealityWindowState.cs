/*
 * Implementers report whether the window is maximized or normal and raise the event when that
 * changes.
 */
using System;
using System.Windows;

namespace MailChat
{
    /// <summary>
    /// 窗口的真实状态（最大化、还原），标题按钮据此切换
    /// </summary>
    public interface IRealityWindowState
    {
        event EventHandler RealityWindowStateChanged;

        WindowState RealityWindowState { get; }
    }
}
