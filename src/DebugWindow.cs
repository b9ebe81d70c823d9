/*
 * Shows a debug log in a rich text box and appends to it or clears it through the box's
 * dispatcher, so other threads can write to it.
 */
using System.Windows;
using Microsoft.Win32;
using System;
using System.IO.Ports;
using System.Windows.Controls;
using System.Windows.Documents;

namespace ModbusMaster
{
    public partial class DebugWindow : Window
    {
        public DebugWindow()
        {
            InitializeComponent();
        }
        public void WriteLog(string text)
        {
            // Invoke is synchronous, so the caller waits until the line has been appended and
            // scrolled into view.
            txtBlockDebug.Dispatcher.Invoke(new Action(delegate ()
           {
                txtBlockDebug.AppendText(text + "\n");           
                txtBlockDebug.ScrollToEnd();
           }));
        }
        public void EraseLog()
        {
            txtBlockDebug.Dispatcher.Invoke(new Action(delegate ()
           {
               txtBlockDebug.SelectAll();
               // Setting the whole document range to empty text clears every paragraph at once.
               TextRange range = new TextRange(txtBlockDebug.Document.ContentStart, txtBlockDebug.Document.ContentEnd);
               range.Text = "";
           }));
        }
    }
}
