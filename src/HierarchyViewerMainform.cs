/*
 * A Windows Forms editor for a hierarchy of named types, each with an integer ID, where every root
 * node of the tree is a type and the nodes under it are the types it inherits from. A hierarchy is
 * read from and written to a bracketed text file (a CONFIG block with the ID counter and header
 * path, then one block per type listing its ID and child IDs), and each save also regenerates a
 * C++ header that holds an enum of the root names and their IDs. m_NodeIDs ties root names to IDs
 * and is shared by load, save, rename and node creation. A loaded root holds only its direct
 * parents, and expandTreeNode rebuilds the full chain from the other roots whenever a root is
 * expanded, saved, dragged or used in Add inheritance. Drag and drop and the context menu add
 * inheritance links only after two cycle checks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace HierarchicalViewer
{
    public partial class HierarchyViewerMainform : Form
    {
        /// <summary>
        /// Path of the current hierarchy file. Empty means nothing has been loaded or saved yet, so
        /// Save prompts for a file, and the window title shows no file name.
        /// </summary>
        string                         m_FileAndPath  = "";
        /// <summary>
        /// Header path as stored in the CONFIG block, usually relative to Application.ExecutablePath
        /// and resolved against it when the header is written. Empty means no header has been
        /// chosen, and Save refuses to run.
        /// </summary>
        string                         m_HeaderAndPath = "";
        /// <summary>
        /// Next ID handed to a new type. It is read from CONFIG on load, written back on save, and
        /// only ever incremented, by the post-increment in the create-node branch.
        /// </summary>
        int                             m_UniqueIDs = 0;
        /// <summary>
        /// Pick list dialog, reused for every Add inheritance; it is cleared and refilled with the
        /// current root names each time it is shown.
        /// </summary>
        ItemsList                         m_InheriteWindow = new ItemsList();

        /// <summary>
        /// Maps a root's text to its ID. Node text is the only link between the tree and the IDs:
        /// save and the header skip any root whose text is not a key here.
        /// </summary>
        Dictionary<string, int >         m_NodeIDs       = new Dictionary<string, int>();

        /// <summary>
        /// Dirty flag; it makes FormClosing ask before exit and adds a "*" to the title.
        /// </summary>
        bool                             m_bNeedsToSave  = false;
        /// <summary>
        /// Root most recently rebuilt by BeforeExpand. The rebuild expands that same root and
        /// raises BeforeExpand again, and this field lets the handler skip the nested call.
        /// </summary>
        TreeNode                         m_LastNodeExpanded = null;

        /// <summary>
        /// Drop effect shared by the drag handlers. Only DragOver ever sets it to Move, and
        /// DragDrop adds a link only while it is Move.
        /// </summary>
        DragDropEffects                    m_CurrentDragEffect = DragDropEffects.None;

        public HierarchyViewerMainform()
        {
            InitializeComponent();
            // Save starts off; turning it on disables Load through
            // saveToolStripMenuItem_EnabledChanged.
            saveToolStripMenuItem.Enabled = false;

            //Code to load file from commandline if specified.
            string[] commandLineArgs = Environment.GetCommandLineArgs();
            // Element 0 is the program's own path, so element 1 is the first real argument.
            if (commandLineArgs.Length > 1) //If there is a commandline argument we will assume it is a hiearchy file.
            {
                string fileName = commandLineArgs[1];
                string dirName = System.IO.Path.GetDirectoryName(fileName);
                // Leading backslashes are trimmed, so a Windows path like "\foo" is checked as "foo"
                // and counts as relative; a network path ("\\server") and a leading "/" (an absolute
                // path under Mono) stay rooted.
                dirName = dirName.StartsWith("\\\\") ? dirName : dirName.TrimStart("\\".ToCharArray());
                if (System.IO.Path.IsPathRooted(dirName) == false)
                {
                    fileName = System.IO.Path.Combine(System.IO.Directory.GetCurrentDirectory(), fileName.TrimStart("\\/".ToCharArray()));
                }
                // A missing file is ignored without a message, and the form opens empty.
                if (System.IO.File.Exists(fileName))
                {
                    CDataFile dataFile = new CDataFile(fileName);
                    // load can add roots before it fails, so a failure clears both the tree and
                    // the IDs to leave nothing half loaded.
                    if (load(dataFile) == false)
                    {
                        MessageBox.Show("Failed to load: " + fileName);
                        m_NodeIDs.Clear();
                        treeView.Nodes.Clear();
                    }
                    else
                    {
                        m_FileAndPath = fileName;
                        saveToolStripMenuItem.Enabled = true;
                        // Marks the fresh load as clean and puts the file name in the title.
                        setNeedsToSave(false);
                    }
                }
            }
        }

        private void loadToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog starts from Application.ExecutablePath, and RestoreDirectory puts the
            // process's current folder back after it closes.
            openFileDialog.InitialDirectory = Application.ExecutablePath;
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                m_FileAndPath = openFileDialog.FileName;
                CDataFile dataFile = new CDataFile(m_FileAndPath);
                
                if (load(dataFile) == true)
                {
                    // Enabling Save disables Load, so a hierarchy is loaded at most once per
                    // session and load never merges into an existing tree.
                    saveToolStripMenuItem.Enabled = true;
                    setNeedsToSave(false);
                   return;
                }
                else
                {
                    m_NodeIDs.Clear();
                    treeView.Nodes.Clear();
                }
            }
        }
        /// <summary>
        /// Returns true once CONFIG is read and any UNITTYPES roots have been built. It returns
        /// false if there is no CONFIG block or if anything throws while reading, for example
        /// int.Parse on a non-numeric UniqueIDs or ID. A file without UNITTYPES loads as an empty
        /// hierarchy. Only the first CONFIG and first UNITTYPES blocks are used.
        /// </summary>
        private bool load(CDataFile dataFile)
        {
            List<CDataBlock> configBlocks = dataFile.GetBlocks("CONFIG");
            if (configBlocks.Count == 0)
            {
                return false;
            }
            try
            {
                m_UniqueIDs = int.Parse(configBlocks[0].GetProperty("UniqueIDs").Value);
                m_HeaderAndPath = configBlocks[0].GetProperty("HeaderFile").Value;


                List<CDataBlock> typeBlocks = dataFile.GetBlocks("UNITTYPES");
                if (typeBlocks.Count > 0)
                {
                    List<CDataBlock> childNodes = typeBlocks[0].GetSubBlocks("");  // get all the root units.
                    createChildNodesOnLoad(childNodes);
                }

            }
            catch (Exception )
            {
                return false;
            }

            return true;
        }
/// <summary>
/// Builds the tree in two passes. The first pass adds one root per block, with the block name as
/// key and text, and records name to ID in both directions. The second pass gives each root one
/// level of children: each "child" entry's ID is turned back into a type name through the reverse
/// map. The second pass needs the first to finish, because a child may refer to a type that appears
/// later in the file.
/// </summary>
private void createChildNodesOnLoad(List<CDataBlock> childNodes)
        {
            Dictionary<int, string> temporaryIdMapping = new Dictionary<int, string>();
            int index;
            foreach (CDataBlock child in childNodes)
            {
                bool madeNode = false;
                int count = treeView.Nodes.Count;
                // Inserts before the first existing root that compares greater, which keeps the
                // roots sorted. For example, with roots [Ant, Cat], the name Bee compares greater
                // than Ant but less than Cat, so it goes in at index 1. A name greater than every
                // existing root falls through to Add at the end.
                for (index = 0; index < count; index++)
                {
                    if (string.Compare(treeView.Nodes[index].Name, child.GetName()) > 0)
                    {
                        TreeNode node = treeView.Nodes.Insert(index, child.GetName(), child.GetName());
                        int id = int.Parse(child.GetProperty("ID").Value);
                        m_NodeIDs[node.Text] = id;

                        // If two blocks share an ID, the later name wins in this map.
                        temporaryIdMapping[id] = node.Text;

                        madeNode = true;
                        break;
                    }

                }
                if (!madeNode)
                {
                    TreeNode node = treeView.Nodes.Add(child.GetName(), child.GetName());
                    int id = int.Parse(child.GetProperty("ID").Value);
                    m_NodeIDs[node.Text] = id;

                    temporaryIdMapping[id] = node.Text;
                }
            }

            // now build the child nodes.
            foreach (CDataBlock child in childNodes)
            {
                List<CDataProperty> properties = child.GetProperties();

                int parentIndex = treeView.Nodes.IndexOfKey(child.GetName());
                if (parentIndex != -1)
                {
                    TreeNode parent = treeView.Nodes[parentIndex];
                    if (parent != null)
                    {
                        foreach (CDataProperty property in properties)
                        {
                            // Only the key "child" is read, so the deeper "childN" entries that
                            // saveNode writes are ignored here; deeper levels come back through
                            // expandTreeNode.
                            if (property.Key == "child")
                            {
                                int nodeID = int.Parse(property.Value);

                                // there is a child with this property.
                                if (temporaryIdMapping.ContainsKey(nodeID))
                                {
                                    // The child node gets text only and no key, so it cannot be
                                    // found later by IndexOfKey the way roots are.
                                    TreeNode childNode = new TreeNode(temporaryIdMapping[nodeID]);
                                    parent.Nodes.Add(childNode);
                                }
                            }

                        }
                    }
                }
            }

        }

        /// <summary>
        /// Writes the hierarchy file in UTF-16, replacing any existing file. The layout is
        /// [HIERACHY], then [CONFIG] with the UniqueIDs and HeaderFile entries, then [UNITTYPES]
        /// with one block per root, then the closing tags. After the file is closed it regenerates
        /// the header and marks the document clean.
        /// </summary>
        private void save(string fileName, string headerFile)
        {
            System.IO.FileStream stream = new System.IO.FileStream(fileName, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
            System.IO.StreamWriter sw = new System.IO.StreamWriter(stream, Encoding.Unicode);

            sw.WriteLine("[HIERACHY]");

            sw.WriteLine("[CONFIG]");
            sw.WriteLine("<INTEGER>UniqueIDs:" + m_UniqueIDs.ToString());
            sw.WriteLine("<STRING>HeaderFile:" + headerFile);
            sw.WriteLine("[/CONFIG]");

            sw.WriteLine("[UNITTYPES]");
            // writeTreeInfo expands every root before writing it, so the saved child lists cover
            // whole chains and not just what was on screen.
            writeTreeInfo(sw);
            sw.WriteLine("[/UNITTYPES]");

            sw.WriteLine("[/HIERACHY]");

            sw.Flush();
            sw.Close();
            stream.Close();

            // The header is built from m_HeaderAndPath, which the only caller passes as headerFile
            // too.
            saveHeaderFile();

            setNeedsToSave(false);
        }

        private void saveHeaderFile()
        {
            if (m_HeaderAndPath == "")
            {
                return;
            }

            string headerName = m_HeaderAndPath.Substring(m_HeaderAndPath.LastIndexOfAny("\\/".ToCharArray()) + 1);
            headerName = headerName.Split('.')[0];
            if (headerName == "")
            {
                return;
            }

            // make header all uppercase name
            headerName = headerName.ToUpper();

            // The temporary file sits beside the executable and is overwritten on every save.
            string tempFile = Path.Combine(Application.StartupPath, "tmp.tmp");
            // The stored path is relative to the exe file itself, so its first ".." leaves the
            // exe's name.
            string headerFile = Path.GetFullPath(Path.Combine(Application.ExecutablePath, m_HeaderAndPath.Replace('\\', '/')));

            System.IO.FileStream tempstream = new System.IO.FileStream(tempFile, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
            System.IO.StreamWriter tempsw = new System.IO.StreamWriter(tempstream, Encoding.ASCII);

            // The banner text is the same on every run, so it never makes the comparison below see
            // a change.
            tempsw.WriteLine("//////////////////////////////////////////////////////////////////////////");
            tempsw.WriteLine("// PROPERTY OF CONTOSO STUDIOS");
            tempsw.WriteLine("// 1 Example Way Springfield");
            tempsw.WriteLine("//");
            tempsw.WriteLine("//      Copyright (c) 2008.");
            tempsw.WriteLine("//      All Rights Reserved.");
            tempsw.WriteLine("//");
            tempsw.WriteLine("//    This Software may not be used/copied or disclosed to any person or persons");
            tempsw.WriteLine("// that are not employed by Contoso Studios.");
            tempsw.WriteLine("//");
            tempsw.WriteLine("// http://www.contoso.example");
            tempsw.WriteLine("//");
            tempsw.WriteLine("//");
            tempsw.WriteLine("// This is an enum that is autogenerated.");
            tempsw.WriteLine("//////////////////////////////////////////////////////////////////////////");

            tempsw.WriteLine("#pragma once");
            // With the name UNIT, this gives guard _UNIT_H, namespace UNIT and enum EUNIT.
            tempsw.WriteLine("#ifndef _" + headerName + "_H");
            tempsw.WriteLine("#define _" + headerName + "_H");
            tempsw.WriteLine("");
            tempsw.WriteLine("namespace " + headerName);
            tempsw.WriteLine("{");
            tempsw.WriteLine("const enum E" + headerName);
            tempsw.WriteLine("{");

            // Only roots become enumerators, in tree order. For example, root "Heavy Tank" with ID
            // 4 gives the line "KUNIT_HEAVY_TANK = 4,". Only spaces are replaced, and any other
            // character in a name is copied as is.
            foreach (TreeNode node in treeView.Nodes)
            {
                if (m_NodeIDs.ContainsKey(node.Text))
                {
                    string name = "K" + headerName + "_" + node.Text.ToUpper();
                    name = name.Replace(" ", "_");
                    tempsw.WriteLine("     " + name + " = " + m_NodeIDs[node.Text] + ",");
                }
            }
            tempsw.WriteLine("};");
            tempsw.WriteLine("} //end name space " + headerName);
            tempsw.WriteLine("#endif");
            tempsw.Flush();
            tempsw.Close();
            tempstream.Close();
            // different becomes true once the temporary file exists, and it is cleared only when
            // an existing header has exactly the same text, so a missing header is always written.
            bool different = false;
            string tempdata = "";
            if (File.Exists(tempFile))
            {
                StreamReader tempsr = new StreamReader(tempFile);
                tempdata = tempsr.ReadToEnd();
                tempsr.Close();
                different = true;
            }
            if (File.Exists(headerFile))
            {
                StreamReader sr = new StreamReader(headerFile);
                string data = sr.ReadToEnd();
                sr.Close();
                if (data == tempdata)
                {
                    different = false;
                }
            }
            if (different)
            {
                System.IO.FileStream stream = new System.IO.FileStream(headerFile, System.IO.FileMode.Create, System.IO.FileAccess.Write, System.IO.FileShare.ReadWrite);
                System.IO.StreamWriter sw = new System.IO.StreamWriter(stream, Encoding.ASCII);
                sw.Write(tempdata);
                sw.Flush();
                sw.Close();
                stream.Close();
            }
        }

        /// <summary>
        /// Writes the ID of every type below node, depth first. Depth 0 uses the key "child" and
        /// deeper levels use "child1", "child2" and so on. currentListOfNodes is shared across the
        /// whole root and starts with the root's name, so a type reached twice is written only
        /// once, at the first depth it is met. For example, for Tank with Vehicle over Object and
        /// Armored over Object, it writes child for Vehicle, child1 for Object, then child for
        /// Armored, and the second Object is skipped.
        /// </summary>
        private void saveNode(TreeNode node, System.IO.StreamWriter sw, List<string> currentListOfNodes, int depth)
        {
            foreach (TreeNode childNode in node.Nodes)
            {
                if (m_NodeIDs.ContainsKey(childNode.Text))
                {
                    if (currentListOfNodes.Contains(childNode.Text) == false)
                    {
                        sw.WriteLine("<INTEGER>child" + (depth == 0 ? "" : depth.ToString()) + ":" + m_NodeIDs[childNode.Text]);
                    }
                    currentListOfNodes.Add(childNode.Text);
                    // The recursion still descends into a repeated type; it ends because
                    // expandTreeNode stops a chain at any type already on its path.
                    saveNode(childNode, sw, currentListOfNodes, depth + 1);
                }
            }
        }
        /// <summary>
        /// Writes one block per root that has an ID: its name as the tag, its ID, then its expanded
        /// child list. The roots are expanded one by one for the walk, and the whole tree is
        /// collapsed afterwards.
        /// </summary>
        private void writeTreeInfo(System.IO.StreamWriter sw)
        {
            treeView.SuspendLayout();

            foreach (TreeNode node in treeView.Nodes)
            {
                if (m_NodeIDs.ContainsKey(node.Text))
                {

                    expandTreeNode(node);
                    List<string> currentListOfNodes = new List<string>();
                    currentListOfNodes.Add(node.Text);

                    sw.WriteLine("[" + node.Text + "]");
                    sw.WriteLine("<INTEGER>ID:" + m_NodeIDs[node.Text].ToString());
                    saveNode(node, sw, currentListOfNodes, 0);
                    sw.WriteLine("[/" + node.Text + "]");
                }
            }

            treeView.CollapseAll();
            treeView.ResumeLayout(true);

        }
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Saving needs a header path, because the header is regenerated on every save.
            if (m_HeaderAndPath == "")
            {
                MessageBox.Show("The header file has not been set yet. Make sure you set the header file first and then attempt to save.");
                return;
            }

            // new file?  save it then
            if (m_FileAndPath == "")
            {
                saveFileDialog.InitialDirectory = Application.ExecutablePath;
                saveFileDialog.RestoreDirectory = true;
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    m_FileAndPath = saveFileDialog.FileName;
                }
            }
            // If the dialog was cancelled the path stays empty and nothing is saved.
            if (m_FileAndPath != "")
            {
                save(m_FileAndPath, m_HeaderAndPath);
            }
        }
        private void setLocationOfHeaderToolStripMenuItem_Click(object sender, EventArgs e)
        {
            saveFileDialogHeader.InitialDirectory = Application.ExecutablePath;
            saveFileDialogHeader.RestoreDirectory = true;
            if (saveFileDialogHeader.ShowDialog() == DialogResult.OK)
            {
                m_HeaderAndPath = saveFileDialogHeader.FileName;

                // make header relative to the executable path.
                int exeLength = saveFileDialogHeader.InitialDirectory.Length;
                int equalChars = 0;
                for (equalChars = 0; equalChars < exeLength; equalChars++)
                {
                    if (m_HeaderAndPath[equalChars] != saveFileDialogHeader.InitialDirectory[equalChars])
                    {
                        break;
                    }
                }
                // The common part is cut back to its last separator, so that names which only begin
                // alike do not count as a common folder.
                while (equalChars > 0 && "\\/".IndexOf(m_HeaderAndPath[equalChars - 1]) < 0)
                {
                    equalChars--;
                }
                // With no common folder, such as a different drive, the absolute path is stored
                // unchanged.
                if (equalChars > 0)
                {
                    // One "..\\" is added for each token, split on "\\" or "/", left over after the
                    // common prefix.
                    string headerPartialPath = saveFileDialogHeader.InitialDirectory.Substring(equalChars);
                    string[] tokens = headerPartialPath.Split("\\/".ToCharArray());
                    string exitPath = "";
                    for (int t = 0; t < tokens.Length; t++)
                    {
                        exitPath += "..\\";
                    }

                    m_HeaderAndPath = exitPath + m_HeaderAndPath.Substring(equalChars);
                }


            }
        }
        /// <summary>
        /// Save is turned off only in the constructor, so once it is on, Load stays disabled for
        /// the rest of the session.
        /// </summary>
        private void saveToolStripMenuItem_EnabledChanged(object sender, EventArgs e)
        {
            if (saveToolStripMenuItem.Enabled == true)
            {
                loadToolStripMenuItem.Enabled = false;
            }
        }
        /// <summary>
        /// Searches roots only, with an exact case-sensitive match, and returns null when no root
        /// has that text.
        /// </summary>
        private TreeNode getTreeNodeByName(string name)
        {
            foreach (TreeNode node in treeView.Nodes)
            {
                if (node.Text == name)
                {
                    return node;
                }
            }
            return null;
        }
        /// <summary>
        /// Rebuilds the root's full chain, then collapses it and expands it again so that it is
        /// shown open on screen. When node is in the tree, Expand raises BeforeExpand, which is why
        /// m_LastNodeExpanded exists.
        /// </summary>
        private void expandTreeNode(TreeNode node)
        {
            expandTreeNode(node, null, null);
            node.Collapse();
            node.Expand();
        }
        /// <summary>
        /// Replaces node's children with fresh copies taken from the root of each child's name,
        /// recursing so that every level comes from the roots' own direct links. realParent is
        /// where the children are read from, and childrenNames is the path of names from the top.
        /// For example, with roots Tank[Vehicle], Vehicle[Object] and Object[], expanding Tank
        /// gives Tank→Vehicle→Object. It always returns true.
        /// </summary>
        private bool expandTreeNode(TreeNode node, TreeNode realParent, List<string> childrenNames)
        {
            if (realParent == null)
            {
                realParent = node;
            }
            if (childrenNames == null)
            {
                childrenNames = new List<string>();
            }

            // check if we are a child of a parent.
            foreach (string childName in childrenNames)
            {
                if (childName == node.Text)
                {
                    // A type already on the current path is kept as a leaf without children, which
                    // ends the recursion when links form a cycle.
                    return true;
                }
            }
            childrenNames.Add(node.Text);

            // before clearing nodes, save out which nodes we have.
            List<TreeNode> savedChildNodes = new List<TreeNode>();
            foreach (TreeNode childNode in realParent.Nodes)
            {
                // If no root has this name, the lookup gives null, and the copy then reads from
                // itself and stays a leaf.
                TreeNode nodeToUseForChildren = getTreeNodeByName( childNode.Text);
                TreeNode savedChildNode = new TreeNode(childNode.Text);
                if (expandTreeNode(savedChildNode, nodeToUseForChildren, childrenNames) == true)
                {
                    savedChildNodes.Add(savedChildNode);
                }

            }
            // Removing the name after its children are built means only true ancestors stop the
            // recursion, so two siblings that share a parent type both get its full chain.
            childrenNames.Remove(node.Text);

            node.Nodes.Clear();
            foreach (TreeNode childNode in savedChildNodes)
            {
                node.Nodes.Add(childNode );
            }
            node.ExpandAll();
            return true;
        }

        /// <summary>
        /// Removes every node with this text at any depth, starting from the roots when parentNode
        /// is null. After a removal the index steps back so the next sibling is not skipped, and a
        /// removed node's own subtree is not searched.
        /// </summary>
        private void deleteAllTreeNodesMatching(TreeNode parentNode, string nodeName)
        {
            TreeNodeCollection nodeList = null;
            if (parentNode == null)
            {
                nodeList = treeView.Nodes;
            }
            else
            {
                nodeList = parentNode.Nodes;
            }
            for (int index = 0; index < nodeList.Count; index++ )
            {
                TreeNode childNode = nodeList[index];
                if (childNode.Text == nodeName)
                {
                    nodeList.Remove(childNode);
                    index--;
                }
                else
                {
                    deleteAllTreeNodesMatching(childNode, nodeName);
                }
            }
        }

        /// <summary>
        /// Renames every node with the old text at any depth, and also searches below the nodes it
        /// has just renamed.
        /// </summary>
        private void renameAllTreeNodesMatching(TreeNodeCollection nodeList, string nodeName, string newName)
        {
            foreach (TreeNode childNode in nodeList)
            {
                if (childNode.Text == nodeName)
                {
                    childNode.Text = newName;
                }
                renameAllTreeNodesMatching(childNode.Nodes, nodeName, newName);
            }
        }

        /// <summary>
        /// After a drop adds nodeToAdd under nodeMatching, this adds a copy under every other node
        /// in the tree with the same text, so the expanded copies of that type shown under other
        /// roots match. Any subtree that already contains nodeToAdd's name is skipped before it is
        /// searched, which also skips nodeMatching's own subtree. It returns the number of copies
        /// added. For example, dropping Weapon onto root Vehicle while Tank shows Vehicle gives one
        /// copy under Tank's Vehicle.
        /// </summary>
        private int addTreeNodeToAllNodesMatching(TreeNode parentNode, TreeNode nodeMatching, TreeNode nodeToAdd)
        {
            int count = 0;

            TreeNodeCollection nodeList = null;
            if (parentNode == null)
            {
                nodeList = treeView.Nodes;
            }
            else
            {
                if (TreeNodeAlreadyExistsInParent(parentNode, nodeToAdd) != "")  // node already exists within parent.
                {
                    return 0;
                }
                nodeList = parentNode.Nodes;
            }

            foreach (TreeNode childNode in nodeList)
            {
                count += addTreeNodeToAllNodesMatching(childNode, nodeMatching, nodeToAdd);
            }


            if (parentNode != null && parentNode != nodeMatching)
            {
                if (parentNode.Text == nodeMatching.Text)
                {
                    // Each copy is separate, because a TreeNode can belong to only one collection
                    // at a time.
                    TreeNode copyOfNodeToAdd = CopyNodeAndChildren(nodeToAdd);
                    parentNode.Nodes.Add(copyOfNodeToAdd);
                    parentNode.Expand();
                    count++;
                }
            }

            return count;
        }
        /// <summary>
        /// Takes screen coordinates, as drag events supply them, and turns them into the root of
        /// the node under the pointer, so a drop anywhere in a root's subtree targets that root.
        /// The root is selected so the user sees the target. Returns null over empty space.
        /// </summary>
        private TreeNode GetTreeNodeOver(Int32 X, Int32 Y)
        { /* Obtain TreeNode under the mouse position */ 
   // node at request position
           TreeNode nodeDestination = treeView.GetNodeAt(treeView.PointToClient(new Point(X, Y)));
// find root node.
            while (nodeDestination != null)
            {
                
               if (nodeDestination.Parent == null)
                {
                    break;
                }
               nodeDestination = nodeDestination.Parent;
            }

            if (nodeDestination == null)
            {
                return null;
            }

    // Select node if found
           treeView.SelectedNode = nodeDestination;
           return nodeDestination; 
        }
        /// <summary>
        /// Deep copy that keeps only each node's text. Keys, tags and expanded state are not
        /// copied.
        /// </summary>
        private TreeNode CopyNodeAndChildren(TreeNode copyTreeNode)
        { 
       if (copyTreeNode == null)
           return null;

            TreeNode newNode = new TreeNode(copyTreeNode.Text);
            foreach( TreeNode node in copyTreeNode.Nodes)
            {
                TreeNode childNode = CopyNodeAndChildren(node);
                newNode.Nodes.Add(childNode);
            }
            return newNode;
        }

        /// <summary>
        /// Searches parentNode and its whole subtree for node's text. On the first match it returns
        /// a message naming the root above that match and the matched type, both upper-cased;
        /// otherwise it returns "". Callers test for "" to mean no link was found.
        /// </summary>
        private string TreeNodeAlreadyExistsInParent(TreeNode parentNode, TreeNode node)
        {
            if (parentNode.Text == node.Text)
            {
                TreeNode root = GetTreeNodeRoot(parentNode);
                return "Node " + root.Text.ToUpper() + " already inherits from " + node.Text.ToUpper();
            }

            foreach (TreeNode childNode in parentNode.Nodes)
            {
                string result = TreeNodeAlreadyExistsInParent(childNode, node);
                if (result != "")
                {
                    return result;
                }
            }
            return "";
        }

        private TreeNode GetTreeNodeRoot(TreeNode node)
        {
            while (node.Parent != null)
            {
                node = node.Parent;
            }
            return node;
        }




        /// <summary>
        /// A null Label means the edit ended without a change. A new name is refused if any other
        /// root already has it, ignoring case, so renaming to "tank" fails while "Tank" exists,
        /// even though m_NodeIDs itself is case-sensitive. A refused name cancels the edit and
        /// reopens it on the same node.
        /// </summary>
        private void treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            bool labelIsOk = true;

            if (e.Label != null)
            {
                treeView.LabelEdit = false;
                string label = e.Label.ToUpper();
                foreach (TreeNode node in treeView.Nodes)
                {
                    if (e.Node != node && label == node.Text.ToUpper())
                    {
                        labelIsOk = false;
                        break;
                    }
                }
            }
            else
            {
                labelIsOk = true;
            }
            if (labelIsOk == false)
            {
                statusStripTextField1.Text = "Name already in use. Please choose a new name.";
                treeView.LabelEdit = true;
                e.CancelEdit = true;
                treeView.SelectedNode = e.Node;
                e.Node.BeginEdit();
                setNeedsToSave(true);
                return;
            }

            
            // During AfterLabelEdit the node's Text still holds the old name, so it is the key
            // that is looked up here.
            if (m_NodeIDs.ContainsKey(e.Node.Text))
            {
                if (e.Label != null && e.Label != e.Node.Text)
                {
                    // The ID moves to the new key before the old key is removed, so the type keeps
                    // its ID across a rename. Copies of the node that appear under other roots take
                    // the new name too.
                    m_NodeIDs[e .Label] = m_NodeIDs[e.Node.Text ];
                    m_NodeIDs.Remove(e.Node.Text);
                    renameAllTreeNodesMatching(treeView.Nodes, e.Node.Text, e.Label);
                    setNeedsToSave(true);
                }
            }
            else
            {
                MessageBox.Show("Unable to find node inside node ids! Very Bad! DO NOT SAVE!");
            }


            // Label editing is turned off after every edit, so it can only be started by a double
            // click on a root or by creating a node.
            treeView.LabelEdit = false;
        }



        /// <summary>
        /// A right click selects the node under the pointer and rebuilds the context menu. Create
        /// New Node is always offered. Add inheritance is offered only on a root. Delete is offered
        /// on a root or a direct child of a root, but not on deeper nodes, which exist only as
        /// expanded chains.
        /// </summary>
        private void treeView_MouseDown(object sender, MouseEventArgs e)
        {
            // select the node which is clicked on.
            TreeNode selectedTreeNode = treeView.GetNodeAt(e.X, e.Y);
            if (e.Button == MouseButtons.Right)
            {
                treeView.SelectedNode = selectedTreeNode;

                contextMenuStrip.Items.Clear();
                contextMenuStrip.Items.Add("Create New Node");
                if (selectedTreeNode != null)
                {
                    if (selectedTreeNode.Parent == null)
                    {
                        contextMenuStrip.Items.Add("Add inheritance");
                    }
                    if (selectedTreeNode.Parent == null ||
                        (selectedTreeNode.Parent != null && selectedTreeNode.Parent.Parent == null))
                    {
                        contextMenuStrip.Items.Add("Delete Node: "+selectedTreeNode.Text);
                    }
                }
            }
        }

        /// <summary>
        /// The action is chosen from the clicked item's text, so the texts set in
        /// treeView_MouseDown must keep these prefixes. Any item that is neither Delete nor Add
        /// inheritance creates a node.
        /// </summary>
        private void contextMenuStrip_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem.Text.StartsWith("Delete"))
            {
                TreeNode selectedNode = treeView.SelectedNode;
                // Deleting a root removes that type everywhere it appears, under every other root
                // as well. Deleting a direct child removes only that one inheritance link. Once
                // the root has been removed its Parent is still null, so the second branch does
                // not run for it.
                if (selectedNode.Parent == null)
                {
                    deleteAllTreeNodesMatching(null, treeView.SelectedNode.Text);
                }
                if (selectedNode.Parent != null)
                {
                    selectedNode.Parent.Nodes.Remove(selectedNode);
                }

                treeView.SelectedNode = null;
                setNeedsToSave(true);
                return;
            }
            if (e.ClickedItem.Text.StartsWith("Add inheritance"))
            {
                if (treeView.SelectedNode == null)
                {
                    return;
                }
                TreeNode parent = treeView.SelectedNode;

                m_InheriteWindow.clearItems();
                foreach (TreeNode node in treeView.Nodes)
                {
                    m_InheriteWindow.addItem(node.Text);
                }
                if (m_InheriteWindow.ShowDialog() == DialogResult.OK)
                {
                    treeView.CollapseAll();
                    // we get our items.
                    List<string> items = m_InheriteWindow.getItemsSelected();
                    // make sure when we select our nodes to inherit from that one does not already parent the other node.
                    string errorMessage = "";
                    foreach (string itemName in items)
                    {
                        TreeNode node = getTreeNodeByName(itemName);
                        // A root that was never expanded holds only its direct parents, so its
                        // whole chain is rebuilt before the check.
                        expandTreeNode(node);

                        // The first check finds a parent that already inherits the item; the
                        // second finds an item that already inherits the parent, which would close
                        // a cycle. The first failure stops the loop, and then none of the selected
                        // items are added.
                        errorMessage = TreeNodeAlreadyExistsInParent(parent, node);
                        if (errorMessage != "")
                        {
                            break;
                        }
                        errorMessage = TreeNodeAlreadyExistsInParent(node, parent);
                        if (errorMessage != "")
                        {
                            break;
                        }
                    }
                    if (errorMessage == "")
                    {
                        foreach (string itemName in items)
                        {
                            // Only a direct link is added here; the full chain appears the next
                            // time the root is rebuilt.
                            TreeNode node = new TreeNode(itemName);
                            parent.Nodes.Add(node);
                            setNeedsToSave(true);
                        }
                    }
                    else
                    {
                        statusStripTextField1.Text = errorMessage;
                    }

                    parent.ExpandAll();
                }
            }
            else
            {
                // Enabling Save also disables Load through the EnabledChanged handler.
                saveToolStripMenuItem.Enabled = true;
                treeView.CollapseAll();
                // create a new node.
                string testName = "New Node";
                int index = 0;
                // Picks the first free name. For example, if "New Node" and "New Node0" exist, the
                // new node is "New Node1".
                while (m_NodeIDs.ContainsKey(testName))
                {
                    testName = "New Node" + index;
                    index++;
                }
                TreeNode node = new TreeNode(testName);
                // The node takes the counter's current value, and the counter moves on by one; for
                // example, at 5 the node gets ID 5 and the counter becomes 6. The node is added at
                // the end, so it is not placed in sorted order.
                m_NodeIDs[testName] = m_UniqueIDs++;
                treeView.Nodes.Add(node);
                treeView.SelectedNode = node;
                treeView.LabelEdit = true;

                treeView.SelectedNode.BeginEdit();
                setNeedsToSave(true);
            }
        }

        private void treeView_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only a root is renamed; the nodes under it are the types it inherits.
            if (treeView.SelectedNode != null && treeView.SelectedNode.Parent == null)
            {
                treeView.LabelEdit = true;
                treeView.SelectedNode.BeginEdit();
            }
        }

        private void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {

            // Only a collapsed root is rebuilt. m_LastNodeExpanded is set before the rebuild,
            // because the rebuild itself expands this root and raises this event again, and the
            // check stops that nested call. A root is also not rebuilt again while it is still the
            // last one expanded.
            if (m_LastNodeExpanded != e.Node && e.Node != null && e.Node.Parent == null && e.Node.IsExpanded == false)
            {
                m_LastNodeExpanded = e.Node;
                expandTreeNode(e.Node);
            }
        }

        /// <summary>
        /// Reads the dragged node under its type name. Drags that carry no TreeNode, such as files
        /// from outside, give null.
        /// </summary>
        private TreeNode GetTreeNodeFromDragData(IDataObject objectData)
        {
// a valid drag is a new one.
object data = objectData.GetData("System.Windows.Forms.TreeNode");

if (data != null)
{


                return (TreeNode)data;
}
return null;
}

/// <summary>
/// Returns true when nodeDragging may become a parent of root nodeOver. The target must exist,
/// differ from the dragged node and be a root. Then neither node's subtree may already contain the
/// other's name. For example, dragging Vehicle onto Weapon fails if Weapon already shows Vehicle,
/// or if Vehicle already shows Weapon. The reason for a refusal goes to the status bar, and a pass
/// clears it.
/// </summary>
private bool ValidateNodeDrag(TreeNode nodeDragging, TreeNode nodeOver)
        {

            if (nodeOver == null)
            {
                return false;
            }
            // can't drag onto self or parent.
            if (nodeDragging == nodeOver)
            {
                return false;
            }

            // only allow drags onto root nodes.
            if (nodeOver.Parent != null)
            {
                return false;
            }

            TreeNode nodeParent = GetTreeNodeRoot(nodeOver);
            // can't drag root node onto anything that is already a child
            string errorMessage = TreeNodeAlreadyExistsInParent(nodeParent, nodeDragging);
            if (errorMessage != "")
            {
                statusStripTextField1.Text = errorMessage;
                return false;
            }


            // can't drag onto a child node.
            errorMessage = TreeNodeAlreadyExistsInParent(nodeDragging, nodeParent);
            if (errorMessage != "")
            {
                statusStripTextField1.Text = errorMessage;
                return false;
            }

            statusStripTextField1.Text = "";
            return true;
        }

        /// <summary>
        /// Effect is reset at the start of each drag, so it has to be set again by DragEnter or
        /// DragOver before a drop is accepted. The dragged node is then carried as the drag data.
        /// </summary>
        private void treeView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            m_CurrentDragEffect = DragDropEffects.None;
            DoDragDrop(e.Item, DragDropEffects.Move);
        }

        /// <summary>
        /// The dragged node stays where it was; the drop adds a copy under the target root and then
        /// copies it under every displayed copy of that root, so the effect is a new link, not a
        /// move.
        /// </summary>
        private void treeView_DragDrop(object sender, DragEventArgs e)
        {
            TreeNode nodeDragging = GetTreeNodeFromDragData(e.Data);
            TreeNode nodeOver = GetTreeNodeOver(e.X, e.Y);
            // As for Add inheritance, the dragged node's whole chain is rebuilt before the check.
            if (nodeDragging != null)
            {
                expandTreeNode(nodeDragging);
            }

            // The drop is checked again, because the chain was rebuilt just before and may differ
            // from what DragOver saw.
            if (nodeDragging == null || ValidateNodeDrag(nodeDragging, nodeOver) == false)
            {
                m_CurrentDragEffect = DragDropEffects.None;
            }
            if (m_CurrentDragEffect == DragDropEffects.Move)
            {

                if (nodeOver != null)
                {
                    // we are guarenteed to have ALSO validated it is OK for the original node to exist under that parent in this scenario.
                    TreeNode nodeToAdd = CopyNodeAndChildren(nodeDragging);
                    nodeOver.Nodes.Add(nodeToAdd);
                    nodeOver.ExpandAll();


                    addTreeNodeToAllNodesMatching(null, nodeOver, nodeToAdd);
                    treeView.SelectedNode = nodeToAdd;
                    setNeedsToSave(true);
                }
            }
        }

        /// <summary>
        /// Runs on every pointer move. It sets the effect from a fresh check against the root under
        /// the pointer, and that effect controls the cursor and whether DragDrop will act.
        /// </summary>
        private void treeView_DragOver(object sender, DragEventArgs e)
        {
            TreeNode nodeDragging = GetTreeNodeFromDragData(e.Data);
            if (nodeDragging == null)
            {
                m_CurrentDragEffect = DragDropEffects.None;
            }
            else
            {
                TreeNode nodeOver = GetTreeNodeOver(e.X, e.Y);
                if (ValidateNodeDrag(nodeDragging, nodeOver) == false)
                {
                    m_CurrentDragEffect = DragDropEffects.None;
                }
                else
                {
                    m_CurrentDragEffect = DragDropEffects.Move;
                }
            }

            e.Effect = m_CurrentDragEffect;
        }

        /// <summary>
        /// This handler can only clear the effect. Since ItemDrag starts each drag at None, the
        /// first Move always comes from DragOver.
        /// </summary>
        private void treeView_DragEnter(object sender, DragEventArgs e)
        {
            TreeNode nodeDragging = GetTreeNodeFromDragData(e.Data);
            TreeNode nodeOver = GetTreeNodeOver(e.X, e.Y);
            if (nodeDragging == null || ValidateNodeDrag(nodeDragging, nodeOver) == false)
            {
                m_CurrentDragEffect = DragDropEffects.None;
            }

            e.Effect = m_CurrentDragEffect;
        }

        private void treeView_DragLeave(object sender, EventArgs e)
        {
        }
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, so unsaved changes are asked about here as well.
            this.Close();
        }
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Choosing No keeps the form open; closing from the title bar goes through the same
            // prompt.
            if (m_bNeedsToSave)
            {
                if (MessageBox.Show("Do you wish to exit without saving your changes?", "Save Changes?", MessageBoxButtons.YesNo) == DialogResult.No)
                {
                    e.Cancel = true;
                }
            }
        }

        private void setNeedsToSave(bool bNeedsToSave)
        {
            m_bNeedsToSave = bNeedsToSave;
            string name = m_FileAndPath;
            if (name != "")
            {
                name = m_FileAndPath.Substring(m_FileAndPath.LastIndexOfAny("\\/".ToCharArray()) + 1);
                // Same base-name rule as the header. A file name with no dot is kept whole.
                name = name.Split('.')[0];
                if (bNeedsToSave)
                {
                    name += "*";
                }
                if (name != "")
	            {
	                name = " - " + name;
	            }
            }
            this.Text = "Hierarchical Viewer" + name;
        }
   }
}
