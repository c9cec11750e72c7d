/*
 * Reads one value of SubKey under BaseRegistryKey as a string, giving null when either the key or
 * the value is missing.
 */
using Microsoft.Win32;

namespace Utility.ModifyRegistry
{
    public class ModifyRegistry
    {
        public RegistryKey BaseRegistryKey { get; set; }
        public string SubKey { get; set; }

        public string Read(string KeyName)
        {
            // The using closes the opened key on every return path, including both null returns.
            using (RegistryKey sk = BaseRegistryKey.OpenSubKey(SubKey))
            {
                if (sk == null)
                {
                    return null;
                }

                object value = sk.GetValue(KeyName);

                if (value == null)
                {
                    return null;
                }

                return value.ToString();
            }
        }
    }
}
