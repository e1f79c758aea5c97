/*
 * Exercises Methods the way callers use it: most tests hand a control to OnWorker, which puts it
 * on a shown form owned by the test thread and runs the calls on a worker thread while pumping
 * messages. Each test then checks the control's state on the test thread. Two tests record which
 * thread raises TextChanged, from a worker call and from a direct call. The last test checks that
 * an out-of-range argument surfaces as an exception in the caller and leaves the control
 * unchanged.
 */
using System;
using System.Drawing;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolutionPlatform.Window.Forms.Tests
{
    public class MethodsTests
    {
        private readonly Methods methods = new Methods();

        /// <summary>
        /// Shows a form holding the control on this (the UI) thread, runs work on a worker thread,
        /// and pumps messages until the worker ends, as callers of the library do.
        /// </summary>
        private static void OnWorker(Control control, Action work)
        {
            using (var form = new Form())
            {
                form.Controls.Add(control);
                form.Show();
                Exception error = null;
                // The exception is caught and stored, because one left unhandled on a worker
                // thread would end the test process.
                var worker = new Thread(() => { try { work(); } catch (Exception e) { error = e; } });
                worker.Start();
                // Pumping with DoEvents, rather than blocking on Join, lets work the worker sends
                // to this thread run while it waits. The 1 ms sleep keeps the loop from spinning
                // at full speed.
                while (worker.IsAlive)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
                // Rethrowing through ExceptionDispatchInfo keeps the worker's stack trace on the
                // failure.
                if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
            }
        }

        [Fact]
        public void FillsAndClearsListView()
        {
            var list = new ListView { View = View.Details };
            // Starting at -1 tells a count that was never read apart from a real zero.
            int rowsWhileBatching = -1;
            OnWorker(list, () =>
            {
                methods.ListViewUpdateBegin(list);
                for (int i = 0; i < 3; i++) methods.AddListViewItem(list, new ListViewItem("row " + i));
                methods.ListViewUpdateEnd(list);
                // The count is taken after the batch closes but before clearing, so it should be 3
                // while the list ends empty.
                rowsWhileBatching = list.Items.Count;
                methods.ClearListViewItem(list);
            });
            Assert.Equal(3, rowsWhileBatching);
            Assert.Empty(list.Items);
        }

        [Fact]
        public void ReadsAndEditsListViewRow()
        {
            var list = new ListView { View = View.Details, CheckBoxes = true };
            // Subitem 1 holds "waiting". The row starts checked, and check starts false, so a true
            // result shows the state was really read.
            var row = new ListViewItem(new[] { "file", "waiting" }) { Checked = true };
            list.Items.Add(row);
            string text = null;
            bool check = false;
            OnWorker(list, () =>
            {
                methods.SetListViewItemText(list, row, 1, "done", Color.Green);
                text = methods.GetListViewItemText(list, row, 1);
                check = methods.GetListViewItemCheck(list, row);
            });
            Assert.Equal("done", row.SubItems[1].Text);
            // Setting the text also recolours the whole row.
            Assert.Equal(Color.Green, row.ForeColor);
            Assert.Equal("done", text);
            Assert.True(check);
        }

        [Fact]
        public void ReportsProgressOnStatusStripBar()
        {
            var bar = new ToolStripProgressBar();
            var strip = new StatusStrip();
            strip.Items.Add(bar);
            OnWorker(strip, () =>
            {
                // The maximum is raised first. With the default maximum of 100, setting 150 would
                // be out of range.
                methods.SetStatusStripProcessBarMaxNum(strip, bar, 200);
                methods.SetStatusStripProcessBarValue(strip, bar, 150);
                methods.SetToolStripProgressBarStyle(strip, bar, ProgressBarStyle.Continuous);
            });
            Assert.Equal(200, bar.Maximum);
            Assert.Equal(150, bar.Value);
            Assert.Equal(ProgressBarStyle.Continuous, bar.Style);
        }

        [Fact]
        public void ShowsStatusInStatusStripLabel()
        {
            var label = new ToolStripStatusLabel();
            var strip = new StatusStrip();
            strip.Items.Add(label);
            OnWorker(strip, () =>
            {
                methods.SetStatusStripLabelText(strip, label, "Ready");
                // The first colour is the background and the second the text, as the asserts below
                // show.
                methods.SetStatusStripLabelColor(strip, label, Color.Yellow, Color.Blue);
            });
            Assert.Equal("Ready", label.Text);
            Assert.Equal(Color.Yellow, label.BackColor);
            Assert.Equal(Color.Blue, label.ForeColor);
        }

        [Fact]
        public void BuildsTreeView()
        {
            var tree = new TreeView();
            var root = new TreeNode("root");
            var child = new TreeNode("child");
            OnWorker(tree, () =>
            {
                methods.AddTreeViewItem(tree, root);
                methods.AddSubTreeViewItem(tree, root, child);
                methods.SetTreeNodeText(tree, child, "renamed");
            });
            // Assert.Single returns the only node, and Assert.Same checks it is the very object
            // passed in, not a copy.
            Assert.Same(root, Assert.Single(tree.Nodes));
            Assert.Same(child, Assert.Single(root.Nodes));
            Assert.Equal("renamed", child.Text);
        }

        [Fact]
        public void KeepsColouredLogInRichTextBox()
        {
            var box = new RichTextBox();
            OnWorker(box, () =>
            {
                // Set replaces everything, so "old" is gone and the text is "start\nerror".
                methods.AppendRichTextBoxText(box, "old", Color.Black);
                methods.SetRichTextBoxText(box, "start\n", Color.Black);
                methods.AppendRichTextBoxText(box, "error", Color.Red);
            });
            Assert.Equal("start\nerror", box.Text);
            // "error" begins at index 6 and is 5 characters long. Selecting it reads its colour,
            // and selecting 0 to 5 reads the colour of "start".
            box.Select(box.Text.IndexOf("error"), 5);
            Assert.Equal(Color.Red, box.SelectionColor);
            box.Select(0, 5);
            Assert.Equal(Color.Black, box.SelectionColor);
        }

        [Fact]
        public void DrivesButton()
        {
            var button = new Button();
            var tag = new object();
            OnWorker(button, () =>
            {
                methods.SetButtonText(button, "Stop");
                methods.SetButtonTag(button, tag);
                methods.SetButtonEnabled(button, false);
            });
            Assert.Equal("Stop", button.Text);
            Assert.Same(tag, button.Tag);
            Assert.False(button.Enabled);
        }

        [Fact]
        public void DrivesAnyControl()
        {
            // A TextBox stands in for any Control, so these calls take no control-specific type.
            var box = new TextBox();
            var tag = new object();
            string read = null;
            OnWorker(box, () =>
            {
                methods.SetControlText(box, "hello");
                read = methods.GetControlText(box);
                methods.SetControlEnabled(box, false);
                methods.SetControlTag(box, tag);
            });
            Assert.Equal("hello", box.Text);
            Assert.Equal("hello", read);
            Assert.False(box.Enabled);
            Assert.Same(tag, box.Tag);
        }

        [Fact]
        public void EnablesToolStripItem()
        {
            var item = new ToolStripButton("Run");
            var strip = new ToolStrip();
            strip.Items.Add(item);
            // A ToolStripItem is not a Control, so its owning strip is passed along with it.
            OnWorker(strip, () => methods.SetToolStripControlEnabled(strip, item, false));
            Assert.False(item.Enabled);
        }

        [Fact]
        public void CallFromWorkerRunsOnUiThread()
        {
            var box = new TextBox();
            // The test thread owns the form that OnWorker creates, so its id is the UI thread's
            // id.
            int uiThread = Thread.CurrentThread.ManagedThreadId, workerThread = 0, bodyThread = 0;
            // TextChanged fires on whichever thread actually sets the text, revealing where the
            // call's body ran.
            box.TextChanged += (s, e) => bodyThread = Thread.CurrentThread.ManagedThreadId;
            OnWorker(box, () =>
            {
                workerThread = Thread.CurrentThread.ManagedThreadId;
                methods.SetControlText(box, "from worker");
            });
            Assert.Equal(uiThread, bodyThread);
            Assert.NotEqual(workerThread, bodyThread);
        }

        [Fact]
        public void CallOnUiThreadRunsBodyDirectly()
        {
            var box = new TextBox();
            int bodyThread = 0;
            box.TextChanged += (s, e) => bodyThread = Thread.CurrentThread.ManagedThreadId;
            // No worker is used here. The call comes from the UI thread itself, with no message
            // pumping, and must still take effect at once.
            using (var form = new Form())
            {
                form.Controls.Add(box);
                form.Show();
                methods.SetControlText(box, "direct");
                Assert.Equal(Thread.CurrentThread.ManagedThreadId, bodyThread);
                Assert.Equal("direct", methods.GetControlText(box));
            }
        }

        [Fact]
        public void ErrorInBodyReachesWorker()
        {
            var list = new ListView { View = View.Details };
            // The row has subitems 0 and 1 only, so index 2 is past the end. Likewise 11 exceeds
            // the bar's maximum of 10.
            var row = new ListViewItem(new[] { "file", "waiting" });
            list.Items.Add(row);
            var bar = new ToolStripProgressBar { Maximum = 10 };
            var strip = new StatusStrip();
            strip.Items.Add(bar);
            var panel = new Panel();
            panel.Controls.Add(list);
            panel.Controls.Add(strip);
            Exception pastSubItems = null, aboveMaximum = null;
            OnWorker(panel, () =>
            {
                // Record.Exception captures each error, so the second call still runs.
                pastSubItems = Record.Exception(() => methods.SetListViewItemText(list, row, 2, "x", Color.Red));
                aboveMaximum = Record.Exception(() => methods.SetStatusStripProcessBarValue(strip, bar, 11));
            });
            // GetBaseException unwraps any wrapping exception, so the check holds whether the
            // error arrives wrapped or bare.
            Assert.IsType<ArgumentOutOfRangeException>(pastSubItems?.GetBaseException());
            Assert.IsType<ArgumentOutOfRangeException>(aboveMaximum?.GetBaseException());
            // The failed calls must leave the row text and the bar value unchanged.
            Assert.Equal("waiting", row.SubItems[1].Text);
            Assert.Equal(0, bar.Value);
        }
    }
}
