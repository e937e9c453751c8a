/*
 * Shows one chat per tab and can pop chats out into their own windows. It keeps one tab item and
 * one ChatWindow per chat in dictionaries keyed by the chat object, creating each on first use.
 * Setting the Chat dependency property rebinds ChatControl and, when ChatControl's tab is in the
 * tab control, selects that chat's tab. SwitchPopup shows, re-activates or collapses a chat's
 * window. Each activation or tab change schedules a delayed focus check so SendMessageControl can
 * make the focused chat current. MyTabItems becomes the tab control's ItemsSource on load, with
 * the main chat tab inserted at index 0.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using System.Threading.Tasks;

namespace MailChat
{
    public partial class ChatMessageTabControl : UserControlMC
    {
        /// <summary>
        /// Chat controls cached per chat object; entries are looked up by the same chat instance
        /// that was used to add them.
        /// </summary>
        public  Dictionary<MailChatControl.MCChat,ChatMessageControl> mChatControls = new Dictionary<MailChatControl.MCChat, ChatMessageControl>();
        /// <summary>
        /// Tab item per chat; filled only by CreateChatTabItem, and each entry is also appended to
        /// MyTabItems.
        /// </summary>
        public  Dictionary<MailChatControl.MCChat, TabItem> mChatToTabItem = new Dictionary<MailChatControl.MCChat, TabItem>();
        /// <summary>
        /// Window per chat; filled by CreateChatWindow, and the entry is replaced by a clone in
        /// GetChatWindow when the cached window has no presentation source.
        /// </summary>
        public  Dictionary<MailChatControl.MCChat, ChatWindow> mChatWindows = new Dictionary<MailChatControl.MCChat, ChatWindow>();

        private BindingList<TabItem> mMyTabItems;

        /// <summary>
        /// Bound as the tab control's ItemsSource in UserControl_Loaded. Positions in this list are
        /// used directly as SelectedIndex in SetChat, so the list order is the tab order.
        /// </summary>
        public BindingList<TabItem> MyTabItems
        {
            get { return mMyTabItems; }
            set { mMyTabItems = value; }
        }

        #region 清空选择，用于在切换到其他Tab时进行折叠

        public void ClearSelected()
        {
            tbcMessage.SelectedItem = null;
        }
        #endregion

        #region 清空指定状态

        public void ClearCache(bool clearCurrent)
        {
            // The clearing runs on a worker thread after a 10 second wait, so it happens later
            // rather than at the call. Any tab access is marshalled back through
            // Dispatcher.Invoke.
            Task.Factory.StartNew(new Action(() =>
            {
                Thread.Sleep(10 * 1000);

                if (clearCurrent == false)
                {
                    Dispatcher.Invoke(() =>
                    {
                        // The selected tab is read before the clear and then re-added, so it ends
                        // up as the only remaining tab.
                        var cc = tbcMessage.SelectedItem;
                        tbcMessage.Items.Clear();
                        tbcMessage.Items.Add(cc);
                    });
                }
                else
                {
                    Dispatcher.Invoke(() =>
                    {
                        tbcMessage.Items.Clear();
                    });
                }
                
            }));
        }

        #endregion

        #region 聊天环境

        public MailChatControl.MCChat Chat
        {
            get { return (MailChatControl.MCChat)GetValue(ChatProperty); }
            set { SetValue(ChatProperty, value); }
        }

        public static readonly DependencyProperty ChatProperty = DependencyProperty.Register("Chat", typeof(MailChatControl.MCChat), typeof(ChatMessageTabControl), new PropertyMetadata(new PropertyChangedCallback(OnChatChanged)));

        /// <summary>
        /// Static change callback for ChatProperty: it forwards the new value to SetChat on the
        /// owning instance and ignores any other sender type.
        /// </summary>
        private static void OnChatChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var win = obj as ChatMessageTabControl;
            if (win == null) return;

            win.SetChat((MailChatControl.MCChat)e.NewValue);
        }

        public void SetChat(MailChatControl.MCChat mccChat)
        {
            // Clearing the property to null leaves the current binding untouched.
            if (mccChat == null)
            {
                return;
            }

            // Checks whether any tab in tbcMessage hosts ChatControl as its content.
            if ((from TabItem t in tbcMessage.Items
                 where t.Content == ChatControl
                 select t).Count() == 0)
            {
                ChatControl.BindChat(mccChat);
            }
            else
            {
                ChatControl.BindChat(mccChat);

                // GetChatTabItem appends a new tab to MyTabItems on first use, so IndexOf finds
                // it. For example, with the main tab at 0, the first chat shown this way lands at
                // index 1.
                tbcMessage.SelectedIndex = MyTabItems.IndexOf(GetChatTabItem(mccChat));
            }
        }

        #endregion

        #region set

        /// <summary>
        /// A chat other than the bound one gets its window created if needed, shown and activated.
        /// For the bound chat, this only acts when ChatControl holds an MCChatOpen: a focused
        /// window is collapsed, otherwise it is activated.
        /// </summary>
        public void SwitchPopup(MailChatControl.MCChat mccChat)
        {
            if (mccChat != Chat)
            {
                DispatchChat(mccChat, true);
            }
            else
            {
                if (ChatControl.Chat is MailChatControl.MCChatOpen)
                {
                    var win = GetChatWindow(mccChat, true);
                    if (win.IsFocused)
                    {
                        win.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        win.ActivateWindow();
                    }
                }
            }
        }
        #endregion

        #region function

        /// <summary>
        /// Returns the cached window for the chat. On a miss, a window is built only when createNew
        /// is set; otherwise the result is null.
        /// </summary>
        ChatWindow GetChatWindow(MailChatControl.MCChat mccChat,bool createNew)
        {
            ChatWindow win;


            if (mChatWindows.TryGetValue(mccChat, out win) == false)
            {
                if (createNew)
                {
                    ChatMessageControl cmc = ChatControl.CreateChatControl(mccChat);

                    win = CreateChatWindow(mccChat, cmc);
                }
                else
                {
                    // win is still null from TryGetValue here, so DispatchChat skips activation.
                    return win;
                }
            }
            else if (createNew && PresentationSource.FromVisual(win) == null)
            {
                // A closed window can't be shown again: a copy takes its place.
                win = mChatWindows[mccChat] = win.Clone();
            }

            return win;
        }


        ChatWindow CreateChatWindow(MailChatControl.MCChat mccChat,ChatMessageControl cc)
        {
            // Registers the window under the chat before setting its title, overwriting any
            // existing entry. The title comes from the chat's Info through ToSafeString.
            ChatWindow win = mChatWindows[mccChat] = new ChatWindow(cc);
            win.Title = ToSafeString(mccChat.Info);

            return win;
        }

        public void ActivateWin(ChatWindow win)
        {
            // The focus check is scheduled first but fires 200 ms later, after Show and Activate
            // below have run.
            DelayCheckedChatFocus(win);

            ShowWindow(win);

            if (win.IsActive == false)
            {
                win.Activate();
            }

            // Called after Show, so it acts on a window that is already shown.
            ViewMoreWindow.HideWindowToTaskBar(win);
        }

        void DelayCheckedChatFocus(ChatWindow win)
        {
            // Without a window, SendMessageControl's own delayed check is used. With a window, a
            // worker waits 200 ms, then on the UI thread updates that window chat's dispatch head
            // before running the focus check.
            if (win == null)
            {
                SendMessageControl.DelayCheckedChatFocus();
            }
            else
            {
                Task.Factory.StartNew(new Action(() =>
                {
                    Thread.Sleep(200);

                    Dispatcher.Invoke(() =>
                    {
                        win.Chat.UpdateDispatchHead();

                        SendMessageControl.CheckedChatFocus();
                    });
                }));
            }
        }
        #endregion

        #region
        /// <summary>
        /// A tab switch changes which send control is visible, so the current chat is re-detected
        /// after the delay.
        /// </summary>
        private void TbcMessage_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            DelayCheckedChatFocus(null);
        }
        #endregion

        #region

        /// <summary>
        /// Looks up the chat's tab item and creates it on first use.
        /// </summary>
        TabItem GetChatTabItem(MailChatControl.MCChat mccChat)
        {
            TabItem myTabItem;
            if (mChatToTabItem.TryGetValue(mccChat, out myTabItem) == false)
            {
                myTabItem = CreateChatTabItem(mccChat);
            }

            return myTabItem;
        }

        TabItem CreateChatTabItem(MailChatControl.MCChat mccChat)
        {
            // The tab item is mapped before it is filled. Adding it to MyTabItems makes it appear
            // in the tab control once that list is bound.
            TabItem myTabItem = mChatToTabItem[mccChat] = new TabItem();
            ChatMessageControl cc = ChatControl.CreateChatControl(mccChat);

            myTabItem.Content = cc;

            myTabItem.Header = ToSafeString(mccChat.Info);

            MyTabItems.Add(myTabItem);

            return myTabItem;
        }
        #endregion

        public ChatMessageTabControl()
        {
            InitializeComponent();

            // Created here so that SetChat and UserControl_Loaded can use it even before loading.
            MyTabItems = new BindingList<TabItem>();
        }

        /// <summary>
        /// tbcMessage shows MyTabItems, the current chat's tab first.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again, for example when the control is re-added to the visual tree.
            // The guard keeps the main tab from being inserted twice.
            if (tbcMessage.ItemsSource == null)
            {
                MyTabItems.Insert(0, tabChatControl);
                tbcMessage.ItemsSource = MyTabItems;
            }
        }

        /// <summary>
        /// 在聊天窗口中打开聊天
        /// </summary>
        void DispatchChat(MailChatControl.MCChat mccChat, bool createNew)
        {
            // createNew decides whether a chat without a window gets one; a null result means
            // nothing is shown.
            ChatWindow win = GetChatWindow(mccChat, createNew);
            if (win != null)
            {
                ActivateWin(win);
            }
        }

        void ShowWindow(ChatWindow win)
        {
            win.Show();
        }
    }
}
