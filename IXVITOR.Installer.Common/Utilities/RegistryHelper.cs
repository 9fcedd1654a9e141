/*
 * Reads, writes and deletes per-user uninstall entries, each a subkey under
 * Software\Microsoft\Windows\CurrentVersion\Uninstall in HKEY_CURRENT_USER. The three methods
 * follow the same steps. Each opens that parent key and throws if it is absent. It then opens the
 * named subkey, or creates it when registering, and works on its values. The subkey is closed in a
 * finally block, and the using statement disposes the parent. RegisterUninstallProgram writes an
 * entry, GetUninstallKeyValues reads chosen values back with caller-supplied defaults, and
 * UnregisterUninstallProgram either removes the entry or rewrites chosen values.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace IXVITOR.Installer.Common.Utilities
{
    public class RegistryHelper
    {
        /// <summary>
        /// Builds a new dictionary with one entry for each key of the given dictionary, holding the
        /// registry value of that name; the given dictionary's value is the default when the name
        /// is missing. The parent key is opened read-only because nothing is written.
        /// </summary>
        public static Dictionary<string, string> GetUninstallKeyValues(string subKeyName, Dictionary<string, string> dictionary)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            using (var rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall", false))
            {
                if (rk == null)
                {
                    throw new Exception("Uninstall registry key not found.");
                }
                try
                {
                    RegistryKey skey = null;
                    try
                    {
                        skey = rk.OpenSubKey(subKeyName, false);
                        if (skey == null)
                        {
                            var regpath = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
                            throw new Exception("Unable to open uninstaller key '" + regpath + @"\" + subKeyName + "'");

                        }

                        foreach (var pair in dictionary)
                        {
                            // GetValue returns the stored object, so a value of a non-string kind,
                            // such as a DWORD, becomes null through the as cast. A missing
                            // "DisplayName" with default "x" yields "x".
                            var value = skey.GetValue(pair.Key, pair.Value) as string;
                            // Keys come from the input dictionary, so they are already unique and
                            // Add cannot meet a duplicate.
                            data.Add(pair.Key, value);
                        }
                    }
                    catch (Exception)
                    {
                        
                    }
                    finally
                    {
                        // Releases the subkey handle on every path, including when an exception
                        // was thrown after the subkey was opened.
                        if (skey != null)
                        {
                            skey.Close();
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(@"An error occurred writing uninstall information to the registry.  The service is fully installed but can only be uninstalled manually through the command line.", ex);
                }
            }
            return data;
        }

        /// <summary>
        /// Opens the parent with write access because both branches change the registry. With
        /// deleteSubKey true the whole entry is removed. With false the listed values are
        /// overwritten and the entry stays; a null dictionary then changes nothing.
        /// </summary>
        public static void UnregisterUninstallProgram(string subKeyName, bool deleteSubKey, Dictionary<string, string> dictionary = null)
        {
            using (var rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall", true))
            {
                if (rk == null)
                {
                    throw new Exception("Uninstall registry key not found.");
                }
                try
                {
                    RegistryKey skey = null;
                    try
                    {
                        // A missing entry needs no deleting; it is an error only when its values
                        // were to be rewritten.
                        skey = rk.OpenSubKey(subKeyName, true);
                        if (skey == null && deleteSubKey) return;
                        if (skey == null)
                        {
                            var regpath = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
                            throw new Exception("Unable to open uninstaller key '" + regpath + @"\" + subKeyName + "'");
                            
                        }
                        if (deleteSubKey)
                        {
                            // The entry is deleted through the parent key, not through skey; the
                            // handle in skey stays open until the finally block closes it.
                            rk.DeleteSubKey(subKeyName);
                        }
                        else
                        {
                            if (dictionary != null)
                            {
                                foreach (var pair in dictionary)
                                {
                                    skey.SetValue(pair.Key, pair.Value);
                                }
                            }
                        }
                        
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        if (skey != null)
                        {
                            skey.Close();
                        }

                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(@"An error occurred writing uninstall information to the registry.  The service is fully installed but can only be uninstalled manually through the command line.", ex);
                }
            }
        }

        /// <summary>
        /// Opens the entry if it exists and creates it otherwise. It then writes every pair as a
        /// value, replacing values of the same name and leaving other values untouched.
        /// </summary>
        public static void RegisterUninstallProgram(string subKeyName, Dictionary<string, string> dictionary)
        {
            using (var rk = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall", true))
            {
                if (rk == null)
                {
                    throw new Exception("Uninstall registry key not found.");
                }
                try
                {
                    RegistryKey skey = null;
                    try
                    {
                        skey = rk.OpenSubKey(subKeyName, true);
                        if (skey == null)
                        {
                            // The parent was opened with write access, so CreateSubKey can add the
                            // entry, and the SetValue calls below use the key it returns.
                            skey = rk.CreateSubKey(subKeyName);
                        }
                        if (skey == null)
                        {
                            var regpath = @"Software\Microsoft\Windows\CurrentVersion\Uninstall";
                            throw new Exception("Unable to create uninstaller '" + regpath + @"\" + subKeyName + "'");

                        }
                        foreach (var pair in dictionary)
                        {
                            // A string passed to SetValue is stored as a REG_SZ value.
                            skey.SetValue(pair.Key, pair.Value);
                        }
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        if (skey != null)
                        {
                            skey.Close();
                        }

                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(@"An error occurred writing uninstall information to the registry.  The service is fully installed but can only be uninstalled manually through the command line.", ex);
                }
            }
        }
    }
}
