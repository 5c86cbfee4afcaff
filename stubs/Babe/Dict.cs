// A stand-in for the engine's managed API: the dictionary that scripts and natives share.
using System.Collections.Generic;

namespace Babe
{
    /// <summary>
    /// Values stored by group and key. Locked, as natives read it from worker tasks.
    /// </summary>
    public static class Dict
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static string GetKey(string group, string key)
        {
            return group + "\n" + key;
        }

        public static int dict_get_int(string group, string key, int defaultValue)
        {
            lock (values)
            {
                object value;
                if (values.TryGetValue(GetKey(group, key), out value) && value is int)
                {
                    return (int)value;
                }
                return defaultValue;
            }
        }

        /// <summary>
        /// The stored bytes, or null where none are stored.
        /// </summary>
        public static byte[] dict_get_string(string group, string key)
        {
            lock (values)
            {
                object value;
                values.TryGetValue(GetKey(group, key), out value);
                return value as byte[];
            }
        }

        public static void dict_set_int(string group, string key, int value)
        {
            lock (values)
            {
                values[GetKey(group, key)] = value;
            }
        }

        public static void dict_set_string(string group, string key, byte[] value)
        {
            lock (values)
            {
                values[GetKey(group, key)] = value;
            }
        }
    }
}
