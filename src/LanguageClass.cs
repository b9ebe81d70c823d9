using System;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using System.Xml;

namespace ModbusMaster
{
    /// <summary>
    /// Both methods read the same Languages.xml under the common application data folder. Each
    /// label is a LABEL element with an ID attribute and one child element per language, named in
    /// upper case.
    /// </summary>
    public static class LanguageClass
    {
        public static string Language;

        /// <summary>
        /// All five screen objects must already exist, since labels are written straight into their
        /// controls.
        /// </summary>
        public static void ApplyLanguage(string _Language, MainWindow mainWindow, SerialSetup serialSetup, DeviceSetup deviceSetup, Measure measure, ConnectionParametersWindow connectionParametersWindow)
        {
            // The path is opened without a try, so a missing file throws out of this method,
            // unlike RetrieveString. FileShare.ReadWrite lets the file be opened while another
            // handle has it open.
            FileStream fs = new FileStream(Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\ModbusMaster\\Languages.xml", System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities in the file are not fetched.
            xmlDoc.XmlResolver = null;
            try
            {
                xmlDoc.Load(fs);
            }
            catch
            {
                MessageBox.Show("Invalid language file.");
                // An unreadable language file ends the whole process, since no screen could be
                // labelled.
                System.Environment.Exit(0);
            }
            fs.Close();

            XmlNodeList iNodeList = xmlDoc.GetElementsByTagName("LANGUAGES");
            // The child of the first LANGUAGES element whose text is YES becomes the combo box
            // selection; if several say YES, the last one wins.
            for (int i = 0; i < iNodeList[0].ChildNodes.Count; i++)
            {
                if (iNodeList[0].ChildNodes[i].InnerText == "YES")
                {
                    // In that version the element name is shown in title case, for example ENGLISH
                    // becomes English.
                    if (mainWindow.IsFENMETROVersion())
                        mainWindow.cbLanguage.Text = char.ToUpper(iNodeList[0].ChildNodes[i].Name[0]) + iNodeList[0].ChildNodes[i].Name.Substring(1).ToLower();
                    else
                        mainWindow.cbLanguage.Text = iNodeList[0].ChildNodes[i].Name;
                }
            }

            iNodeList = xmlDoc.GetElementsByTagName("LABEL");
            for (int i = 0; i < iNodeList.Count; i++)
            {
                int j;
                String translation = "";
                for (j = 0; j < iNodeList[i].ChildNodes.Count; j++)
                {
                    // The requested language is matched in upper case against the child element
                    // names, so callers may pass any casing.
                    if (iNodeList[i].ChildNodes[j].Name == _Language.ToUpper())
                    {
                        translation = iNodeList[i].ChildNodes[j].InnerText;
                        break;
                    }
                }
                // j equals the child count only when no child matched; those labels are skipped,
                // leaving the current text in place.
                if (j != iNodeList[i].ChildNodes.Count)
                {
                    // Any failure on one label, such as a missing ID attribute, a missing comma or
                    // a combo box with too few items, is swallowed so the remaining labels still
                    // apply.
                    try
                    {
                        switch (iNodeList[i].Attributes.GetNamedItem("ID").Value)
                        {
                            case "Setup": mainWindow.Setup.Header = translation; break;
                            case "Devices": mainWindow.Devices.Header = translation; break;
                            case "tabItemMeasure": mainWindow.tabItemMeasure.Header = translation; break;
                            case "tabItemGen":
                                // The text holds two variants separated by a comma, and the
                                // visibility of the measure tab chooses between them. "A,B" gives
                                // "A" when it is visible and "B" otherwise. Without a comma the
                                // first branch throws and is swallowed.
                                if (mainWindow.tabItemMeasure.Visibility == Visibility.Visible)
                                {
                                    mainWindow.tabItemGen.Header = translation.Substring(0, translation.IndexOf(','));
                                }
                                else
                                {
                                    mainWindow.tabItemGen.Header = translation.Substring(translation.IndexOf(',') + 1);
                                }
                                break;
                            case "tabItemDeviceSetup": mainWindow.tabItemDeviceSetup.Header = translation; break;
                            case "groupBoxSerialCOM": serialSetup.groupBoxSerialCOM.Header = translation; break;
                            case "buttonApply":
                                serialSetup.buttonApply.Content = translation;
                                connectionParametersWindow.buttonApply.Content = translation;
                                deviceSetup.btnApplyChanges.Content = translation;
                                deviceSetup.btnReset.Content = translation;
                                deviceSetup.btnEnergyCountersReset.Content = translation;
                                deviceSetup.btnChangeRegisterSet.Content = translation;
                                break;
                            case "buttonConnectImage":
                                {
                                    // Connect and disconnect share one button, so only the label
                                    // that matches the current port state is written; reapply
                                    // after the port state changes.
                                    if (!mainWindow._COMPort.IsOpen)
                                    {
                                        mainWindow.buttonConnect.ToolTip = translation;
                                        mainWindow.buttonConnectImage.ToolTip = translation;
                                    }
                                }
                                break;
                            case "buttonDisconnectImage":
                                {
                                    if (mainWindow._COMPort.IsOpen)
                                    {
                                        mainWindow.buttonConnect.ToolTip = translation;
                                        mainWindow.buttonConnectImage.ToolTip = translation;
                                    }
                                }
                                break;
                            case "buttonAddDeviceImage":
                                {
                                    mainWindow.buttonAddDevice.ToolTip = translation;
                                    mainWindow.buttonAddDeviceImage.ToolTip = translation;
                                }
                                break;
                            case "buttonRemoveDeviceImage":
                                {
                                    mainWindow.buttonRemoveDevice.ToolTip = translation;
                                    mainWindow.buttonRemoveDeviceImage.ToolTip = translation;
                                }
                                break;
                            case "DeleteToolTip":
                                {
                                    // Only entries under the tree item named Devices are
                                    // relabelled, and the first context menu entry of each device
                                    // is assumed to be Delete. Devices added later keep whatever
                                    // text they were created with.
                                    foreach (TreeViewItem item1 in mainWindow.treeView1.Items)
                                    {
                                        if (item1.Name == "Devices")
                                        {
                                            foreach (TreeViewItem item2 in item1.Items)
                                            {
                                                (item2.ContextMenu.Items[0] as MenuItem).Header = translation;
                                            }
                                        }
                                    }
                                }
                                break;
                            case "groupBoxSetupDevice":
                                {
                                    connectionParametersWindow.groupBoxSetupDevice.Header = translation;
                                }
                                break;
                            case "labelModbusAddress":
                                {
                                    connectionParametersWindow.labelModbusAddress.Content = translation;
                                    deviceSetup.lblChangeParametersModbusAddress.Content = translation;
                                }
                                break;
                            case "labelModbusMode":
                                {
                                    connectionParametersWindow.labelModbusMode.Content = translation;
                                    deviceSetup.lblChangeParametersModbusMode.Content = translation;
                                }
                                break;
                            case "labelIPAddress":
                                {
                                    connectionParametersWindow.labelIPAddress.Content = translation;
                                }
                                break;
                            case "groupBoxChangeParameters":
                                {
                                    deviceSetup.groupBoxChangeParameters.Header = translation;
                                }
                                break;
                            case "groupBoxPartialCountersManagement":
                                {
                                    deviceSetup.groupBoxPartialCountersManagement.Header = translation;
                                }
                                break;
                            case "lblDeviceSetupPartialCounter":
                                {
                                    deviceSetup.lblDeviceSetupPartialCounter.Content = translation;
                                }
                                break;
                            case "lblDeviceSetupOperation":
                                {
                                    deviceSetup.lblDeviceSetupOperation.Content = translation;
                                }
                                break;
                            // The last item of both combo boxes is the partial counter entry, so
                            // the item count decides which entry is written.
                            case "cbPartialCounter":
                                {
                                    (deviceSetup.cbPartialCounter.Items[deviceSetup.cbPartialCounter.Items.Count - 1] as ComboBoxItem).Content = translation;
                                    (deviceSetup.cbEnergyCountersReset.Items[deviceSetup.cbEnergyCountersReset.Items.Count - 1] as ComboBoxItem).Content = translation;
                                }
                                break;
                            case "Total":
                                {
                                    (deviceSetup.cbEnergyCountersReset.Items[0] as ComboBoxItem).Content = translation;
                                }
                                break;
                            case "Tariff":
                                {
                                    (deviceSetup.cbEnergyCountersReset.Items[1] as ComboBoxItem).Content = translation + " 1";
                                    (deviceSetup.cbEnergyCountersReset.Items[2] as ComboBoxItem).Content = translation + " 2";
                                }
                                break;
                            case "Start":
                                {
                                    (deviceSetup.cbOperation.Items[0] as ComboBoxItem).Content = translation;
                                }
                                break;
                            case "Stop":
                                {
                                    (deviceSetup.cbOperation.Items[1] as ComboBoxItem).Content = translation;
                                }
                                break;
                            case "Reset":
                                {
                                    (deviceSetup.cbOperation.Items[2] as ComboBoxItem).Content = translation;
                                }
                                break;
                            case "tabItemRealTime": measure.tabItemRealTime.Header = translation; break;
                            case "tabItemTotal": measure.tabItemTotal.Header = translation; break;
                            case "tabItemTariff1": measure.tabItemTariff1.Header = translation; break;
                            case "tabItemTariff2": measure.tabItemTariff2.Header = translation; break;
                            case "tabItemPartial": measure.tabItemPartial.Header = translation; break;
                            case "tabItemBalance": measure.tabItemBalance.Header = translation; break;
                            case "tabItemOther1": measure.tabItemOther1.Header = translation; break;
                            case "tabItemCOMModule": measure.tabItemCOMModule.Header = translation; break;
                            case "tabItemOther2": measure.tabItemOther2.Header = translation; break;
                            case "buttonInfoImage":
                                {
                                    mainWindow.buttonInfo.ToolTip = translation;
                                    mainWindow.buttonInfoImage.ToolTip = translation;
                                }
                                break;
                            case "buttonExitImage":
                                {
                                    mainWindow.buttonExitImage.ToolTip = translation;
                                    mainWindow.buttonExit.ToolTip = translation;
                                }
                                break;
                            case "FirmwareUpgrade":
                                {
                                    deviceSetup.gbFirmwareUpgrade.Header = translation;
                                }
                                break;
                            case "OpenFile":
                                {
                                    deviceSetup.btnFirmwareUpgradeOpenFile.Content = translation;
                                }
                                break;
                            case "StartUpgrade":
                                {
                                    deviceSetup.btnStartUpgrade.Content = translation;
                                }
                                break;
                            case "gbEnergyCountersReset":
                                {
                                    deviceSetup.gbEnergyCountersReset.Header = translation;
                                }
                                break;
                            case "lblEnergyCounterResetCounter":
                                {
                                    deviceSetup.lblEnergyCounterResetCounter.Content = translation;
                                }
                                break;
                            case "groupBoxChangeRegister":
                                {
                                    deviceSetup.groupBoxChangeRegisterSet.Header = translation;
                                }
                                break;
                            case "registerSet":
                                {
                                    // One translation supplies the label with a colon and both set
                                    // choices, numbered 0 and 1.
                                    deviceSetup.lblRegisterSet.Content = translation + ":";
                                    (deviceSetup.cbChangeRegisterSet.Items[0] as ComboBoxItem).Content = translation + " 0";
                                    (deviceSetup.cbChangeRegisterSet.Items[1] as ComboBoxItem).Content = translation + " 1";
                                }
                                break;
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Returns the translation of the LABEL whose ID equals DesiredString in the current
        /// Language. It returns DesiredString itself when Language is null, the file cannot be
        /// opened, or no label matches, so untranslated keys show as their IDs. The file is parsed
        /// again on every call.
        /// </summary>
        public static string RetrieveString(String DesiredString)
        {
            if (Language != null)
            {
                string languageName = Language.ToUpper();
                FileStream fs = null;
                try
                {
                    fs = new FileStream(Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData) + "\\ModbusMaster\\Languages.xml", System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                }
                catch (Exception exc)
                {
                    // Opening errors are only shown. fs then stays null, the load below fails, and
                    // the process exits.
                    MessageBox.Show(exc.ToString());
                }

                try
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.XmlResolver = null;
                    try
                    {
                        xmlDoc.Load(fs);
                    }
                    catch
                    {
                        MessageBox.Show("Invalid language file.");
                        System.Environment.Exit(0);
                    }
                    fs.Close();

                    XmlNodeList iNodeList = xmlDoc.GetElementsByTagName("LABEL");
                    for (int i = 0; i < iNodeList.Count; i++)
                    {
                        int j;
                        String translation = "";
                        for (j = 0; j < iNodeList[i].ChildNodes.Count; j++)
                        {
                            if (iNodeList[i].ChildNodes[j].Name == languageName)
                            {
                                translation = iNodeList[i].ChildNodes[j].InnerText;
                                break;
                            }
                        }
                        // As in ApplyLanguage, labels without a child for this language are
                        // skipped, so a matching ID with no translation falls through to returning
                        // the key.
                        if (j != iNodeList[i].ChildNodes.Count)
                        {
                            if (iNodeList[i].Attributes.GetNamedItem("ID").Value == DesiredString)
                            {
                                return translation;
                            }
                        }
                    }
                }
                catch
                {

                }
            }
            // Reached on a null Language, an exception or no match; the key itself is the fallback
            // text.
            return DesiredString;
        }
    }

}
