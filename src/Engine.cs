/*
 * Connects the engine's native callbacks to this process. Init registers the Lua-to-native
 * dispatcher and the text box handler, then passes the supplied log and color callbacks to the
 * engine. Log and OnLogColor are console implementations of such callbacks.
 */
using Babe;
using System;
using System.Runtime.InteropServices;

namespace BabeEx
{
    public class Engine
    {
        /// <summary>
        /// Win32 calls that attach or release a console window so Console output becomes visible.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool AllocConsole();
        
        [DllImport("kernel32.dll")]
        public static extern bool FreeConsole();

        public static void Init(Action<string, byte[]> log, Action<RenderEvent, int> renderEvent, Action<int> color)
        {
            LuaEvent.Init();
            TextBox.Init();

            Babe.Engine.SetLogDelegate(new LogDelegate(log));
            Babe.Engine.SetLogColorDelegate(new LogColorDelegate(color));
        }

        #region 回调函数
        public static void Log(string tag, byte[] str)
        {
            // Each message is printed on one console line after a local timestamp in
            // year-month-day hour:minute:second form; the tag is not printed.
            string msg = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            Console.Write(msg);
            Console.Write(" ");
            Console.WriteLine(EncodingTranslate.UTF8ToUnicode(str));
        }

        public static void OnLogColor(int clr)
        {
            Console.WriteLine("color=" + clr);
        }

        public static void RenderEvent(Babe.RenderEvent evt, int iDrawingId)
        {
            switch (evt)
            {
                case Babe.RenderEvent.kSetup:
                    break;
                case Babe.RenderEvent.kDraw:
                    break;
                case Babe.RenderEvent.kDispose:
                    break;
                case Babe.RenderEvent.kRefresh:
                    break;
                default:
                    break;
            }
        }
        #endregion
    }

}
