/*
 * Drives the real main form through FormDriver on the four-type Units hierarchy, written into a
 * fresh temporary folder for each test. Tests open the file, then use menu and context-menu
 * handlers, renames, pointer drags and answered dialogs. They check the tree, the m_NodeIDs
 * name-to-ID map, the status text and the window title. An edit that changes the hierarchy adds a
 * trailing asterisk to the title; a refused edit leaves the title as it was.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static HierarchicalViewer.Tests.FormDriver;

namespace HierarchicalViewer.Tests
{
    public class MainformTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test and disposes it afterwards, so every form a
        /// test opened is discarded before the next test starts.
        /// </summary>
        public void Dispose()
        {
            DiscardAll();
        }

        /// <summary>
        /// The header location is formatted as empty, so these forms have no header file. The file
        /// name units.hie gives the title suffix "units".
        /// </summary>
        static HierarchyViewerMainform LoadUnits()
        {
            return Load(WriteFile(NewFolder(), "units.hie", string.Format(Units, "")));
        }

        [Fact]
        public void LoadFillsRootsInNameOrderWithWhatEachInherits()
        {
            HierarchyViewerMainform form = LoadUnits();
            // Roots are listed by name, not by file ID (Vehicle 0, Tank 1, Light Tank 2, Aircraft
            // 3). Each root's children are the types named by its child: properties, so Aircraft
            // (child:0) shows Vehicle.
            Assert.Equal("Aircraft,Light Tank,Tank,Vehicle", Names(Tree(form).Nodes));
            Assert.Equal("Vehicle", Names(Root(form, "Aircraft").Nodes));
            Assert.Equal("Tank", Names(Root(form, "Light Tank").Nodes));
            Assert.Equal("Hierarchical Viewer - units", form.Text);
            // After a successful load Save is enabled and Load is disabled; the failed load in the
            // next test leaves Load enabled.
            Assert.True(Get<ToolStripMenuItem>(form, "saveToolStripMenuItem").Enabled);
            Assert.False(Get<ToolStripMenuItem>(form, "loadToolStripMenuItem").Enabled);
        }

        [Fact]
        public void LoadWithoutConfigLeavesTreeEmpty()
        {
            string text = string.Format(Units, "");
            // Cuts from [CONFIG] up to [UNITTYPES], so the whole config block goes and the unit
            // types stay intact.
            text = text.Remove(text.IndexOf("[CONFIG]"), text.IndexOf("[UNITTYPES]") - text.IndexOf("[CONFIG]"));
            HierarchyViewerMainform form = Load(WriteFile(NewFolder(), "units.hie", text));
            // Even with every unit type still present, the tree stays empty when there is no
            // config block.
            Assert.Equal(0, Tree(form).Nodes.Count);
            Assert.True(Get<ToolStripMenuItem>(form, "loadToolStripMenuItem").Enabled);
        }

        [Fact]
        public void CommandLineOpensARelativePathAndKeepsIt()
        {
            // The program itself, started in a folder with a path relative to it, to a file whose
            // name has no dot.
            string folder = NewFolder();
            // The file named "relative" sits in the subfolder hv, and the program receives
            // hv/relative, which only resolves against the working directory set below.
            WriteFile(Directory.CreateDirectory(Path.Combine(folder, "hv")).FullName, "relative", string.Format(Units, ""));
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + typeof(HierarchyViewerMainform).Assembly.Location + "\" hv/relative");
            start.WorkingDirectory = folder;
            start.UseShellExecute = false;
            using (Process program = Process.Start(start))
            {
                try
                {
                    // The title shows the file name as given, with no extension to strip;
                    // WindowShown polls for up to 20 seconds.
                    Assert.True(WindowShown("Hierarchical Viewer - relative"));
                }
                finally
                {
                    // The program is killed in finally whether the assert passed or failed, so no
                    // window outlives the test.
                    if (!program.HasExited)
                    {
                        program.Kill();
                    }
                }
            }
        }

        [Fact]
        public void ExpandingRootRebuildsInheritedChain()
        {
            // A root's children start without nodes of their own: Tank under Light Tank is empty
            // until Light Tank is expanded, which fills in Tank's parent Vehicle one level down.
            TreeNode lightTank = Root(LoadUnits(), "Light Tank");
            Assert.Equal(0, lightTank.Nodes[0].Nodes.Count);
            lightTank.Expand();
            Assert.Equal("Vehicle", Names(lightTank.Nodes[0].Nodes));
        }

        [Fact]
        public void CreateNewNodeGivesUniqueNamesAndNextIds()
        {
            HierarchyViewerMainform form = LoadUnits();
            // With no node targeted, the menu makes a root. The first is "New Node" with ID 4, the
            // UniqueIDs value from the file; the second clashes, gets "0" appended and takes ID 5.
            ContextMenu(form, null, "Create New Node");
            ContextMenu(form, null, "Create New Node");
            Dictionary<string, int> ids = Get<Dictionary<string, int>>(form, "m_NodeIDs");
            Assert.Equal(4, ids["New Node"]);
            Assert.Equal(5, ids["New Node0"]);
            Assert.NotNull(Root(form, "New Node0"));
            Assert.Equal("Hierarchical Viewer - units*", form.Text);
        }

        [Fact]
        public void RenameKeepsIdAndRefusesNameInUse()
        {
            HierarchyViewerMainform form = LoadUnits();
            Dictionary<string, int> ids = Get<Dictionary<string, int>>(form, "m_NodeIDs");
            // The name check ignores case: "vEHICLE" clashes with Vehicle, so the status shows the
            // error, nothing is added to the map and Aircraft keeps its name.
            Rename(form, Root(form, "Aircraft"), "vEHICLE");
            Assert.Equal("Name already in use. Please choose a new name.", Status(form));
            Assert.False(ids.ContainsKey("vEHICLE"));
            Assert.NotNull(Root(form, "Aircraft"));

            // A rename moves the ID to the new key (Tank's 1 becomes Heavy Tank's 1) and updates
            // every link to it, as Light Tank's child shows.
            Rename(form, Root(form, "Tank"), "Heavy Tank");
            Assert.Equal(1, ids["Heavy Tank"]);
            Assert.False(ids.ContainsKey("Tank"));
            Assert.NotNull(Root(form, "Heavy Tank"));
            Assert.Equal("Heavy Tank", Names(Root(form, "Light Tank").Nodes));

            // Only a root is renamed: the nodes under it are the types it inherits.
            Root(form, "Aircraft").Expand();
            // Renaming a child node leaves the map alone: Vehicle keeps ID 0 and Machine is never
            // added.
            Rename(form, Root(form, "Aircraft").Nodes[0], "Machine");
            Assert.Equal(0, ids["Vehicle"]);
            Assert.False(ids.ContainsKey("Machine"));

            // A label ended unchanged.
            Call(form, "treeView_AfterLabelEdit", Tree(form), new NodeLabelEditEventArgs(Root(form, "Aircraft"), "Aircraft"));
            // Ending the edit with the same text is not refused as a clash with the node itself;
            // Aircraft keeps ID 3.
            Assert.Equal(3, ids["Aircraft"]);
        }

        [Fact]
        public void AddInheritanceAddsTheChosenTypesAndRefusesACycle()
        {
            HierarchyViewerMainform form = LoadUnits();
            // Light Tank inherits Vehicle through Tank, though Light Tank was never expanded.
            AnswerItems("Light Tank");
            // Vehicle inheriting Light Tank would close a cycle, since Light Tank reaches Vehicle
            // through Tank. The change is refused, and the status names both types in upper case.
            ContextMenu(form, Root(form, "Vehicle"), "Add inheritance");
            Assert.Equal(0, Root(form, "Vehicle").Nodes.Count);
            Assert.Equal("Node LIGHT TANK already inherits from VEHICLE", Status(form));

            // Both chosen types already inherit Vehicle. The status reports Aircraft, nothing is
            // added and the title gains no asterisk.
            AnswerItems("Light Tank", "Aircraft");
            ContextMenu(form, Root(form, "Vehicle"), "Add inheritance");
            Assert.Equal(0, Root(form, "Vehicle").Nodes.Count);
            Assert.Equal("Node AIRCRAFT already inherits from VEHICLE", Status(form));
            Assert.Equal("Hierarchical Viewer - units", form.Text);

            AnswerItems("Tank", "Light Tank");
            ContextMenu(form, Root(form, "Aircraft"), "Add inheritance");
            // The new types follow the existing Vehicle child in ItemsList order (Light Tank
            // before Tank), not in the order they were chosen.
            Assert.Equal("Vehicle,Light Tank,Tank", Names(Root(form, "Aircraft").Nodes));
            Assert.Equal("Hierarchical Viewer - units*", form.Text);
        }

        [Fact]
        public void DeleteRootRemovesItEverywhereAndChildOnlyItsLink()
        {
            HierarchyViewerMainform form = LoadUnits();
            TreeNode tank = Root(form, "Tank");
            tank.Expand();
            // Deleting a child removes only that link: Tank loses Vehicle, while Aircraft still
            // inherits it. The menu text carries the node's name.
            ContextMenu(form, tank.Nodes[0], "Delete Node: Vehicle");
            Assert.Equal(0, tank.Nodes.Count);
            Assert.Equal("Vehicle", Names(Root(form, "Aircraft").Nodes));

            // Deleting a root removes the type itself and every link to it, so Aircraft is left
            // with no children.
            ContextMenu(form, Root(form, "Vehicle"), "Delete Node: Vehicle");
            Assert.Equal("Aircraft,Light Tank,Tank", Names(Tree(form).Nodes));
            Assert.Equal(0, Root(form, "Aircraft").Nodes.Count);
            Assert.Equal("Hierarchical Viewer - units*", form.Text);
        }

        [Fact]
        public void DragOntoRootAddsTheTypeAndRefusesACycle()
        {
            HierarchyViewerMainform form = LoadUnits();
            // Real pointer drags go through the form's drop handling and give the same refusals as
            // Add inheritance.
            Drag(form, Root(form, "Light Tank"), Root(form, "Vehicle"));
            Assert.Equal(0, Root(form, "Vehicle").Nodes.Count);
            Assert.Equal("Node LIGHT TANK already inherits from VEHICLE", Status(form));

            Drag(form, Root(form, "Aircraft"), Root(form, "Vehicle"));
            Assert.Equal(0, Root(form, "Vehicle").Nodes.Count);
            Assert.Equal("Node AIRCRAFT already inherits from VEHICLE", Status(form));
            Assert.Equal("Hierarchical Viewer - units", form.Text);

            Drag(form, Root(form, "Tank"), Root(form, "Aircraft"));
            TreeNode aircraft = Root(form, "Aircraft");
            Assert.Equal("Vehicle,Tank", Names(aircraft.Nodes));
            // The dropped Tank arrives with its own parent Vehicle already beneath it.
            Assert.Equal("Vehicle", Names(aircraft.Nodes[1].Nodes));
            Assert.Equal("Hierarchical Viewer - units*", form.Text);
        }

        [Fact]
        public void ClosingWithUnsavedChangesAsksAndNoKeepsTheForm()
        {
            HierarchyViewerMainform form = LoadUnits();
            ContextMenu(form, null, "Create New Node");
            // The answer is queued before Close because Close blocks in the message box's modal
            // loop. "No" cancels the close, so the form stays open and visible.
            AnswerMessage("No");
            form.Close();
            Assert.Equal("Do you wish to exit without saving your changes?", LastMessage);
            Assert.False(form.IsDisposed);
            Assert.True(form.Visible);
        }
    }
}
