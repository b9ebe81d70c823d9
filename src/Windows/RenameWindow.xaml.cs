/*
 * Modal dialog that asks for a new device name and reports through ShouldRename whether the typed
 * name is free among the given devices.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ModbusMaster.Windows
{
    /// <summary>
    /// Interaction logic for RenameWindow.xaml
    /// </summary>
    public partial class RenameWindow : Window
    {
        public bool ShouldRename;
        public List<Device> DeviceList;

        public RenameWindow(List<Device> deviceList,string text)
        {
            InitializeComponent();
            ShouldRename = false;
            DeviceList = deviceList;
            RenameBox.Focus();
            RenameBox.Text = text;
            // Selecting all the text lets typing replace the current name.
            RenameBox.Select(0, RenameBox.Text.Length);

        }

        /// <summary>
        /// Blocks until the dialog closes; read ShouldRename afterwards.
        /// </summary>
        public void ShowRenameWindow()
        {
            this.ShowDialog();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            ShouldRename = false;
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Checks for an exact, case-sensitive match against every device name. An empty list
            // leaves ShouldRename false, and the window closes either way.
            foreach (var device in DeviceList)
            {
                if (device.Name == RenameBox.Text)
                {
                    MessageBox.Show("Name already exists!");
                    ShouldRename = false;
                    break;
                }
                else
                {
                    ShouldRename = true;
                }
            }
            this.Close();
        }
    }
}
