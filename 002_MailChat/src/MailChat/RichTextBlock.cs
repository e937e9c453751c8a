/*
 * Extends RichTextBox into a rich text display whose caret shows even when read-only, whose
 * document elements stay enabled, and whose context menu comes from EmptyRichMenu. When
 * AdjustWidth is set, each arrange pass measures the text by starting at the document end and
 * stepping back Lines−1 line ends, one per call to GetUpLineEndPosition. It then takes the right
 * edge of the character at that position and sets Width to that edge plus 40. The data-context
 * hooks and handlers have empty bodies here.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

namespace MailChat
{
    #region RichTextBlock

    public class RichTextBlock : RichTextBox
    {
        #region 属性

        private String mText;
        private Object mTag;
        private bool mFromOneself;
        public bool FromOneself
        {
            get { return mFromOneself; }
            set { mFromOneself = value; }
        }

        /// <summary>
        /// 调整宽度
        /// </summary>
        private bool mAdjustWidth;
        public bool AdjustWidth
        {
            get { return mAdjustWidth; }
            set { mAdjustWidth = value; }
        }

        /// <summary>
        /// 显示行数
        /// </summary>
        private int mLines;
        public int Lines
        {
            get { return mLines; }
            set { mLines = value; }
        }

        #endregion

        #region 构造函数

        public RichTextBlock()
        {
            // IsReadOnlyCaretVisible keeps the caret visible when IsReadOnly is set, and
            // IsDocumentEnabled lets hyperlinks and embedded UI in the document take input.
            IsReadOnlyCaretVisible = true;
            this.IsDocumentEnabled = true;
            EmptyRichMenu emr = new EmptyRichMenu();
            this.ContextMenu = emr._ContextMenu;
            DataContextChanged += new DependencyPropertyChangedEventHandler(RichTextBlock_DataContextChanged);
        }

        private void RichTextBlock_MouseDown(object sender, MouseButtonEventArgs e)
        {
        
        }

        private void RichTextBlock_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
        
        }

        #endregion

        #region 方法

        protected virtual void RemoveOldDataContext(object objOld)
        {
        }

        protected virtual void SetNewDataContext()
        {
        }

        protected virtual void RefreshDataContext()
        {
        }

        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            // An unmeasured (infinite) width never passes this test, and neither does any width
            // when MaxWidth is left at its infinite default. For example, a right edge of 180 with
            // MaxWidth 400 sets Width to 220.
            if (this.AdjustWidth && this.GetMaxWidth() < this.MaxWidth)
                this.Width = this.GetMaxWidth() + 40;

            return base.ArrangeOverride(arrangeBounds);
        }

        private double GetMaxWidth()
        {
            // Clamps Lines to the block count for this measure; Lines keeps the number it was given.
            int lines = mLines;
            if (lines > Document.Blocks.Count)
            {
                lines = Document.Blocks.Count;
            }

            TextPointer tpEnd = Document.ContentEnd;

            if (lines > 1)
            {
                int li = 1;
                while (li < lines)
                {
                    tpEnd = this.GetUpLineEndPosition(tpEnd);
                    li++;
                }
            }

            // Before the text is laid out the rectangle is empty and no width is known.
            Rect rect = tpEnd.GetCharacterRect(LogicalDirection.Forward);
            return rect.IsEmpty ? double.PositiveInfinity : rect.Right;
        }

        private TextPointer GetUpLineEndPosition(TextPointer tpEnd)
        {
            // Steps back one position at a time until it passes a '\n' or the start of a paragraph,
            // or reaches the start of the document.
            while (Document.ContentStart.CompareTo(tpEnd) < 0)
            {
                var text = tpEnd.GetTextInRun(LogicalDirection.Backward);
                var s = text.Length > 0 ? text[text.Length - 1] : '\0';

                // A '\n' just before the pointer is a line break inside the run; stepping back
                // over it leaves the pointer at the end of the previous line.
                if (s == '\n')
                {
                    tpEnd = tpEnd.GetPositionAtOffset(-1, LogicalDirection.Backward);
                    break;
                }
                // At the start of a paragraph, the pointer steps out of it and snaps to the
                // nearest insertion position backward, which lies in the preceding text.
                if (tpEnd.Parent is Paragraph && tpEnd.GetPointerContext(LogicalDirection.Backward) == TextPointerContext.ElementStart)
                {
                    tpEnd = tpEnd.GetPositionAtOffset(-1, LogicalDirection.Backward).GetInsertionPosition(LogicalDirection.Backward);
                    break;
                }

                tpEnd = tpEnd.GetPositionAtOffset(-1, LogicalDirection.Backward);
            }

            return tpEnd;
        }

        private void DeductItemLength(RichTextItem item)
        {
            if (item.Text.Length > mLines)
                return;

            mLines -= item.Text.Length;
        }

        #endregion
    }

    #endregion
}
