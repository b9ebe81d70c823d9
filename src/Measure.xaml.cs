/*
 * Shows register readings for one device as labels spread over a set of tab pages. SetDevice sizes
 * the label array. UserControl_Loaded builds up to 40 rows per tab and hands the register labels
 * out group by group. SetValues writes formatted readings into those labels on the UI thread.
 * Changing tab stops the serial worker threads and asks the parent window to query the device for
 * the newly selected group; layout reads _Device, so SetDevice has to come first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ModbusMaster
{
    /// <summary>
    /// Interaction logic for Measure.xaml
    /// </summary>
    public partial class Measure : UserControl, IUserControlInvoke
    {
        /// <summary>
        /// Receives the QueryDevice call each time the selected tab changes.
        /// </summary>
        private IUserControlNotification _ParentWindow;
        /// <summary>
        /// Every tab change sets these to the content grids of tabs 8, 6 and 4; being static, they
        /// can be reached without a Measure instance.
        /// </summary>
        public static Grid OutOfRangeCoilGrid;
        public static Grid _gridEcInfo;
        public static Grid _gridPartialCounters;
        public static Label[] OutOfRangeLabels = new Label[40];
        /// <summary>
        /// One label per register, indexed the same way as RegisterIndex in SetValues; the entries
        /// stay null until UserControl_Loaded creates them.
        /// </summary>
        private Label[] RegisterLabels = new Label[Device.MBRegistersOld.Length];
        /// <summary>
        /// The 40 row grids of the page being laid out, in two columns of 20; refilled for each
        /// group.
        /// </summary>
        private Grid[] gridItems = new Grid[40];
        private Device _Device;
        /// <summary>
        /// When true, the next UserControl_Loaded rebuilds every register label before laying out
        /// pages; only IEM3100Series devices set it.
        /// </summary>
        private bool areRegisterLabelsToRecreate;

        public Measure(IUserControlNotification ParentWindow)
        {
            InitializeComponent();
            areRegisterLabelsToRecreate = false;
            _ParentWindow = ParentWindow;
        }

        public void SetDevice(Device SettedDevice)
        {
            _Device = SettedDevice;
            // The 40 A single-phase type has its own register table, so the label array is sized
            // from that table instead.
            switch (_Device.InstrType)
            {
                case Device.InstrumentType.EC_1Ph_40A:
                    RegisterLabels = new Label[Device.MBRegistersOld_1ph_40A.Length];
                    break;
                default: // rest of instruments
                    RegisterLabels = new Label[Device.MBRegistersOld.Length];
                    break;
            }
        }

        /// <summary>
        /// Takes no action on this page; readings arrive through the indexed overload.
        /// </summary>
        public void SetValues(string Value)
        {
        }

        public void SetValues(string Values, int RegisterIndex)
        {
            // Invoke blocks the calling thread until the delegate has run on the UI thread, which
            // owns the labels.
            this.Dispatcher.Invoke(DispatcherPriority.Normal, new Action(delegate ()
            {
               // Any failure is swallowed and the label keeps its previous text: a missing token,
               // an unparsable number, an index past the array or a label not yet created.
               try
                {
                    // Values is read as space-separated tokens with the raw number in token 1, and
                    // the index range picks the scaling. Indices not listed (12 to 15, 29, 70 to
                    // 149, 165 and above) are shown unchanged.
                    switch (RegisterIndex)
                    {
                        case 0:
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 7:
                        case 8:
                        case 9:
                        case 10:
                        case 11:
                        case 16:
                        case 17:
                        case 18:
                        case 19:
                        case 20:
                        case 21:
                        case 22:
                        case 23:
                        case 24:
                        case 25:
                        case 26:
                        case 27:
                        case 28:
                            {
                                decimal num;
                                string[] measures = Values.Split(' ');
                                // Divides by 1000 and keeps one decimal, so "L1 230512 V" becomes
                                // "L1 230.5 V"; both parsing and printing use the current culture.
                                num = decimal.Parse(measures[1]);
                                num = Math.Round(num / 1000, 1);
                                measures[1] = num.ToString();
                                var res = string.Join(" ", measures);
                                RegisterLabels[RegisterIndex].Content = res;
                                break;
                            }
                        case 30:
                        case 31:
                        case 32:
                        case 33:
                        case 34:
                        case 35:
                        case 36:
                        case 37:
                        case 38:
                        case 39:
                        case 40:
                        case 41:
                        case 42:
                        case 43:
                        case 44:
                        case 45:
                        case 46:
                        case 47:
                        case 48:
                        case 49:
                        case 50:
                        case 51:
                        case 52:
                        case 53:
                        case 54:
                        case 55:
                        case 56:
                        case 57:
                        case 58:
                        case 59:
                        case 60:
                        case 61:
                        case 62:
                        case 63:
                        case 64:
                        case 65:
                        case 66:
                        case 67:
                        case 68:
                        case 69:
                            {
                                decimal num;
                                string[] measures = Values.Split(' ');
                                num = decimal.Parse(measures[1]);
                                // Keeps three decimals and puts a "k" after the first character of
                                // token 2, so "E 1234567 [Wh]" becomes "E 1234.567 [kWh]"; a value
                                // with fewer than three tokens throws and is dropped.
                                num = Math.Round(num / 1000, 3);
                                measures[1] = num.ToString();
                                measures[2] = measures[2].Insert(1, "k");
                                var res = string.Join(" ", measures);
                                RegisterLabels[RegisterIndex].Content = res;
                                break;
                            }
                        case 150:
                        case 151:
                        case 152:
                        case 153:
                        case 154:
                        case 155:
                        case 156:
                        case 157:
                        case 158:
                        case 159:
                        case 160:
                        case 161:
                        case 162:
                        case 163:
                        case 164:
                            {
                                decimal num;
                                string[] measures = Values.Split(' ');
                                num = decimal.Parse(measures[1]);
                                // Two decimals here; Math.Round rounds ties to even, so 98765
                                // gives 98.76.
                                num = Math.Round(num / 1000, 2);
                                measures[1] = num.ToString();
                                measures[2] = measures[2].Insert(1, "k");
                                var res = string.Join(" ", measures);
                                RegisterLabels[RegisterIndex].Content = res;
                                break;
                            }
                        default:
                            {
                                RegisterLabels[RegisterIndex].Content = Values;
                                break;
                            }
                    }
                }
                catch
                {

                }

            }));
        }

        /// <summary>
        /// Called with this control or null as sender, or with a Device. A page with no children
        /// only gets empty rows on this pass; a page that already has rows has its old labels
        /// stripped and register labels placed, so labels appear from the second pass on.
        /// </summary>
        public void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            string registerToParse = "";
            int i, j = 0;
            int skipped = 0;
            int partialECCounter = 0;
            int LabelsId = 0;
            // Register index shared by all groups and never reset between them, so each group
            // takes registers from where the previous one stopped.
            int maxRegIdx = 0;
            // Any exception, including a null _Device, silently abandons the rest of the layout.
            try
            {
                /* Gets the correct grouped indexes based upon the good device class/grouping instantiation */
                Device.ModbusRegisterGroup[] groups;
                Device.ModbusRegister[] mbregs;
                bool ec40a = false;
                // Any sender other than this control must be a Device, or the cast throws and the
                // whole layout is abandoned.
                if (sender != null && sender != this)
                {
                    groups = ((Device)sender).ModbusRegisterGroups;
                    // A reference comparison: only the shared EC_40A group array marks the device
                    // as this type.
                    if (groups == Device.ModbusRegisterGroupsEC_40A)
                    {
                        ec40a = true;
                    }
                    mbregs = ((Device)sender).MBRegisters;
                }
                else
                {
                    // With no Device sender, the V1 group table and the default register table are
                    // used.
                    groups = Device.ModbusRegisterGroupsV1;
                    mbregs = Device.MBRegistersOld;

                }
                foreach (Device.ModbusRegisterGroup group in groups)
                {
                    // Groups map to tabs in order; j has already been advanced, so the j values 3,
                    // 4 and 6 below mean tab indices 2, 3 and 5.
                    Grid currentGrid = (tabControlGroups.Items[j++] as TabItem).Content as Grid;

                    if (ec40a && (j == 3 || j == 4 || j == 6))
                    {
                        /* We don't have those pages for this device. Skip */
                        continue;
                    }

                    // Set after a load for IEM3100Series devices. Runs once, at the first group
                    // laid out, so the labels attached to every group's page stay in the array.
                    if (areRegisterLabelsToRecreate)
                    {
                        areRegisterLabelsToRecreate = false;
                        for (i = 0; i < _Device.MBRegisters.Length; ++i)
                        {
                            RegisterLabels[i] = new Label();
                            RegisterLabels[i].Content = "N/A";
                            RegisterLabels[i].Margin = new Thickness(0);
                        }
                        // Restarts polling just as a tab change would, so queries run again with
                        // the new labels.
                        tabControlGroups_SelectionChanged(null, null);
                    }

                    // An empty page gets fresh N/A labels for every register plus 40 empty rows;
                    // none of the labels is attached to a row on this pass.
                    if (currentGrid.Children.Count == 0)
                    {
                        for (i = 0; i < _Device.MBRegisters.Length; ++i)
                        {
                            RegisterLabels[i] = new Label();
                            RegisterLabels[i].Content = "N/A";
                            RegisterLabels[i].Margin = new Thickness(0);
                        }

                        for (i = 0; i < 40; ++i)
                        {
                            gridItems[i] = new Grid();
                            gridItems[i].VerticalAlignment = VerticalAlignment.Top;
                            gridItems[i].HorizontalAlignment = HorizontalAlignment.Left;
                            // Rows 0 to 19 fill the left column and rows 20 to 39 the right, so
                            // row 23 sits at left 420, top 75.
                            gridItems[i].Margin = new Thickness(i / 20 * 420, i % 20 * 25, 0, 0);
                            gridItems[i].Height = 25;
                            gridItems[i].Width = 420;

                            var border = new Border();
                            border.BorderThickness = new Thickness(0.5);
                            border.BorderBrush = Brushes.Black;
                            // Alternate rows are shaded light grey.
                            if (i % 2 == 1)
                            {
                                gridItems[i].Background = Brushes.LightGray;
                            }
                            else
                            {
                                gridItems[i].Background = Brushes.White;
                            }
                            gridItems[i].ShowGridLines = true;
                            currentGrid.Children.Add(gridItems[i]);
                            gridItems[i].Children.Add(border);
                        }
                    }
                    else
                    {
                        LabelsId = 0;
                        skipped = 0;
                        partialECCounter = 0;
                        // Every child of the page must be a Grid, or the foreach cast throws and
                        // ends the whole layout.
                        foreach (Grid gridItem in currentGrid.Children)
                        {
                            gridItems[LabelsId++] = gridItem;
                            Label label = null;
                            Ellipse ellipse = null;
                            // Only the first Label or Ellipse found in a row is removed; the
                            // Border is neither, so it stays.
                            foreach (UIElement item in gridItem.Children)
                            {
                                if (item is Label)
                                {
                                    label = (Label)item;
                                    break;
                                }
                                if (item is Ellipse)
                                {
                                    ellipse = (Ellipse)item;
                                    break;
                                }
                            }
                            // A WPF element can have only one parent, so a label still sitting in
                            // an old row could not be added to a new one.
                            if (label != null)
                            {
                                gridItem.Children.Remove(label);
                            }

                            if (ellipse != null)
                            {
                                gridItem.Children.Remove(ellipse);
                            }
                        }
                        // Walks 40 slots; a label goes into row i - skipped, so a skipped register
                        // leaves no gap.
                        for (i = 0; i < 40; ++i)
                        {
                            try
                            {
                                registerToParse = mbregs[maxRegIdx].Parameter;

                                // A tariff register on a device with tariffs turned off is treated
                                // like a reserved one.
                                if (registerToParse == "ACTUAL TARIFF")
                                {
                                    if (!_Device.tariffs_enabled)
                                    {
                                        skipped++;
                                        registerToParse = "Reserved";
                                    }
                                }
                                else if (registerToParse == "Reserved")
                                {
                                    skipped++;
                                }
                                else if (registerToParse == "PARTIAL EC")
                                {
                                    partialECCounter++;
                                }

                                // A reserved register uses up a slot and a register index but no
                                // row.
                                if (registerToParse == "Reserved")
                                {
                                    maxRegIdx++;
                                    continue;
                                }

                                // After a PARTIAL EC register, placing waits for the right-hand
                                // column (row 20 on). The index does not move, so the same
                                // register is read again on each waiting slot and partialECCounter
                                // grows by one each time; the range check below subtracts that
                                // count from i.
                                if (partialECCounter > 0 && i - skipped < 20)
                                {
                                    continue;
                                }

                                // With tabItemOther1 selected, a register 184 that reaches this
                                // test is never placed, and because the index stays at 184,
                                // nothing after it is placed in this pass either.
                                if (tabItemOther1.IsSelected && maxRegIdx == 184)
                                {
                                    continue;
                                }

                                // Places the register while the slot, less the PARTIAL EC count,
                                // stays within the group's span and the index has not passed
                                // group.End; an End of -1 places nothing. Take a group from 0 to 9
                                // with no reserved entries: slots 0 to 9 take registers 0 to 9,
                                // and slots 10 to 39 leave the index at 10 for the next group.
                                if (i - partialECCounter <= (group.End - group.Start) && group.End != -1
                                    && maxRegIdx <= group.End)
                                {
                                    gridItems[i - skipped].Children.Add(RegisterLabels[maxRegIdx]);
                                    maxRegIdx++;
                                }
                            }
                            catch
                            {

                            }
                        }
                    }
                }
                areRegisterLabelsToRecreate = false;
                // Only IEM3100Series devices arm the rebuild for the next call.
                if (_Device.InstrType == Device.InstrumentType.IEM3100Series)
                {
                    areRegisterLabelsToRecreate = true;
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Call QueryDevice.
        /// </summary>
        public void tabControlGroups_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Stops the query, write and read threads before a new query starts; if one call
            // fails, the rest of this block is skipped, including the new semaphores.
            try
            {
                MainWindow.QueryThread.Abort();
                MainWindow.SerialPortWriteThread.Abort();
                MainWindow.ReadThreadAbort();
                // Fresh semaphores with one free slot each, so a count taken by an aborted thread
                // is not carried over.
                MainWindow.SerialPortMutex = new System.Threading.Semaphore(1, 1);
                MainWindow.SerialPortWriteMutex = new System.Threading.Semaphore(1, 1);
            }
            catch
            {

            }
            // The tab index is passed as the group number; sender and e are not read, so the
            // method can be called with nulls.
            _ParentWindow.QueryDevice(_Device, tabControlGroups.SelectedIndex);
            // Needs at least nine tabs; this runs outside the try, so a missing tab throws to the
            // caller.
            OutOfRangeCoilGrid = (tabControlGroups.Items[8] as TabItem).Content as Grid;
            _gridEcInfo = (tabControlGroups.Items[6] as TabItem).Content as Grid;
            _gridPartialCounters = (tabControlGroups.Items[4] as TabItem).Content as Grid;
        }
    }
}
