/*
 * Walks the registry below a given key: one method lists a key's direct children, two search its
 * subtree depth first, and two helpers translate between a key's root name and RegistryHive. Each
 * child is reopened by name. The code calls OpenRemoteBaseKey with the local machine name, then
 * opens a path built by stripping the root name from the parent's ToString() text. So the hive
 * helpers must match the text that RegistryKey.ToString() produces. Both searches stop at the
 * first match and return null when nothing in the subtree matches.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELSATO
{
    static class RegistryFncs
    {
        #region enumerations

        /// <summary>
        /// Returns one opened key per direct child of regK, in GetSubKeyNames order. The base key
        /// is always HKEY_LOCAL_MACHINE, so regK must lie in that hive for the prefix strip to
        /// leave a relative path. Example: regK HKEY_LOCAL_MACHINE\SOFTWARE with child A opens
        /// SOFTWARE\A.
        /// </summary>
        public static List<RegistryKey> EnumerateKeys(RegistryKey regK)
        {
            List<RegistryKey> Result = new List<RegistryKey>();

            string subKeyName;
            foreach (string subKey in regK.GetSubKeyNames())
            {
                // read subkeys
                RegistryKey rSubKey;

                subKeyName = Environment.MachineName;
                rSubKey = RegistryKey.OpenRemoteBaseKey(RegistryHive.LocalMachine, subKeyName);
                // Opened without a writable flag, so the returned keys are read-only.
                rSubKey = rSubKey.OpenSubKey(regK.ToString().Replace("HKEY_LOCAL_MACHINE\\", "") + "\\" + subKey);
                System.Diagnostics.Trace.WriteLine("subKeyNames: " + rSubKey.ToString());
                Result.Add(rSubKey);
            }
            return Result;
        }

        //  recursive function to search for a specific Value in a RegistryKey Substructure
        public static RegistryKey SearchSubKeyValue(RegistryKey regK, string Name, string Value)
        {
            RegistryKey Result = null;

            System.Diagnostics.Trace.WriteLine("SearchSubKeyValue: " + regK.ToString());

            RegistryKey rSubKey;
            // Hive and root name come from regK's text, so the search can start in any hive that
            // GetRegistryHive recognises.
            RegistryHive rHive = GetRegistryHive(regK);
            string rHiveNodeName = RegistryFncs.GetRegistryHiveReplacement(rHive);
            string subKeyName;
            // Search order is pre-order, depth first: a child's own values are checked, then its
            // whole subtree, before the next sibling is checked. The values of regK itself are
            // never checked.
            foreach (string subKey in regK.GetSubKeyNames())
            {
                try
                {
                    // read subkeys
                    subKeyName = Environment.MachineName;
                    rSubKey = RegistryKey.OpenRemoteBaseKey(rHive, subKeyName);
                    rSubKey = rSubKey.OpenSubKey(regK.ToString().Replace(rHiveNodeName + "\\", "") + "\\" + subKey);
                }
                catch { continue;  }
                // a child that is gone by now is skipped too
                if (rSubKey == null) continue;

                System.Diagnostics.Trace.WriteLine("subKey: " + rSubKey.ToString());

                // read data out of the key
                for (int i = 0; i < rSubKey.GetValueNames().Length; i++)
                {
                    System.Diagnostics.Trace.WriteLine("k.GetValueNames()[i]: " + rSubKey.GetValueNames()[i]);
                    // Value names and string data are compared with ==, which is exact and
                    // case-sensitive.
                    if (rSubKey.GetValueNames()[i] == Name)
                    {
                        // a value of another kind than a string matches no searched string
                        string ValueFound = rSubKey.GetValue(Name) as string;

                        if (ValueFound == Value)
                        {
                            Result = rSubKey;
                            break;
                        }
                    }
                }

                // The recursion only runs when this child did not match. A non-null result ends
                // the loop, so the first match in search order wins.
                if (Result == null) Result = SearchSubKeyValue(rSubKey, Name, Value);

                if (Result != null) break;

            }
            return Result;
        }

        public static RegistryKey SearchSubKey(RegistryKey regK, string NameFragment)
        {
            RegistryKey Result = null;

            System.Diagnostics.Trace.WriteLine("SearchSubKeyValue: " + regK.ToString());

            RegistryKey rSubKey;
            RegistryHive rHive = GetRegistryHive(regK);
            string rHiveNodeName = RegistryFncs.GetRegistryHiveReplacement(rHive);
            string subKeyName;
            foreach (string subKey in regK.GetSubKeyNames())
            {
                try
                {
                    // read subkeys
                    subKeyName = Environment.MachineName;
                    rSubKey = RegistryKey.OpenRemoteBaseKey(rHive, subKeyName);
                    rSubKey = rSubKey.OpenSubKey(regK.ToString().Replace(rHiveNodeName + "\\", "") + "\\" + subKey);
                }
                catch { continue; }
                if (rSubKey == null) continue;

                System.Diagnostics.Trace.WriteLine("subKey: " + rSubKey.ToString());

                // The test uses the child's full path text, which includes regK's path. Example:
                // searching for "B" under HKEY_LOCAL_MACHINE\A\B matches the first child that
                // opens, HKEY_LOCAL_MACHINE\A\B\C, before any deeper key is visited.
                if ((rSubKey != null) && (rSubKey.ToString().Contains(NameFragment)))
                {
                    Result = rSubKey;
                    System.Diagnostics.Trace.WriteLine(">>> >>> >>> SUBKEY FOUND: " + rSubKey.ToString());
                    break;
                }

                // Descends into a child only when neither the child nor an earlier sibling's
                // subtree matched.
                if (Result == null) Result = SearchSubKey(rSubKey, NameFragment);
                if (Result != null) break;

            }
            return Result;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Returns the root name exactly as it begins RegistryKey.ToString(), so callers can strip
        /// it to get a path relative to the hive. A hive not listed here maps to an empty string.
        /// </summary>
        public static string GetRegistryHiveReplacement(RegistryHive rHive)
        {
            string rHiveNodeName = "";

            switch (rHive)
            {
                case RegistryHive.ClassesRoot:
                    rHiveNodeName = @"HKEY_CLASSES_ROOT";
                    break;
                case RegistryHive.CurrentConfig:
                    rHiveNodeName = @"HKEY_CURRENT_CONFIG";
                    break;
                case RegistryHive.CurrentUser:
                    rHiveNodeName = @"HKEY_CURRENT_USER";
                    break;
                case RegistryHive.DynData:
                    rHiveNodeName = @"HKEY_DYN_DATA";
                    break;
                case RegistryHive.LocalMachine:
                    rHiveNodeName = @"HKEY_LOCAL_MACHINE";
                    break;
                case RegistryHive.PerformanceData:
                    rHiveNodeName = @"HKEY_PERFORMANCE_DATA";
                    break;
                case RegistryHive.Users:
                    rHiveNodeName = @"HKEY_USERS";
                    break;
                default:
                    rHiveNodeName = "";
                    break;
            }
            return rHiveNodeName;
        }

        /// <summary>
        /// Matches the root name at the start of the key's text. Any text that none of these checks
        /// recognises falls back to LocalMachine, the same hive EnumerateKeys always uses.
        /// </summary>
        public static RegistryHive GetRegistryHive(RegistryKey regK)
        {
            RegistryHive rResult = RegistryHive.LocalMachine;
            if (regK.ToString().StartsWith(@"HKEY_LOCAL_MACHINE"))
            {
                rResult = RegistryHive.LocalMachine;
            }
            else if (regK.ToString().StartsWith(@"HKEY_CLASSES_ROOT"))
            {
                rResult = RegistryHive.ClassesRoot;
            }
            else if (regK.ToString().StartsWith(@"HKEY_CURRENT_CONFIG"))
            {
                rResult = RegistryHive.CurrentConfig;
            }
            else if (regK.ToString().StartsWith(@"HKEY_CURRENT_USER"))
            {
                rResult = RegistryHive.CurrentUser;
            }
            else if (regK.ToString().StartsWith(@"HKEY_DYN_DATA"))
            {
                rResult = RegistryHive.DynData;
            }
            else if (regK.ToString().StartsWith(@"HKEY_PERFORMANCE_DATA"))
            {
                rResult = RegistryHive.PerformanceData;
            }
            else if (regK.ToString().StartsWith(@"HKEY_USERS"))
            {
                rResult = RegistryHive.Users;
            }
            return rResult;
        }
        #endregion
    }
}
