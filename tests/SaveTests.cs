/*
 * Tests File > Save: the .hie file it writes, the enum header written beside it, the header path
 * stored relative to the .hie, and the refusal to save without a header. Save calls the private
 * handler directly, so any dialog or message box must be answered through FormDriver before the
 * call. Every form a test opens is discarded in Dispose.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static HierarchicalViewer.Tests.FormDriver;

namespace HierarchicalViewer.Tests
{
    public class SaveTests : IDisposable
    {
        public void Dispose()
        {
            DiscardAll();
        }

        static void Save(HierarchyViewerMainform form)
        {
            Call(form, "saveToolStripMenuItem_Click", form, EventArgs.Empty);
        }

        [Fact]
        public void SaveWritesHieThatLoadsBackAndHeaderOnlyWhenChanged()
        {
            string folder = NewFolder();
            string header = Path.Combine(folder, "units.h");
            string file = WriteFile(folder, "units.hie", string.Format(Units, header));
            HierarchyViewerMainform form = Load(file);
            Save(form);
            // The namespace and enum names come from the header's file name in upper case. Each
            // type becomes a K-prefixed constant equal to its ID: Light Tank with ID 2 gives
            // KUNITS_LIGHT_TANK = 2.
            string enumText = File.ReadAllText(header);
            Assert.Contains("namespace UNITS", enumText);
            Assert.Contains("const enum EUNITS", enumText);
            Assert.Contains("KUNITS_LIGHT_TANK = 2,", enumText);

            HierarchyViewerMainform loaded = Load(file);
            Assert.Equal("Aircraft,Light Tank,Tank,Vehicle", Names(Tree(loaded).Nodes));
            Assert.Equal("Vehicle", Names(Root(loaded, "Aircraft").Nodes));
            Assert.Equal("Tank", Names(Root(loaded, "Light Tank").Nodes));
            Assert.Equal("Vehicle", Names(Root(loaded, "Tank").Nodes));
            // Loading the saved file back gives the same roots, links and IDs, and the header path
            // as it was given.
            Assert.Equal(Get<Dictionary<string, int>>(form, "m_NodeIDs"), Get<Dictionary<string, int>>(loaded, "m_NodeIDs"));
            Assert.Equal(header, Get<string>(loaded, "m_HeaderAndPath"));

            // The header's time is set far in the past and the unchanged hierarchy is saved again.
            // The time staying put shows the header is rewritten only when its content changes.
            DateTime old = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            File.SetLastWriteTimeUtc(header, old);
            Save(loaded);
            Assert.Equal(old, File.GetLastWriteTimeUtc(header));
        }

        [Fact]
        public void SaveWithoutHeaderAsksForOneAndWritesNothing()
        {
            string file = WriteFile(NewFolder(), "units.hie", string.Format(Units, ""));
            HierarchyViewerMainform form = Load(file);
            ContextMenu(form, null, "Create New Node");
            AnswerMessage("OK");
            // With no header set, Save shows the message and leaves the .hie exactly as loaded,
            // despite the new node.
            Save(form);
            Assert.StartsWith("The header file has not been set yet.", LastMessage);
            Assert.Equal(string.Format(Units, ""), File.ReadAllText(file));
        }

        [Fact]
        public void HeaderLocationIsStoredRelativeAndSaveWritesItThere()
        {
            string folder = NewFolder();
            HierarchyViewerMainform form = Load(WriteFile(folder, "units.hie", string.Format(Units, "")));
            // Elsewhere on the disk, and in the program's own folder under a name that begins like
            // the program's.
            string elsewhere = Path.Combine(Directory.CreateDirectory(Path.Combine(folder, "inc")).FullName, "units.h");
            string beside = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "HierarchicalViewer.h");
            try
            {
                foreach (string header in new string[] { elsewhere, beside })
                {
                    Answer(dialog => ChooseFile(dialog, header));
                    Call(form, "setLocationOfHeaderToolStripMenuItem_Click", form, EventArgs.Empty);
                    // Both locations are stored starting with "..\", with a backslash, even the
                    // one in the program's own folder.
                    Assert.StartsWith("..\\", Get<string>(form, "m_HeaderAndPath"));
                    Save(form);
                    Assert.Contains("namespace " + Path.GetFileNameWithoutExtension(header).ToUpper(), File.ReadAllText(header));
                }
            }
            finally
            {
                // The file beside the program is outside the temporary folder, so it is deleted
                // even when an assert fails.
                File.Delete(beside);
            }
        }
    }
}
