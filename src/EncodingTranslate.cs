/*
 * Converts between .NET strings and the UTF-8 byte arrays the engine exchanges, and writes byte or
 * text data to files.
 */
using System;
using System.Text;
using System.IO;

namespace BabeEx
{
    public class EncodingTranslate
    {
        public static byte[] UnicodeToUTF8(string unicode)
        {
            return Encoding.UTF8.GetBytes(unicode);
        }

        public static string UTF8ToUnicode(byte[] utf8)
        {
            // 内存1023和1024的字符串在android上显示不全。
            if (utf8 != null)
            {
                string t = Encoding.UTF8.GetString(utf8);
                // Trailing NUL characters are removed, so the bytes for "ab" followed by two zero
                // bytes give "ab"; a null array gives an empty string, never null.
                return t.TrimEnd(new char[] { '\0' });
            }
            return "";
        }
        
        public static void SaveFile(String filePath, byte[] utf8Data)
        {
            // FileMode.Create replaces any existing file at the path; the bytes are written as
            // given.
            System.IO.FileStream  fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create);
            fs.Write(utf8Data, 0, utf8Data.Length);
            fs.Close();
        }

        public static void SaveFile(String filePath, string strData)
        {
            System.IO.FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create);
            // UnicodeEncoding makes the text overload write UTF-16 with a byte-order mark rather
            // than UTF-8.
            System.Text.UnicodeEncoding ue = new System.Text.UnicodeEncoding();
            StreamWriter sw = new StreamWriter(fs, ue);
            sw.Write(strData);
            sw.Close();
            fs.Close();
        }
    }
}
