/*
 * Windows-only helpers that list installed printers through WMI (Win32_Printer) and map between a
 * USB printer's serial number and its USB port by walking the local registry under Enum\USB and
 * Enum\USBPRINT. The WMI methods enumerate every printer and filter by the Name or WorkOffline
 * property. The registry methods link the two trees through the USB device's ParentIdPrefix value
 * and the instance key name under USBPRINT, and they hand the subkey searches to RegistryFncs.
 * Registry failures are caught, traced and turned into an empty string; WMI calls are not wrapped
 * in try/catch.
 */
using System;
using System.Collections.Generic;
using System.Management;
using Microsoft.Win32;
using System.Security.Permissions;
using System.Diagnostics;

namespace VELSATO.Printer
{
    internal static class WindowsPrinter
    {
        /// <summary>
        /// Obtenemos la lista de impresoras instaladas en el ordenador
        /// </summary>
        /// <returns></returns>
        public static List<string> GetOnlinePrinters()
        {
            // Collects the names of printers whose WorkOffline property isn't true.
            List<string> lstPrinters = new List<string>();

            #region Find all the printers for the computer

            // The searcher below is built from the query string alone, so it queries the default
            // namespace instead of going through this connected scope object.
            ManagementScope scope = new ManagementScope(@"\root\cimv2");
            scope.Connect();

            // Query system for printer information
            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Printer");
            string Name = "";

            foreach (ManagementObject printer in searcher.Get())
            {
                Name = printer["Name"].ToString();
                // WorkOffline is a boolean, so ToString gives "True" or "False", which is compared
                // case-insensitively.
                if (printer["WorkOffline"].ToString().ToLower().Equals("true"))
                {
                    // printer is not available                 
                    Trace.WriteLine("The printer " + Name + " is not connected.");
                }
                else
                {
                    // printer is available
                    Trace.WriteLine("The printer " + Name + " is connected.");
                    lstPrinters.Add(Name);
                }
            }

            scope = null;
            searcher.Dispose();
            searcher = null;
            #endregion

            return lstPrinters;
        }

        /// <summary>
        /// Obtenemos la impresora, dependiendo de parte de su nombre
        /// </summary>
        /// <param name="PrinterNamePart"></param>
        /// <returns></returns>
        public static string GetOnlinePrinter(string PrinterNamePart)
        {
            // Stays "" when no printer matches.
            string OnlinePrinter = "";

            // get all online printers
            string[] lstPrinters = GetOnlinePrinters().ToArray();

            // check for the named printer
            foreach (string strPrinter in lstPrinters)
            {
                // A case-insensitive substring match, where the first match in WMI order wins;
                // "lab" matches "Office Label Printer". An empty PrinterNamePart matches the first
                // online printer.
                if (strPrinter.ToUpper().Contains(PrinterNamePart.ToUpper()))
                {
                    OnlinePrinter = strPrinter;
                    break;
                }
            }

            // show real printer name
            System.Diagnostics.Trace.WriteLine("Online Printer selected: " + OnlinePrinter);

            return OnlinePrinter;

        }//GetOnlinePrinter(string PrinterNamePart)

        /// <summary>
        /// Obtains the printer port (usb, prn etc.)
        /// </summary>
        /// <param name="PrinterName"></param>
        /// <returns></returns>
        public static string GetPrinterPort(string PrinterName)
        {
            // Stays "" when no printer has exactly this name.
            string PrinterPort = "";

            // obtenemos las impresoras
            ManagementScope scope = new ManagementScope(@"\root\cimv2");
            scope.Connect();

            ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_Printer");
            string Name = "";

            foreach (ManagementObject printer in searcher.Get())
            {
                Name = printer["Name"].ToString();
                // An exact, case-sensitive comparison with no break, so if several entries share a
                // name the last one's port is returned.
                if (Name == PrinterName)
                {
                    PrinterPort = printer["PortName"].ToString();
                }
            }

            scope = null;
            searcher.Dispose();
            searcher = null;

            return PrinterPort;
        }

        /// <summary>
        /// Obtains the printer usbport with the printer's serial number
        /// </summary>
        /// <param name="Vid"></param>
        /// <param name="Pid"></param>
        /// <param name="SerialNumber"></param>
        /// <returns></returns>
        public static string GetUsbPortFromSerialNumber(string Vid, string Pid, string SerialNumber)
        {
            // Returns "" when nothing matches or when reading the registry fails.
            string usbPort = "";

            /*
             * KEY                                                                                                  VALUE
             * [HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\USB\VID_04F9&PID_2042&REV_0100\512934371825]      "ParentIdPrefix"="1&184dfdi&0"
             * [HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\USBPRINT\MASA_P_EP011_USB_PRINTER\7&4E689AC&0]    "LocationInformation"="0000:0008.000d.001.001.000"
             */
            string strRegKey = "HKEY_LOCAL_MACHINE\\SYSTEM\\CurrentControlSet\\Enum\\USB\\VID_" + Vid + "&PID_" + Pid + "\\" + SerialNumber;
            string ParentIDPrefix = "";

            try
            {
                // Reads the USB device key built from Vid, Pid and SerialNumber; Registry.GetValue
                // returns null, not the "" default, when the key itself is missing.
                ParentIDPrefix = (String)Registry.GetValue(strRegKey, "ParentIdPrefix", "");

                string strName = @"SYSTEM\CurrentControlSet\Enum\USBPRINT";
                string machineName = System.Environment.MachineName;
                RegistryKey hKeyRemote;
                RegistryKey hKeyOpenedSubKey;
                RegistryKey hkFound;
                string strFoundKey;

                // Opens HKEY_LOCAL_MACHINE of this computer through the remote-key API, using the
                // local machine name.
                hKeyRemote = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, machineName);
                hKeyOpenedSubKey = hKeyRemote.OpenSubKey(strName);

                // Looks under Enum\USBPRINT for a subkey matching the USB device's ParentIdPrefix.
                hkFound = RegistryFncs.SearchSubKey(hKeyOpenedSubKey, ParentIDPrefix);//Full or and key convination
                if (hkFound != null)
                {
                    strFoundKey = hkFound.ToString();
                    // The port is the text after the last '&' in the found key's full path; a path
                    // ending "\1&2B&3" yields "3".
                    usbPort = strFoundKey.Substring(strFoundKey.LastIndexOf("&") + 1);
                    hkFound.Close();
                }
                // Handles are closed here only on the success path.
                hKeyOpenedSubKey.Close();
                hKeyRemote.Close();
            }
            catch (Exception ex)
            {
                // Any registry error is traced, and an empty port is returned.
                Trace.WriteLine("Exception Reading Registry: " + ex.Message);
                usbPort = "";
            }

            return usbPort;
        }

        /// <summary>
        /// Gets the serial number from a defined usb port of a defined printer class on windows registry where it is installed.
        /// </summary>
        /// <param name="ClassName"></param>
        /// <param name="UsbPort"></param>
        /// <returns></returns>
        public static string GetSerialnumberFromUsbPort(string ClassName, string UsbPort)
        {
            //UsbPort = 4402590222
            //key = 000200000000
            string serialClassName = "";

            //Correction
            UsbPort = UsbPort.Replace(":", "");
            
            // Filled only when the USBPRINT search succeeds; an empty value skips the USB lookup
            // and the method returns "".
            string ParentIDPrefix = "";

            try
            {
                //Get the USBPRINT device (Printer) serial number
                string strPrinterClassKeychain = @"SYSTEM\CurrentControlSet\Enum\USBPRINT\" + ClassName;
                string pcName = System.Environment.MachineName;
                RegistryKey hKeyRemote;
                RegistryKey hKeyOpenedSubKey;
                RegistryKey hkFound;

                // First pass: search the printer class key under Enum\USBPRINT for the instance
                // matching UsbPort, after colons have been removed from it.
                hKeyRemote = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, pcName);
                hKeyOpenedSubKey = hKeyRemote.OpenSubKey(strPrinterClassKeychain);

                hkFound = RegistryFncs.SearchSubKey(hKeyOpenedSubKey, UsbPort);
                if (hkFound != null)
                {
                    string strFoundKey = hkFound.ToString();//HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\USBPRINT\MASA_P_EP011_USB_PRINTER\7&526A22B&0
                    ParentIDPrefix = strFoundKey.Substring(strFoundKey.LastIndexOf(@"\") + 1);//7&526A22B&0
                    ParentIDPrefix = ParentIDPrefix.Substring(0, ParentIDPrefix.LastIndexOf("&"));//7&526A22B
                }


                //Get the USB device (Printer) serial number
                if (ParentIDPrefix != "")
                {
                    // Second pass: find the USB device whose ParentIdPrefix value equals the
                    // prefix derived above; that device's key name is its serial number.
                    string strPrinterUsbKeychain = @"SYSTEM\CurrentControlSet\Enum\USB";
                    pcName = System.Environment.MachineName;

                    hKeyRemote = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, pcName);
                    hKeyOpenedSubKey = hKeyRemote.OpenSubKey(strPrinterUsbKeychain);

                    if (hKeyOpenedSubKey != null)
                    {
                        hkFound = RegistryFncs.SearchSubKeyValue(hKeyOpenedSubKey, "ParentIdPrefix", ParentIDPrefix);//The entire or and key convination
                        string strFoundKey = hkFound.ToString();//HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Enum\USB\VID_04F9&PID_2042&MI_00\92934371825
                        // The serial number is the last path segment of the found USB device key.
                        serialClassName = strFoundKey.Substring(strFoundKey.LastIndexOf(@"\") + 1);//92934371825

                        Trace.WriteLine("########### FOUND SERIAL ###########");
                        Trace.WriteLine("Result: " + serialClassName); //92934371825
                    }
                }

            }
            catch (Exception ex)
            {
                // Any registry error is traced, and an empty serial number is returned.
                Trace.WriteLine("Exception Reading Registry: " + ex.Message);
                serialClassName = "";
            }

            // Returns "" when either lookup finds nothing or an exception was caught.
            return serialClassName;
        }

    }//class WindowsPrinter
}//namespace VELSATO.Printer
