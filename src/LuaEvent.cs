/*
 * Lets Lua call named native actions. Init creates the shared instance and registers CallFunc with
 * the engine. CallFunc looks up the requested name among this class's public static methods by
 * reflection and invokes it. Each HTTP action creates a fresh worker object, so concurrent
 * requests do not share fields.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace BabeEx
{
    public class LuaEvent
    {
        static LuaEvent _instance = null;
        public static LuaEvent Instance
        {
            get 
            { 
                if (_instance == null)
                {
                    _instance = new LuaEvent();
                }
                return _instance;
            }
        }

        public static void Init()
        {
            LuaEvent ins = Instance;
            Babe.Lua.SetCallNativeDelegate(new Babe.CallNativeDelegate(CallFunc));
        }

        static void CallFunc(string funcName)
        {
            // Matching is by exact, case-sensitive name, so Lua sending "HttpPost" runs HttpPost;
            // an unknown name is ignored silently.
            MethodInfo mi = Instance.GetType().GetMethod(funcName, BindingFlags.Public | BindingFlags.Static | BindingFlags.InvokeMethod);            
            if (mi == null)
            {                
                return;
            }
            try
            {   
                // The methods take no arguments; any input they need comes from the shared
                // dictionary.
                mi.Invoke(Instance, null);
            }
            catch(Exception ex)
            {
                // Exceptions from Invoke arrive wrapped in TargetInvocationException, so the
                // native's own error is the inner exception's message.
                MessageBox.Show(string.Format("回调函数{0}出错：{1}", funcName, (ex.InnerException ?? ex).Message));
            }
        }

        /// <summary>
        /// Any public static parameterless method added here becomes callable from Lua by its name.
        /// </summary>
        public static void HttpDownAddReadFile()
        {
            DownAddReadFile download = new DownAddReadFile();
            download.Execute();
        }

        public static void HttpDownloadImage()
        {
            AppHttpDownloadImage download = new AppHttpDownloadImage();
            download.Execute();
        }

        public static void HttpDownloadFile()
        {
            AppHttpDownloadFile download = new AppHttpDownloadFile();
            download.Execute();
        }

        public static void CreateDirectory()
        {
            AppDirectory.CreateDirectory();
        }

        public static void HttpPost()
        {
            Http httpPost = new Http();
            httpPost.Execute();
        }
    }
}
