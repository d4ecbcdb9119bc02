using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using VELSATO.Components;

namespace EasyPrinterS3Demo
{
    public partial class InterfaceSelection : UserControl
    {
        public InterfaceSelection()
        {
            InitializeComponent();
        }   //public InterfaceSelection()

        private string _PrinterPort;
        public string PrinterPort
        {
            get { return _PrinterPort; }
            set { SetPrinterPort(value); }
        }

        public event NotificationEvent PrinterPortChanged;
        private void DoPrinterPortChanged()
        {
            if (PrinterPortChanged != null)
            {
                PrinterPortChanged();
            }
        }

        private void InterfaceSelection_Load(object sender, EventArgs e)
        {
            //Liste mit aktuell vorhandenen Interfaces füllen
            // A port assigned before the list was filled is selected once it is there.
            string strAct = _PrinterPort;
            cmbPrinterPort.Items.Clear();
            InsertInterfaces();
            SelectItemByName(strAct);

        }   //private void InterfaceSelection_Load(object sender, EventArgs e)

        private void InsertInterfaces()
        {
            // Appends to the list, so callers clear it first or entries repeat.
            cmbPrinterPort.Items.AddRange(EasyPrinter.GetPrinterInterfaces().ToArray());
            if (cmbPrinterPort.Items.Count == 0)
            {
                cmbPrinterPort.SelectedIndex = -1;
            }
            else
            {
                cmbPrinterPort.SelectedIndex = 0;
            }
            
        }   //private void InsertInterfaces()

        private void cmbPrinterPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Also runs for index changes made in code, so listeners hear about refreshes and
            // PrinterPort assignments too.
            _PrinterPort = cmbPrinterPort.Items[cmbPrinterPort.SelectedIndex].ToString();
            DoPrinterPortChanged();
        }   //private void cmbPrinterPort_SelectedIndexChanged(object sender, EventArgs e)

        private void SetPrinterPort(string value)
        {
            int Index;

            // Exact string match; an unknown port falls back to the first entry. While the list
            // is empty, before Load has filled it or when no port exists, the port is kept as
            // given.
            Index = cmbPrinterPort.Items.IndexOf(value);
            if (Index >= 0)
            {
                cmbPrinterPort.SelectedIndex = Index;
                _PrinterPort = value;
            }
            else
            {
                if (cmbPrinterPort.Items.Count == 0)
                {
                    cmbPrinterPort.SelectedIndex = -1;
                    _PrinterPort = value;
                }
                else
                {
                    cmbPrinterPort.SelectedIndex = 0;
                    _PrinterPort = cmbPrinterPort.Items[cmbPrinterPort.SelectedIndex].ToString();
                }
            }
            
        }   //private void SetPrinterPort(string value)

        private void cmbPrinterPort_DropDown(object sender, EventArgs e)
        {
            // Rereads the ports each time the list opens, so ports added or removed since load
            // show up.
            CheckInterfaceList();
        }   //private void cmbPrinterPort_DropDown(object sender, EventArgs e)

        private void CheckInterfaceList()
        {
            string[] _PrinterInterfaces;
            string _SelectedPrinterPort;

            _PrinterInterfaces = EasyPrinter.GetPrinterInterfaces().ToArray();
            _SelectedPrinterPort = cmbPrinterPort.SelectedItem != null ? cmbPrinterPort.SelectedItem.ToString() : "";

            // Rebuild only when count or names differ; the comparison is by position, so a
            // reordered list counts as changed.
            if (_PrinterInterfaces.Length != cmbPrinterPort.Items.Count)
            {
                UpdateInterfaces(_SelectedPrinterPort);
            }
            else
            {
                for (int i = 0; i < _PrinterInterfaces.Length; i++)
                {
                    if (_PrinterInterfaces[i].ToString() != cmbPrinterPort.Items[i].ToString())
                    {
                        UpdateInterfaces(_SelectedPrinterPort);
                        break;
                    }

                }
            }
        }   //private void CheckInterfaceList()

        private void UpdateInterfaces(string strAct)
        {
            //Interfaces neu anzeigen und wieder das ursprüngliche Interface selektieren

            cmbPrinterPort.Items.Clear();
            InsertInterfaces();

            // InsertInterfaces has already selected the first entry and raised the change event.
            // This restores the previous port if it still exists, which may notify a second time.
            SelectItemByName(strAct);

        }   //private void UpdateInterfaces(string strAct)

        private void SelectItemByName(string strAct)
        {
            for (int i = 0; i < cmbPrinterPort.Items.Count; i++)
            {
                if (cmbPrinterPort.Items[i].ToString() == strAct)
                {
                    cmbPrinterPort.SelectedIndex = i;
                    break;
                }
            }
        }   //private void SelectItemByName(string strAct)
    }
}
