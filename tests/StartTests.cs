/*
 * Holds the helpers the other test classes import with "using static": RunScript starts the engine
 * and a script, and WaitFor pumps messages until a condition holds. Server answers HTTP requests
 * locally. Dict, the Lua script and the console are static and shared, so parallel test runs are
 * turned off for the whole assembly.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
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
            // This is the same Init call that Program.Main makes before running a script.
            Engine.Init(Engine.Log, Engine.RenderEvent, Engine.OnLogColor);
            // Creating a Control installs the WinForms SynchronizationContext on this thread.
            // Lua.DoFile captures it, so work posted through RunOnLuaThread goes to this thread's
            // message queue, which WaitFor pumps. Without the form, DoFile would fall back to a
            // plain SynchronizationContext that posts to the thread pool.
            new Form();
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lua");
            File.WriteAllText(path, lua);
            // DoFile builds a new Script each time, so no globals carry over between tests. Dict
            // keeps its values, which is why tests use their own ids and keys.
            Babe.Lua.DoFile(path);
        }

        /// <summary>
        /// Pumps the window's messages until done holds, for ten seconds at most.
        /// </summary>
        internal static void WaitFor(Func<bool> done)
        {
            // done is checked before each pump. At most 1000 rounds of 10 ms give the ten seconds,
            // plus the time spent handling messages.
            for (int i = 0; i < 1000 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // If the condition never held, this final check fails the test.
            Assert.True(done());
        }

        [Fact]
        public void ScriptCreatesDirectoryThroughNative()
        {
            // The two nested folders under a fresh GUID folder mean the native must create missing
            // parent directories too.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "a", "b");
            RunScript("dict_set_string('dirGroup', 'dirPath', [[" + dir + "]])\n" +
                "dict_set_int('dirGroup', 'dirRet', 7)\n" +
                "call_native('CreateDirectory')\n");

            Assert.True(Directory.Exists(dir));
            Assert.Equal(0, Babe.Dict.dict_get_int("dirGroup", "dirRet", 7));
        }
    }

    /// <summary>
    /// Answers on 127.0.0.1 with the body given, or 404 for /missing, and keeps the last other request.
    /// </summary>
    sealed class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly string Url;
        public string RequestBody;
        public string RequestHeader;

        public Server(string body)
        {
            // Binding to port 0 lets the system pick a free port. That port is read and released
            // so HttpListener can take it.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            Task.Run(() =>
            {
                while (true)
                {
                    // GetContext throws once Dispose closes the listener, and that ends this
                    // loop's task.
                    HttpListenerContext context = listener.GetContext();
                    byte[] data = Encoding.UTF8.GetBytes(body);
                    // Every answer carries the same body. Only the status changes, 404 for
                    // /missing and 200 otherwise.
                    context.Response.StatusCode = 404;
                    if (context.Request.Url.AbsolutePath != "/missing")
                    {
                        // These fields are written on the server task and read by the test after
                        // WaitFor.
                        RequestBody = new StreamReader(context.Request.InputStream).ReadToEnd();
                        RequestHeader = context.Request.Headers["X-Test"];
                        context.Response.StatusCode = 200;
                    }
                    context.Response.OutputStream.Write(data, 0, data.Length);
                    context.Response.Close();
                }
            });
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
