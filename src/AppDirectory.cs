/*
 * Creates the directory whose path the caller stored in the shared dictionary, then writes 0 for
 * success or -1 for failure back into the same group so the caller can read the outcome after the
 * call returns.
 */
using System;
using System.IO;

namespace BabeEx
{
    class AppDirectory
    {
        const string kDirPath = "dirPath";
        const string kDirGroup = "dirGroup";
        const string kDirRet = "dirRet";

        private static int ret = -1;
        
        private static string dirPath;

        public static void CreateDirectory()
        {
            // The path is read fresh on every call, so the caller must set it in the group before
            // invoking.
            dirPath = EncodingTranslate.UTF8ToUnicode(Babe.Dict.dict_get_string(kDirGroup, kDirPath));

            try
            {
                // Directory.CreateDirectory builds any missing parent folders and succeeds without
                // change when the folder already exists.
                DirectoryInfo dir = Directory.CreateDirectory(dirPath);
                if (!dir.Exists)
                {
                    dir.Create();
                }
                ret = 0;
            }
            catch (UnauthorizedAccessException e)
            {
                Engine.Log("ERROR", EncodingTranslate.UnicodeToUTF8(e.ToString()));
                ret = -1;
            }
            catch (ArgumentException e)
            {
                Engine.Log("ERROR", EncodingTranslate.UnicodeToUTF8(e.ToString()));
                ret = -1;
            }
            catch (DirectoryNotFoundException e)
            {
                Engine.Log("ERROR", EncodingTranslate.UnicodeToUTF8(e.ToString()));
                ret = -1;
            }
            catch (NotSupportedException e)
            {
                Engine.Log("ERROR", EncodingTranslate.UnicodeToUTF8(e.ToString()));
                ret = -1;
            }
            catch (IOException e)
            {
                Engine.Log("ERROR", EncodingTranslate.UnicodeToUTF8(e.ToString()));
                ret = -1;
            }
            
            // Reached after success or after any of the caught exceptions; an exception of another
            // type skips this write.
            Babe.Dict.dict_set_int(kDirGroup, kDirRet, ret);
        }
    }
}
