/*
 * Lets code running on worker threads change and read Windows Forms controls by moving each access
 * onto the thread that owns the control. Each public method checks InvokeRequired on the control
 * passed first. If it is true, the method wraps its private worker in a matching private delegate
 * and calls Control.Invoke, which blocks the caller until the UI thread has run the worker. If it
 * is false, the method calls the worker directly. The class keeps no state, and the getters pass
 * their worker's result back through the object that Invoke returns.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace SolutionPlatform.Window.Forms
{
    /// <summary>
    /// Has no fields, so one instance can serve any number of forms and threads. Items such as
    /// ListViewItem, TreeNode and ToolStripItem are not controls, so each method takes the owning
    /// control only to choose the thread.
    /// </summary>
    public class Methods
    {
        #region 处理公共控件的辅助程序，这些线程供业务逻辑来调用

        #region Method For ListView Begin

        /// <summary>
        /// Invoke needs a delegate whose signature matches the worker, and an argument array in the
        /// same order; every delegate in this class follows that pairing.
        /// </summary>
        private delegate void __Method_AddListViewItem_Callback(ListView control, ListViewItem li);
        /// <summary>
        /// Runs on the thread that owns the ListView and appends the item at the end of its Items
        /// collection.
        /// </summary>
        private void __Method_AddListViewItem(ListView control, ListViewItem li)
        {
            control.Items.Add(li);
        }

        /// <summary>
        /// Safe to call from either thread: on the UI thread it adds at once, and from a worker it
        /// waits until the UI thread has added the item.
        /// </summary>
        public void AddListViewItem(ListView control, ListViewItem li)
        {
            if (control.InvokeRequired)
            {
                __Method_AddListViewItem_Callback d = new __Method_AddListViewItem_Callback(__Method_AddListViewItem);
                // Invoke is synchronous, so an exception thrown by the worker comes back to this
                // caller. If the UI thread is itself blocked waiting on this worker, neither
                // thread can go on.
                control.Invoke(d, new object[] { control, li });
            }
            else
            {
                __Method_AddListViewItem(control, li);
            }
        }

        private delegate void __Method_ClearListViewItem_Callback(ListView control);
        private void __Method_ClearListViewItem(ListView control)
        {
            control.Items.Clear();
        }

        /// <summary>
        /// Removes every item through the same thread check. Afterwards the list is empty even if
        /// it was empty before.
        /// </summary>
        public void ClearListViewItem(ListView control)
        {
            if (control.InvokeRequired)
            {
                __Method_ClearListViewItem_Callback d = new __Method_ClearListViewItem_Callback(__Method_ClearListViewItem);
                control.Invoke(d, new object[] { control });
            }
            else
            {
                __Method_ClearListViewItem(control);
            }
        }

        /// <summary>
        /// Pairs with the end-update wrapper below.
        /// </summary>
        private delegate void __Method_ListViewUpdateBegin_Callback(ListView control);
        private void __Method_ListViewUpdateBegin(ListView control)
        {
            // BeginUpdate stops the ListView from repainting until EndUpdate, so many
            // AddListViewItem calls in a row do not redraw once per item.
            control.BeginUpdate();
        }

        /// <summary>
        /// Call it before a batch of item changes, and always follow it with ListViewUpdateEnd.
        /// Otherwise the list stays unpainted.
        /// </summary>
        public void ListViewUpdateBegin(ListView control)
        {
            if (control.InvokeRequired)
            {
                __Method_ListViewUpdateBegin_Callback d = new __Method_ListViewUpdateBegin_Callback(__Method_ListViewUpdateBegin);
                control.Invoke(d, new object[] { control });
            }
            else
            {
                __Method_ListViewUpdateBegin(control);
            }
        }

        private delegate void __Method_ListViewUpdateEnd_Callback(ListView control);
        private void __Method_ListViewUpdateEnd(ListView control)
        {
            control.EndUpdate();
        }
        /// <summary>
        /// Ends the suspension started by ListViewUpdateBegin, and the ListView then redraws the
        /// whole batch once. Each wrapper is its own Invoke, so the UI thread may handle other
        /// messages between begin and end.
        /// </summary>
        public void ListViewUpdateEnd(ListView control)
        {
            if (control.InvokeRequired)
            {
                __Method_ListViewUpdateEnd_Callback d = new __Method_ListViewUpdateEnd_Callback(__Method_ListViewUpdateEnd);
                control.Invoke(d, new object[] { control });
            }
            else
            {
                __Method_ListViewUpdateEnd(control);
            }
        }

        #endregion

        #region Method For StatusStrip ProcessBar

        /// <summary>
        /// The StatusStrip argument only picks the thread. The worker never touches it and changes
        /// only the progress bar item.
        /// </summary>
        private delegate void __Method_SetProcess_Callback(StatusStrip control, ToolStripProgressBar bar, int v);
        private void __Method_SetProcess(StatusStrip control, ToolStripProgressBar bar, int v)
        {
            // The value must lie between the bar's Minimum and Maximum, or ToolStripProgressBar
            // throws ArgumentOutOfRangeException, which Invoke carries back to the caller.
            bar.Value = v;
        }
        /// <summary>
        /// Set the maximum first. For example, with Maximum 100, a Maximum of 50 followed by a
        /// Value of 40 works, while a Value of 120 would throw.
        /// </summary>
        public void SetStatusStripProcessBarValue(StatusStrip control, ToolStripProgressBar bar, int v)
        {
            if (control.InvokeRequired)
            {
                __Method_SetProcess_Callback d = new __Method_SetProcess_Callback(__Method_SetProcess);
                control.Invoke(d, new object[] { control, bar, v });
            }
            else
            {
                __Method_SetProcess(control, bar, v);
            }
        }

        private delegate void __Method_SetProcessMaxNum_Callback(StatusStrip control, ToolStripProgressBar bar, int v);
        private void __Method_SetProcessMaxNum(StatusStrip control, ToolStripProgressBar bar, int v)
        {
            bar.Maximum = v;
        }
        /// <summary>
        /// Sets the upper bound that later calls to SetStatusStripProcessBarValue are checked
        /// against.
        /// </summary>
        public void SetStatusStripProcessBarMaxNum(StatusStrip control, ToolStripProgressBar bar, int v)
        {
            if (control.InvokeRequired)
            {
                __Method_SetProcessMaxNum_Callback d = new __Method_SetProcessMaxNum_Callback(__Method_SetProcessMaxNum);
                control.Invoke(d, new object[] { control, bar, v });
            }
            else
            {
                __Method_SetProcessMaxNum(control, bar, v);
            }
        }

        private delegate void __Method_SetStatusStripLabelText_Callback(StatusStrip control, ToolStripStatusLabel bar, string msg);
        private void __Method_SetStatusStripLabelText(StatusStrip control, ToolStripStatusLabel bar, string msg)
        {
            bar.Text = msg;
        }
        /// <summary>
        /// Replaces the label's whole text. The StatusStrip decides the thread, as in the progress
        /// bar methods.
        /// </summary>
        public void SetStatusStripLabelText(StatusStrip control, ToolStripStatusLabel bar, string msg)
        {
            if (control.InvokeRequired)
            {
                __Method_SetStatusStripLabelText_Callback d = new __Method_SetStatusStripLabelText_Callback(__Method_SetStatusStripLabelText);
                control.Invoke(d, new object[] { control, bar, msg });
            }
            else
            {
                __Method_SetStatusStripLabelText(control, bar, msg);
            }
        }

        private delegate void __Method_SetStatusStripLabelColor_Callback(StatusStrip control, ToolStripStatusLabel bar, Color bgColor, Color fontColor);
        private void __Method_SetStatusStripLabelColor(StatusStrip control, ToolStripStatusLabel bar, Color bgColor, Color fontColor)
        {
            bar.BackColor = bgColor;
            bar.ForeColor = fontColor;
        }
        /// <summary>
        /// Sets both colors in one Invoke, so the label never shows the new background with the old
        /// text color.
        /// </summary>
        public void SetStatusStripLabelColor(StatusStrip control, ToolStripStatusLabel bar, Color bgColor, Color fontColor)
        {
            if (control.InvokeRequired)
            {
                __Method_SetStatusStripLabelColor_Callback d = new __Method_SetStatusStripLabelColor_Callback(__Method_SetStatusStripLabelColor);
                control.Invoke(d, new object[] { control, bar, bgColor, fontColor });
            }
            else
            {
                __Method_SetStatusStripLabelColor(control, bar, bgColor, fontColor);
            }
        }

        #endregion

        #region Method For TreeView Begin

        /// <summary>
        /// Adds the node at the root level of the TreeView. For a child node, use
        /// AddSubTreeViewItem.
        /// </summary>
        private delegate void __Method_AddTreeViewItem_Callback(TreeView control, TreeNode li);
        private void __Method_AddTreeViewItem(TreeView control, TreeNode li)
        {
            control.Nodes.Add(li);
        }

        public void AddTreeViewItem(TreeView control, TreeNode li)
        {
            if (control.InvokeRequired)
            {
                __Method_AddTreeViewItem_Callback d = new __Method_AddTreeViewItem_Callback(__Method_AddTreeViewItem);
                control.Invoke(d, new object[] { control, li });
            }
            else
            {
                __Method_AddTreeViewItem(control, li);
            }
        }


        /// <summary>
        /// The TreeView here only chooses the thread. The node goes into parentNode's children.
        /// </summary>
        private delegate void __Method_AddSubTreeViewItem_Callback(TreeView control, TreeNode parentNode,TreeNode li);
        private void __Method_AddSubTreeViewItem(TreeView control, TreeNode parentNode, TreeNode li)
        {
            // Adds to whatever parent is passed, so the tree that shows the child is the tree that
            // holds parentNode.
            parentNode.Nodes.Add(li);
        }

        public void AddSubTreeViewItem(TreeView control, TreeNode parentNode, TreeNode li)
        {
            if (control.InvokeRequired)
            {
                __Method_AddSubTreeViewItem_Callback d = new __Method_AddSubTreeViewItem_Callback(__Method_AddSubTreeViewItem);
                control.Invoke(d, new object[] { control, parentNode, li });
            }
            else
            {
                __Method_AddSubTreeViewItem(control, parentNode, li);
            }
        }

        /// <summary>
        /// The worker only changes the node's Text. The TreeView passed is used just for the
        /// InvokeRequired check and the Invoke.
        /// </summary>
        public void SetTreeNodeText(TreeView viewer, TreeNode tn, string text)
        {
            if (viewer.InvokeRequired)
            {
                __Method_SetTreeNodeText_CallBack d = new __Method_SetTreeNodeText_CallBack(__Method_SetTreeNodeText);
                viewer.Invoke(d, new object[] { viewer, tn, text });
            }
            else
            {
                __Method_SetTreeNodeText(viewer, tn, text);
            }
        }
        private delegate void __Method_SetTreeNodeText_CallBack(TreeView viewer, TreeNode tn, string text);
        private void __Method_SetTreeNodeText(TreeView viewer, TreeNode tn, string text)
        {
            tn.Text = text;
        }
        #endregion

        #region Method For RichTextBox Begin

        /// <summary>
        /// Delegate for the replace operation. The append operation below has its own delegate with
        /// the same shape.
        /// </summary>
        private delegate void __SetRichTextBoxText_CallBack(RichTextBox control, string msg, Color fontColor);
        /// <summary>
        /// Replaces the whole text and recolors the whole control at once, unlike
        /// AppendRichTextBoxText, which colors only the new text.
        /// </summary>
        public void SetRichTextBoxText(RichTextBox control, string msg, Color fontColor)
        {
            if (control.InvokeRequired)
            {
                __SetRichTextBoxText_CallBack d = new __SetRichTextBoxText_CallBack(__SetRichTextBoxText);
                control.Invoke(d, new object[] { control, msg, fontColor });
            }
            else
            {
                __SetRichTextBoxText(control, msg, fontColor);
            }
        }

        private void __SetRichTextBoxText(RichTextBox control, string msg, Color fontColor)
        {
            // Assigning Text throws away all earlier content and any coloring it had.
            control.Text = msg;
            control.ForeColor = fontColor;
        }
        private delegate void __AppendRichTextBoxText_CallBack(RichTextBox control, string msg, Color fontColor);
        /// <summary>
        /// Adds msg at the end in its own color and leaves the view scrolled to the end. No line
        /// break is added, so the caller must put any newline in msg.
        /// </summary>
        public void AppendRichTextBoxText(RichTextBox control, string msg, Color fontColor)
        {
            if (control.InvokeRequired)
            {
                __AppendRichTextBoxText_CallBack d = new __AppendRichTextBoxText_CallBack(__AppendRichTextBoxText);
                control.Invoke(d, new object[] { control, msg, fontColor });
            }
            else
            {
                __AppendRichTextBoxText(control, msg, fontColor);
            }
        }

        private void __AppendRichTextBoxText(RichTextBox control, string msg, Color fontColor)
        {
            // Puts the caret at the end, so the selection below is empty and lies after all
            // existing text.
            control.SelectionStart = control.Text.Length;
            control.ScrollToCaret();
            // With an empty selection, SelectionColor sets the color that the next inserted text
            // will have.
            control.SelectionColor = fontColor;
            // Putting msg in place of the empty selection inserts it at the end in fontColor. For
            // example, with "abc" and msg "de", the text becomes "abcde" and only "de" takes the
            // new color.
            control.SelectedText = msg;
            // Moves the caret past the new text; in the example it moves from 3 to 5. The scroll
            // then keeps the latest output in view.
            control.SelectionStart = control.Text.Length;
            control.ScrollToCaret();
        }

        #endregion

        #region Method For Button Begin

        private delegate void __SetButtonText_CallBack(Button control, string msg);
        /// <summary>
        /// Changes only the caption, with the same thread check as the other setters.
        /// </summary>
        public void SetButtonText(Button control, string msg)
        {
            if (control.InvokeRequired)
            {
                __SetButtonText_CallBack d = new __SetButtonText_CallBack(__SetButtonText);
                control.Invoke(d, new object[] { control, msg });
            }
            else
            {
                __SetButtonText(control, msg);
            }
        }

        private void __SetButtonText(Button control, string msg)
        {
            control.Text = msg;
        }

        private delegate void __SetButtonTag_CallBack(Button control, Object msg);
        /// <summary>
        /// Tag can hold any object; this only replaces the reference on the UI thread.
        /// </summary>
        public void SetButtonTag(Button control, Object msg)
        {
            if (control.InvokeRequired)
            {
                __SetButtonTag_CallBack d = new __SetButtonTag_CallBack(__SetButtonTag);
                control.Invoke(d, new object[] { control, msg });
            }
            else
            {
                __SetButtonTag(control, msg);
            }
        }

        private void __SetButtonTag(Button control, Object msg)
        {
            control.Tag = msg;
        }

        private delegate void __SetButtonEnabled_CallBack(Button control, bool msg);
        /// <summary>
        /// Enables or disables the button. SetControlEnabled below does the same for any Control.
        /// </summary>
        public void SetButtonEnabled(Button control, bool msg)
        {
            if (control.InvokeRequired)
            {
                __SetButtonEnabled_CallBack d = new __SetButtonEnabled_CallBack(__SetButtonEnabled);
                control.Invoke(d, new object[] { control, msg });
            }
            else
            {
                __SetButtonEnabled(control, msg);
            }
        }

        private void __SetButtonEnabled(Button control, bool msg)
        {
            control.Enabled = msg;
        }

        #endregion

        #region Method For Control Begin

        private delegate void __SetControlEnabled_CallBack(Control control, bool msg);
        /// <summary>
        /// Works for any Control, buttons included, so it covers more than the button-only versions
        /// above.
        /// </summary>
        public void SetControlEnabled(Control control, bool msg)
        {
            if (control.InvokeRequired)
            {
                __SetControlEnabled_CallBack d = new __SetControlEnabled_CallBack(__SetControlEnabled);
                control.Invoke(d, new object[] { control, msg });
            }
            else
            {
                __SetControlEnabled(control, msg);
            }
        }

        private void __SetControlEnabled(Control control, bool msg)
        {
            control.Enabled = msg;
        }
        private delegate void __SetControlText_CallBack(Control control, string msg);
        /// <summary>
        /// Sets Text on any Control. What the text shows depends on the kind of control, for
        /// example a caption or the contents of an input box.
        /// </summary>
        public void SetControlText(Control control, string msg)
        {
            if (control.InvokeRequired)
            {
                __SetControlText_CallBack d = new __SetControlText_CallBack(__SetControlText);
                control.Invoke(d, new object[] { control, msg });
            }
            else
            {
                __SetControlText(control, msg);
            }
        }
        private void __SetControlText(Control control, string msg)
        {
            control.Text = msg;
        }
        /// <summary>
        /// Unlike the setter delegates, this one returns a value, so Invoke can carry the text back
        /// to the worker thread.
        /// </summary>
        private delegate string __GetControlText_CallBack(Control control);
        /// <summary>
        /// Lets a worker read user input safely. The worker waits until the UI thread has read the
        /// Text.
        /// </summary>
        public string GetControlText(Control control)
        {
            if (control.InvokeRequired)
            {
                __GetControlText_CallBack d = new __GetControlText_CallBack(__GetControlText);
                // Invoke returns object, so the string from the worker is cast back here.
                return (string)control.Invoke(d, new object[] { control });
            }
            else
            {
                return __GetControlText(control);
            }
        }
        private string __GetControlText(Control control)
        {
            return control.Text;
        }

        private delegate void __SetControlTag_CallBack(Control control, Object msg);
        /// <summary>
        /// Replaces the Tag of any Control on its owning thread.
        /// </summary>
        public void SetControlTag(Control control, Object msg)
        {
            if (control.InvokeRequired)
            {
                __SetControlTag_CallBack d = new __SetControlTag_CallBack(__SetControlTag);
                control.Invoke(d, new object[] { control, msg });
            }
            else
            {
                __SetControlTag(control, msg);
            }
        }
        private void __SetControlTag(Control control, Object msg)
        {
            control.Tag = msg;
        }

        #endregion

        #region Method For ToolStrip Begin

        /// <summary>
        /// A ToolStripItem is not a Control and has no InvokeRequired, so the owning control passed
        /// first decides the thread.
        /// </summary>
        private delegate void __SetToolStripControlEnabled_CallBack(Control control, ToolStripItem subControl, bool msg);
        public void SetToolStripControlEnabled(Control control, ToolStripItem subControl, bool msg)
        {
            if (control.InvokeRequired)
            {
                __SetToolStripControlEnabled_CallBack d = new __SetToolStripControlEnabled_CallBack(__SetToolStripControlEnabled);
                control.Invoke(d, new object[] { control, subControl, msg });
            }
            else
            {
                __SetToolStripControlEnabled(control, subControl, msg);
            }
        }

        private void __SetToolStripControlEnabled(Control control, ToolStripItem subControl, bool msg)
        {
            subControl.Enabled = msg;
        }

        /// <summary>
        /// Lets a worker switch the bar, for example to ProgressBarStyle.Marquee while the total is
        /// unknown and back to Blocks once a maximum has been set.
        /// </summary>
        private delegate void __SetToolStripProgressBarStyle_CallBack(Control control, ToolStripProgressBar subControl, ProgressBarStyle style);
        public void SetToolStripProgressBarStyle(Control control, ToolStripProgressBar subControl, ProgressBarStyle style)
        {
            if (control.InvokeRequired)
            {
                __SetToolStripProgressBarStyle_CallBack d = new __SetToolStripProgressBarStyle_CallBack(__SetToolStripProgressBarStyle);
                control.Invoke(d, new object[] { control, subControl, style });
            }
            else
            {
                __SetToolStripProgressBarStyle(control, subControl, style);
            }
        }

        private void __SetToolStripProgressBarStyle(Control control, ToolStripProgressBar subControl, ProgressBarStyle style)
        {
            subControl.Style = style;
        }

        #endregion
        #region Method For ListView Begin

        /// <summary>
        /// The control argument should be the ListView that holds li. It only picks the thread, and
        /// the worker never uses it.
        /// </summary>
        private delegate void __SetListViewItemText_CallBack(Control control, ListViewItem li, int index, string msg, Color fontColor);
        public void SetListViewItemText(Control control, ListViewItem li, int index, string msg, Color fontColor)
        {
            if (control.InvokeRequired)
            {
                __SetListViewItemText_CallBack d = new __SetListViewItemText_CallBack(__SetListViewItemText);
                control.Invoke(d, new object[] { control, li, index, msg, fontColor });
            }
            else
            {
                __SetListViewItemText(control, li, index, msg, fontColor);
            }
        }

        private void __SetListViewItemText(Control control, ListViewItem li, int index, string msg, Color fontColor)
        {
            // Index 0 is the item's own text and later indexes are its columns. An index with no
            // subitem throws ArgumentOutOfRangeException.
            li.SubItems[index].Text = msg;
            // Colors the whole item, not just the subitem that changed. While
            // UseItemStyleForSubItems keeps its default of true, every column shows this color.
            li.ForeColor = fontColor;
        }

        private delegate bool __GetListViewItemCheck_CallBack(Control control, ListViewItem li);
        /// <summary>
        /// Reads the check state on the UI thread, and Invoke's object result is unboxed to bool.
        /// </summary>
        public bool GetListViewItemCheck(Control control, ListViewItem li)
        {
            if (control.InvokeRequired)
            {
                __GetListViewItemCheck_CallBack d = new __GetListViewItemCheck_CallBack(__GetListViewItemCheck);
                return (bool)control.Invoke(d, new object[] { control, li});
            }
            else
            {
                return __GetListViewItemCheck(control, li);
            }
        }

        private bool __GetListViewItemCheck(Control control, ListViewItem li)
        {
            return li.Checked;
        }

        private delegate string __GetListViewItemText_CallBack(Control control, ListViewItem li, int index);
        /// <summary>
        /// Mirrors SetListViewItemText. It reads the subitem at index with the same index rules and
        /// returns its text to the calling thread.
        /// </summary>
        public string GetListViewItemText(Control control, ListViewItem li, int index)
        {
            if (control.InvokeRequired)
            {
                __GetListViewItemText_CallBack d = new __GetListViewItemText_CallBack(__GetListViewItemText);
                return (string)control.Invoke(d, new object[] { control, li, index });
            }
            else
            {
                return __GetListViewItemText(control, li, index);
            }
        }

        private string __GetListViewItemText(Control control, ListViewItem li, int index)
        {
            return li.SubItems[index].Text;
        }

        #endregion

        #endregion
    }
}
