// A stand-in for the engine's managed API: the callbacks that the platform side registers.
using MoonSharp.Interpreter;
using System.Text;

namespace Babe
{
    public static class Engine
    {
        internal static TextBoxDelegate textBox;
        internal static LogDelegate log;
        internal static LogColorDelegate logColor;

        public static void SetTextBoxDelegate(TextBoxDelegate d)
        {
            textBox = d;
        }

        public static void SetLogDelegate(LogDelegate d)
        {
            log = d;
        }

        public static void SetLogColorDelegate(LogColorDelegate d)
        {
            logColor = d;
        }

        /// <summary>
        /// Hands the text box's answer to the script's OnTextBoxClosed(text, ret), where it has one.
        /// </summary>
        public static void OnTextBoxClosed(byte[] text, int ret)
        {
            Lua.CallLua("OnTextBoxClosed", DynValue.NewString(Encoding.UTF8.GetString(text)), DynValue.NewNumber(ret));
        }
    }
}
