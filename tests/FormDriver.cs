using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

// Mono's Windows Forms crashes when two tests build forms at once.
[assembly: Xunit.v3.Parallelization(Mode = Xunit.Sdk.ParallelMode.None)]

namespace HierarchicalViewer.Tests
{
    /// <summary>
    /// Drives the real main form as the UI does: its private handlers and fields through
    /// reflection, modal dialogs answered from a Windows Forms Timer, drags with the X mouse.
    /// </summary>
    static class FormDriver
    {
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
        static List<HierarchyViewerMainform> s_Forms = new List<HierarchyViewerMainform>();

        /// <summary>
        /// Text of the last message box answered by AnswerMessage.
        /// </summary>
        public static string LastMessage;

        /// <summary>
        /// Vehicle; Tank and Aircraft inherit Vehicle; Light Tank inherits Tank.
        /// </summary>
        public const string Units =
            "[HIERACHY]\r\n[CONFIG]\r\n<INTEGER>UniqueIDs:4\r\n<STRING>HeaderFile:{0}\r\n[/CONFIG]\r\n" +
            "[UNITTYPES]\r\n[Vehicle]\r\n<INTEGER>ID:0\r\n[/Vehicle]\r\n[Tank]\r\n<INTEGER>ID:1\r\n<INTEGER>child:0\r\n[/Tank]\r\n" +
            "[Light Tank]\r\n<INTEGER>ID:2\r\n<INTEGER>child:1\r\n[/Light Tank]\r\n[Aircraft]\r\n<INTEGER>ID:3\r\n<INTEGER>child:0\r\n[/Aircraft]\r\n" +
            "[/UNITTYPES]\r\n[/HIERACHY]\r\n";

        public static string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
        }

        public static string WriteFile(string folder, string name, string text)
        {
            string file = Path.Combine(folder, name);
            File.WriteAllText(file, text);
            return file;
        }

        public static object Call(object target, string method, params object[] args)
        {
            try
            {
                return target.GetType().GetMethod(method, Private).Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        public static T Get<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, Private).GetValue(target);
        }

        public static HierarchyViewerMainform NewForm()
        {
            HierarchyViewerMainform form = new HierarchyViewerMainform();
            form.Show();
            s_Forms.Add(form);
            return form;
        }

        /// <summary>
        /// File > Load, choosing the file in the dialog.
        /// </summary>
        public static HierarchyViewerMainform Load(string file)
        {
            HierarchyViewerMainform form = NewForm();
            Answer(dialog => ChooseFile(dialog, file));
            Call(form, "loadToolStripMenuItem_Click", form, EventArgs.Empty);
            return form;
        }

        /// <summary>
        /// Closes every form a test made, whatever it holds, so that none is left open.
        /// </summary>
        public static void DiscardAll()
        {
            foreach (HierarchyViewerMainform form in s_Forms)
            {
                form.GetType().GetField("m_bNeedsToSave", Private).SetValue(form, false);
                form.Dispose();
            }
            s_Forms.Clear();
        }

        /// <summary>
        /// Runs answer on the next modal dialog, from inside its modal loop.
        /// </summary>
        public static void Answer(Action<Form> answer)
        {
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in new ArrayList(Application.OpenForms))
                {
                    if (form.Modal)
                    {
                        timer.Dispose();
                        answer(form);
                        return;
                    }
                }
            };
            timer.Start();
        }

        public static T Find<T>(Control parent, Func<T, bool> match) where T : Control
        {
            foreach (Control control in parent.Controls)
            {
                T found = control as T;
                if (found == null || !match(found))
                {
                    found = Find(control, match);
                }
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public static void Click(Form dialog, string button)
        {
            Find<Button>(dialog, b => b.Text == button).PerformClick();
        }

        /// <summary>
        /// Types the path into a file dialog's file name box and presses Open or Save.
        /// </summary>
        public static void ChooseFile(Form dialog, string path)
        {
            Find<ComboBox>(dialog, c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            Find<Button>(dialog, b => b.Text == "Open" || b.Text == "Save").PerformClick();
        }

        /// <summary>
        /// Answers the next message box with the button, keeping its text (under Mono its form
        /// holds it in msgbox_text).
        /// </summary>
        public static void AnswerMessage(string button)
        {
            Answer(box =>
            {
                LastMessage = Get<string>(box, "msgbox_text");
                Click(box, button);
            });
        }

        /// <summary>
        /// Answers the next ItemsList by choosing the names and pressing OK.
        /// </summary>
        public static void AnswerItems(params string[] names)
        {
            Answer(dialog =>
            {
                ListBox list = Find<ListBox>(dialog, l => true);
                foreach (string name in names)
                {
                    list.SetSelected(list.Items.IndexOf(name), true);
                }
                Click(dialog, "OK");
            });
        }

        public static TreeView Tree(HierarchyViewerMainform form)
        {
            return Get<TreeView>(form, "treeView");
        }

        public static TreeNode Root(HierarchyViewerMainform form, string name)
        {
            foreach (TreeNode node in Tree(form).Nodes)
            {
                if (node.Text == name)
                {
                    return node;
                }
            }
            return null;
        }

        public static string Names(TreeNodeCollection nodes)
        {
            string names = "";
            foreach (TreeNode node in nodes)
            {
                names += (names == "" ? "" : ",") + node.Text;
            }
            return names;
        }

        public static string Status(HierarchyViewerMainform form)
        {
            return Get<ToolStripStatusLabel>(form, "statusStripTextField1").Text;
        }

        /// <summary>
        /// Double-clicks the node, types the name into its label and ends the edit.
        /// </summary>
        public static void Rename(HierarchyViewerMainform form, TreeNode node, string name)
        {
            Tree(form).SelectedNode = node;
            Call(form, "treeView_MouseDoubleClick", Tree(form), new MouseEventArgs(MouseButtons.Left, 2, node.Bounds.X + 2, node.Bounds.Y + 2, 0));
            Find<TextBox>(Tree(form), t => true).Text = name;
            node.EndEdit(false);
        }

        /// <summary>
        /// Right-clicks the node, then picks the context menu item.
        /// </summary>
        public static void ContextMenu(HierarchyViewerMainform form, TreeNode node, string item)
        {
            if (node != null)
            {
                Call(form, "treeView_MouseDown", Tree(form), new MouseEventArgs(MouseButtons.Right, 1, node.Bounds.X + 2, node.Bounds.Y + 2, 0));
            }
            Call(form, "contextMenuStrip_ItemClicked", Get<ContextMenuStrip>(form, "contextMenuStrip"), new ToolStripItemClickedEventArgs(new ToolStripMenuItem(item)));
        }

        /// <summary>
        /// Waits up to 20 seconds for a window with exactly this title.
        /// </summary>
        public static bool WindowShown(string title)
        {
            for (int second = 0; second < 20; second++)
            {
                Process search = Process.Start(new ProcessStartInfo("xdotool", "search --name \"^" + title + "$\"") { UseShellExecute = false, RedirectStandardOutput = true });
                search.StandardOutput.ReadToEnd();
                search.WaitForExit();
                if (search.ExitCode == 0)
                {
                    return true;
                }
                System.Threading.Thread.Sleep(1000);
            }
            return false;
        }

        /// <summary>
        /// Drags one node onto another with the X pointer (xdotool), pumping events meanwhile.
        /// </summary>
        public static void Drag(HierarchyViewerMainform form, TreeNode from, TreeNode to)
        {
            Application.DoEvents();
            Point start = Tree(form).PointToScreen(new Point(from.Bounds.X + 5, from.Bounds.Y + 5));
            Point end = Tree(form).PointToScreen(new Point(to.Bounds.X + 5, to.Bounds.Y + 5));
            // The drag starts a few pixels away, still over the dragged node.
            string moves = string.Format(" mousemove {0} {1} sleep 0.1 mousemove {2} {1} sleep 0.1", start.X + 4, start.Y, start.X + 8);
            for (int step = 1; step <= 4; step++)
            {
                moves += string.Format(" mousemove {0} {1} sleep 0.1", start.X + (end.X - start.X) * step / 4, start.Y + (end.Y - start.Y) * step / 4);
            }
            Process pointer = Process.Start("xdotool", string.Format("mousemove {0} {1} mousedown 1 sleep 0.1{2} sleep 0.2 mouseup 1", start.X, start.Y, moves));
            Stopwatch time = Stopwatch.StartNew();
            while (!pointer.HasExited || time.ElapsedMilliseconds < 2000)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }
    }
}
