using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BabeEx;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BabeEx.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Starts the engine as Program does and runs the script in a temp file.
        /// </summary>
        internal static void RunScript(string lua)
        {
            Engine.Init(Engine.Log, Engine.RenderEvent, Engine.OnLogColor);
            new Form();
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lua");
            File.WriteAllText(path, lua);
            Babe.Lua.DoFile(path);
        }

        [Fact]
        public void ScriptCreatesDirectoryThroughNative()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "a", "b");
            RunScript("dict_set_string('dirGroup', 'dirPath', [[" + dir + "]])\n" +
                "dict_set_int('dirGroup', 'dirRet', 7)\n" +
                "call_native('CreateDirectory')\n");

            Assert.True(Directory.Exists(dir));
            Assert.Equal(0, Babe.Dict.dict_get_int("dirGroup", "dirRet", 7));
        }
    }
}
