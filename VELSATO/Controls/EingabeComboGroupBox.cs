/*
 * Builds in code a group box that holds a drop-down-only combo box and Read and Save buttons, and
 * passes the button clicks on as events for the owner to handle. The caption names the value,
 * ComboItems fills the list and selects its first entry, and SelectedIdx and SelectedName read or
 * move the selection. ButtonWidth places both buttons to the right of the combo box.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VELSATO.Controls
{
    /// <summary>
    /// Eingabe: a named choice from a list, with the buttons to read it and save it
    /// </summary>
    public class EingabeComboGroupBox : UserControl
    {
        private GroupBox grpValue;
        private ComboBox cmbValue;
        private Button btnRead;
        private Button btnSave;

        public EingabeComboGroupBox()
        {
            grpValue = new GroupBox();
            cmbValue = new ComboBox();
            btnRead = new Button();
            btnSave = new Button();
            grpValue.Dock = DockStyle.Fill;
            // DropDownList allows no free typing, so the selection can only be one of the listed
            // items or nothing.
            cmbValue.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbValue.Location = new Point(6, 19);
            cmbValue.Width = 200;
            btnRead.Text = "Read";
            btnRead.Click += new EventHandler(btnRead_Click);
            btnSave.Text = "Save";
            btnSave.Click += new EventHandler(btnSave_Click);
            grpValue.Controls.Add(cmbValue);
            grpValue.Controls.Add(btnRead);
            grpValue.Controls.Add(btnSave);
            Controls.Add(grpValue);
            // Setting ButtonWidth also places both buttons, which get no bounds anywhere else.
            ButtonWidth = 75;
        }

        public string ValueName
        {
            get { return grpValue.Text; }
            set { grpValue.Text = value; }
        }

        public int ButtonWidth
        {
            get { return btnRead.Width; }
            set
            {
                // The buttons sit 6 px apart after the combo box. With the combo box at x 6 and
                // width 200 and a ButtonWidth of 75, Read spans 212 to 287 and Save spans 293 to
                // 368.
                btnRead.Bounds = new Rectangle(cmbValue.Right + 6, 17, value, 23);
                btnSave.Bounds = new Rectangle(btnRead.Right + 6, 17, value, 23);
            }
        }

        public string[] ComboItems
        {
            get
            {
                string[] items = new string[cmbValue.Items.Count];
                cmbValue.Items.CopyTo(items, 0);
                return items;
            }
            set
            {
                cmbValue.Items.Clear();
                cmbValue.Items.AddRange(value);
                // A non-empty list starts with its first item selected. An empty list leaves
                // SelectedIndex at -1.
                if (cmbValue.Items.Count > 0)
                {
                    cmbValue.SelectedIndex = 0;
                }
            }
        }

        public int SelectedIdx
        {
            get { return cmbValue.SelectedIndex; }
            set { cmbValue.SelectedIndex = value; }
        }

        /// <summary>
        /// the selected text; setting a text that is not in the list selects nothing
        /// </summary>
        public string SelectedName
        {
            // With nothing selected it gives an empty string rather than the combo box text.
            get { return cmbValue.SelectedIndex < 0 ? "" : cmbValue.Text; }
            // IndexOf gives -1 for a text that is not in the list, and an index of -1 clears the
            // selection.
            set { cmbValue.SelectedIndex = cmbValue.Items.IndexOf(value); }
        }

        public bool ShowReadButton
        {
            get { return btnRead.Visible; }
            set { btnRead.Visible = value; }
        }

        public bool ShowSaveButton
        {
            get { return btnSave.Visible; }
            set { btnSave.Visible = value; }
        }

        public event EventHandler Read_Click;
        private void btnRead_Click(object sender, EventArgs e)
        {
            if (Read_Click != null)
            {
                Read_Click(sender, e);
            }
        }

        public event EventHandler Save_Click;
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (Save_Click != null)
            {
                Save_Click(sender, e);
            }
        }
    }
}
