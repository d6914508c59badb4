using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace HierarchicalViewer
{
    /// <summary>
    /// Lists names for the user to choose from. The main form keeps one instance and shows it
    /// again for every "Add inheritance"; a form shown with ShowDialog is only hidden when it
    /// closes, so it is not disposed.
    /// </summary>
    public partial class ItemsList : Form
    {
        public ItemsList()
        {
            InitializeComponent();
        }

        public void clearItems()
        {
            listBoxItems.Items.Clear();
        }

        public void addItem(string item)
        {
            listBoxItems.Items.Add(item);
        }

        /// <summary>
        /// The chosen names, in list order.
        /// </summary>
        public List<string> getItemsSelected()
        {
            List<string> items = new List<string>();
            for (int index = 0; index < listBoxItems.Items.Count; index++)
            {
                if (listBoxItems.GetSelected(index))
                {
                    items.Add((string)listBoxItems.Items[index]);
                }
            }
            return items;
        }
    }
}
