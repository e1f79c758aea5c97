/*
 * Runs a small demo window in which a background thread, started once the window is shown, fills a
 * checked list with three file names, then for each file adds a tree node, marks its row done,
 * writes a coloured log line and advances the progress bar. It ends by updating the status label,
 * the button and the Stop item. Every change that thread makes to a control goes through the
 * single Methods instance.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using SolutionPlatform.Window.Forms;

namespace Example
{
    /// <summary>
    /// A window whose controls a background thread fills through one Methods instance.
    /// </summary>
    public class MainForm : Form
    {
        private readonly Methods methods = new Methods();
        /// <summary>
        /// Details view is needed for the two added columns to appear, with each row's second
        /// subitem under "State".
        /// </summary>
        private readonly ListView list = new ListView { View = View.Details, CheckBoxes = true, Dock = DockStyle.Top, Height = 120 };
        private readonly TreeView tree = new TreeView { Dock = DockStyle.Left, Width = 160 };
        private readonly RichTextBox log = new RichTextBox { Dock = DockStyle.Fill };
        /// <summary>
        /// The caption stays "Working..." until the worker renames the button "Finished" and
        /// disables it.
        /// </summary>
        private readonly Button button = new Button { Text = "Working...", Dock = DockStyle.Bottom };
        private readonly StatusStrip strip = new StatusStrip();
        private readonly ToolStripProgressBar bar = new ToolStripProgressBar();
        private readonly ToolStripStatusLabel label = new ToolStripStatusLabel("Starting");
        private readonly ToolStripButton stop = new ToolStripButton("Stop");

        public MainForm()
        {
            Text = "Methods example";
            Size = new Size(520, 400);
            list.Columns.Add("File", 200);
            list.Columns.Add("State", 120);
            strip.Items.AddRange(new ToolStripItem[] { bar, label, stop });
            // The Fill-docked log comes first in the collection, so it is laid out after the
            // edge-docked controls and takes the space they leave.
            Controls.AddRange(new Control[] { log, tree, list, button, strip });
            // The thread starts only after the window is shown. As a background thread it does not
            // keep the process alive once the window closes.
            Shown += (s, e) => new Thread(Work) { IsBackground = true }.Start();
        }

        private void Work()
        {
            string[] files = { "a.txt", "b.txt", "c.txt" };
            // The maximum equals the file count, 3, so the value i + 1 set after each file reaches
            // it exactly on the last one.
            methods.SetStatusStripProcessBarMaxNum(strip, bar, files.Length);
            // Rows are kept so the later loop can update the same items it added.
            var rows = new ListViewItem[files.Length];
            // Begin and End bracket the additions as one batch.
            methods.ListViewUpdateBegin(list);
            for (int i = 0; i < files.Length; i++)
            {
                rows[i] = new ListViewItem(new[] { files[i], "waiting" });
                methods.AddListViewItem(list, rows[i]);
            }
            methods.ListViewUpdateEnd(list);

            var root = new TreeNode("files");
            methods.AddTreeViewItem(tree, root);
            methods.SetRichTextBoxText(log, "Started\n", Color.Black);
            for (int i = 0; i < files.Length; i++)
            {
                // Files are handled about 300 ms apart.
                Thread.Sleep(300);
                methods.AddSubTreeViewItem(tree, root, new TreeNode(files[i]));
                methods.SetListViewItemText(list, rows[i], 1, "done", Color.Green);
                // Even indexes log in blue and odd ones in red: a.txt blue, b.txt red, c.txt blue.
                methods.AppendRichTextBoxText(log, files[i] + " done\n", i % 2 == 0 ? Color.Blue : Color.Red);
                methods.SetStatusStripProcessBarValue(strip, bar, i + 1);
            }
            methods.SetStatusStripLabelText(strip, label, "All done");
            methods.SetStatusStripLabelColor(strip, label, Color.LightGreen, Color.DarkGreen);
            methods.SetButtonText(button, "Finished");
            methods.SetButtonEnabled(button, false);
            methods.SetToolStripControlEnabled(strip, stop, false);
        }

        /// <summary>
        /// The Windows Forms UI thread must run in a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
