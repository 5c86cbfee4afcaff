// A stand-in for the engine's managed API: runs a game script with MoonSharp and gives it the
// engine's globals.
using MoonSharp.Interpreter;
using System;
using System.Text;
using System.Threading;

namespace Babe
{
    public static class Lua
    {
        static Script script;
        static SynchronizationContext luaContext;
        static CallNativeDelegate callNative;

        public static void SetCallNativeDelegate(CallNativeDelegate d)
        {
            callNative = d;
        }

        /// <summary>
        /// Calls the script's global function of that name, where the script defines one.
        /// </summary>
        public static void CallLua(string name, params DynValue[] args)
        {
            DynValue func = script.Globals.Get(name);
            if (func.Type == DataType.Function)
            {
                script.Call(func, args);
            }
        }

        /// <summary>
        /// Runs the action later on the script's thread.
        /// </summary>
        public static void RunOnLuaThread(Action action)
        {
            luaContext.Post(state => action(), null);
        }

        public static void DoFile(string path)
        {
            luaContext = SynchronizationContext.Current ?? new SynchronizationContext();
            script = new Script();
            script.Options.DebugPrint = text => Engine.log("INFO", Encoding.UTF8.GetBytes(text));
            script.Globals["dict_get_int"] = (Func<string, string, int, int>)Dict.dict_get_int;
            script.Globals["dict_get_string"] = (Func<string, string, string>)((group, key) =>
            {
                byte[] value = Dict.dict_get_string(group, key);
                return value == null ? null : Encoding.UTF8.GetString(value);
            });
            script.Globals["dict_set_int"] = (Action<string, string, int>)Dict.dict_set_int;
            script.Globals["dict_set_string"] = (Action<string, string, string>)((group, key, value) =>
                Dict.dict_set_string(group, key, Encoding.UTF8.GetBytes(value)));
            script.Globals["call_native"] = (Action<string>)(name => callNative(name));
            script.Globals["show_textbox"] = (Action<string, string, int, int, int, int>)((text, title, inputMode, inputFlag, returnType, maxLen) =>
                Engine.textBox(true, Encoding.UTF8.GetBytes(text), title, inputMode, inputFlag, returnType, maxLen));
            script.Globals["log_color"] = (Action<int>)(clr => Engine.logColor(clr));
            script.DoFile(path);
        }
    }
}
