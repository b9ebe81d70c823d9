using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ModbusMaster
{
    public partial class InputSerialNumber : Window
    {
        /// <summary>
        /// Stays Unkwown until OK accepts a serial number; callers should read it only after the
        /// dialog returns true.
        /// </summary>
        public Device.ProcessorType processorType = Device.ProcessorType.Unkwown;
        public string SerialNumber;

        public InputSerialNumber()
        {
            InitializeComponent();

            txtBoxSerialNumber.Focus();

            Title = LanguageClass.RetrieveString("SERIAL NUMBER");
            btnCancel.Content = LanguageClass.RetrieveString("cancel");
            textBlockInfo.Text = LanguageClass.RetrieveString("manualInputSerialNumberInfo");
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Reset on every press so a value from an earlier attempt can never be returned with a
            // serial that fails the check.
            processorType = Device.ProcessorType.Unkwown;

            if (txtBoxSerialNumber.Text.Length == 10)
            {
                // Only the third character picks the processor: '0' gives J11, '1' gives J13,
                // anything else leaves Unkwown and the entry is rejected. For example "1201234567"
                // gives J11.
                switch (txtBoxSerialNumber.Text[2])
                {
                    case '0': processorType = Device.ProcessorType.J11; break;
                    case '1': processorType = Device.ProcessorType.J13; break;
                }
                // SerialNumber is stored whenever the length is ten, even if the processor check
                // then fails, but DialogResult is only set true on success.
                SerialNumber = txtBoxSerialNumber.Text;
            }
            if (processorType == Device.ProcessorType.Unkwown)
            {
                MessageBox.Show(LanguageClass.RetrieveString("invalidSerialNumber"));
                return;
            }

            DialogResult = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            Close();
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Return is handled here rather than by a default button, and only at full length,
            // matching the rule that enables OK.
            if ((txtBoxSerialNumber.Text.Length == 10) && (e.Key == Key.Return))
            {
                btnOK_Click(null, null);
            }
        }

        private void txtBoxSerialNumber_TextChanged(object sender, TextChangedEventArgs e)
        {
            // MaxLength is 10, so anything not below ten is exactly ten; content is checked only
            // when OK is pressed.
            if (txtBoxSerialNumber.Text.Length < 10)
            {
                btnOK.IsEnabled = false;
            }
            else
            {
                btnOK.IsEnabled = true;
            }
        }
    }
}
