/*
 * WPF view of one chat: a scrolling stack of message rows above a host for the chat's send
 * control. BindChat replays the chat's messages, then follows its Messages collection and appends
 * a row for each added message. Each row is tagged with its message, which the unread helpers
 * search. The send control comes from SendMessageControl.GetChatControl, one per chat. Several
 * views of one chat can exist through CreateChatControl, so the send control moves into whichever
 * view loads or gets the mouse.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using MailChatControl;

namespace MailChat
{
    /// <summary>
    /// 一个聊天的消息视图：文字消息用 RichTextBlock，文件消息用 FileMessageControl，下面是发送控件
    /// </summary>
    public class ChatMessageControl : UserControlMC
    {
        /// <summary>
        /// 每个聊天最近创建的视图
        /// </summary>
        public static Dictionary<MCChat, ChatMessageControl> mChatControls = new Dictionary<MCChat, ChatMessageControl>();

        /// <summary>
        /// Rows in display order; message rows carry their MCMessage in Tag, while system rows from
        /// AddDocument carry none.
        /// </summary>
        private readonly StackPanel mMessages = new StackPanel();
        private readonly ScrollViewer mScroll;
        /// <summary>
        /// Bottom-docked slot that the shared send control is moved into.
        /// </summary>
        private readonly ContentControl mSendHost = new ContentControl();
        private MCChat mChat;

        public ChatMessageControl() : this(null)
        {
        }

        public ChatMessageControl(MCChat chat)
        {
            mScroll = new ScrollViewer { Content = mMessages, VerticalScrollBarVisibility = ScrollBarVisibility.Auto };
            // The send host is added first and docked at the bottom, so the scroll viewer fills
            // the space above it.
            DockPanel.SetDock(mSendHost, Dock.Bottom);
            Content = new DockPanel { Children = { mSendHost, mScroll } };
            // One send control serves every view of a chat: it moves to the view in use.
            Loaded += (s, e) => AttachSendControl();
            MouseEnter += (s, e) => AttachSendControl();
            BindChat(chat);
        }

        public MCChat Chat
        {
            get { return mChat; }
        }

        /// <summary>
        /// 显示这个聊天
        /// </summary>
        public void BindChat(MCChat chat)
        {
            if (mChat != null)
            {
                // Unsubscribing from the previous chat keeps its new messages out of this view.
                mChat.Messages.CollectionChanged -= Messages_CollectionChanged;
            }
            mChat = chat;
            mMessages.Children.Clear();
            if (chat == null)
            {
                return;
            }
            foreach (MCMessage message in chat.Messages)
            {
                AddMessage(message);
            }
            // Subscribing after the replay avoids adding a message twice.
            chat.Messages.CollectionChanged += Messages_CollectionChanged;
            // Before the view has loaded, the Loaded handler attaches the send control instead.
            if (IsLoaded)
            {
                AttachSendControl();
            }
        }

        /// <summary>
        /// 为聊天新建一个视图
        /// </summary>
        public ChatMessageControl CreateChatControl(MCChat chat)
        {
            ChatMessageControl control = new ChatMessageControl(chat);
            // Replaces any earlier entry, so the map keeps only the newest view for each chat.
            mChatControls[chat] = control;
            return control;
        }

        public void AttachSendControl()
        {
            if (mChat == null)
            {
                return;
            }
            SendMessageControl send = SendMessageControl.GetChatControl(mChat);
            ContentControl host = send.Parent as ContentControl;
            if (host != null && host != mSendHost)
            {
                // A WPF element can have only one parent, so the send control is taken out of the
                // other view's host before it is placed here.
                host.Content = null;
            }
            mSendHost.Content = send;
        }

        private void Messages_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Removals and resets carry no new items and are ignored, so rows already shown are
            // never removed here.
            if (e.NewItems == null)
            {
                return;
            }
            foreach (MCMessage message in e.NewItems)
            {
                AddMessage(message);
            }
            MainGUI.CurrentMainGUI?.WindowsTaskbarUIChange();
        }

        private void AddMessage(MCMessage message)
        {
            UIElement body;
            MenuItem quote = new MenuItem { Header = "引用" };
            // The quote handler reads mChat when clicked, so it targets the chat bound at that
            // moment.
            quote.Click += (s, e) => SendMessageControl.GetChatControl(mChat).SetQuote(message);
            ContextMenu menu = new ContextMenu { Items = { quote } };
            if (message is MCMessageFile)
            {
                FileMessageControl card = new FileMessageControl { Message = (MCMessageFile)message, ContextMenu = menu };
                // The card's Data becomes its DataContext, so the card's bindings resolve against
                // it.
                card.DataContext = card.Data;
                card.Menu += (s, e) => { menu.PlacementTarget = card; menu.IsOpen = true; };
                body = card;
            }
            else
            {
                // FromOneself is true when the sender equals MCUser.Current.
                RichTextBlock text = new RichTextBlock { IsReadOnly = true, BorderThickness = new Thickness(0), FromOneself = message.Sender == MCUser.Current };
                text.Document = new FlowDocument(new Paragraph(new Run(message.Text)));
                text.ContextMenu = menu;
                body = text;
            }
            TextBlock head = new TextBlock { Text = ToSafeString(message.Sender) + "  " + message.Time.ToString("HH:mm:ss"), Foreground = Brushes.Gray };
            mMessages.Children.Add(new StackPanel { Margin = new Thickness(8, 4, 8, 4), Tag = message, Children = { head, body } });
            mScroll.ScrollToEnd();
        }

        /// <summary>
        /// 系统提示行
        /// </summary>
        public void AddDocument(FlowDocument document)
        {
            mMessages.Children.Add(new RichTextBlock { Document = document, IsReadOnly = true, BorderThickness = new Thickness(0) });
            mScroll.ScrollToEnd();
        }

        /// <summary>
        /// Brings the latest unread message into view; with markRead it then counts as read, so the
        /// next call goes one further back.
        /// </summary>
        public void PreviousUnreadMessage(bool markRead)
        {
            // Searches from the end, so the newest unread message is chosen; rows without an
            // MCMessage tag are skipped.
            FrameworkElement item = mMessages.Children.OfType<FrameworkElement>().LastOrDefault(c => c.Tag is MCMessage && !((MCMessage)c.Tag).IsRead);
            if (item == null)
            {
                return;
            }
            item.BringIntoView();
            if (markRead)
            {
                ((MCMessage)item.Tag).IsRead = true;
            }
        }

        /// <summary>
        /// 全部标为已读
        /// </summary>
        public void RefreshUnreadMessage()
        {
            if (mChat == null)
            {
                return;
            }
            foreach (MCMessage message in mChat.Messages)
            {
                message.IsRead = true;
            }
        }
    }
}
