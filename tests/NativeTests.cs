/*
 * Drives natives the way a script does. A test stores a request under a group named after its id,
 * puts the id in the execute group and calls the native by name. It then waits until the script's
 * event handler sets a flag in group 't'. HttpPost, HttpDownAddReadFile and the two downloads are
 * each checked for success and failure against a local Server. CreateDirectory and an unknown
 * native name are checked too.
 */
using System.IO;
using Xunit;
using static BabeEx.Tests.StartTests;

namespace BabeEx.Tests
{
    public class NativeTests
    {
        [Fact]
        public void HttpPostSendsDataAndHeaderAndAnswersWithNamedEvent()
        {
            using (Server server = new Server("answer"))
            {
                // The handler name is built from the request's 'event' value, so 'login' is
                // answered by event_http_response_login. The handler reads the answered id from
                // group 'http_response', so each post sets its own flag, post1 or post2. A header
                // count of 1 with header0 "X-Test:yes" is expected to arrive as header X-Test with
                // value "yes".
                RunScript("function event_http_response_login() dict_set_int('t', 'post' .. dict_get_int('http_response', 'id', 0), 1) end\n" +
                    "function post(id, url)\n" +
                    "    dict_set_int('http_request_execute', 'id', id)\n" +
                    "    dict_set_string('http_request_' .. id, 'url', url)\n" +
                    "    dict_set_string('http_request_' .. id, 'data', 'a=é')\n" +
                    "    dict_set_int('http_request_' .. id, 'header', 1)\n" +
                    "    dict_set_string('http_request_' .. id, 'header0', 'X-Test:yes')\n" +
                    "    dict_set_string('http_request_' .. id, 'event', 'login')\n" +
                    "    call_native('HttpPost')\n" +
                    "end\n" +
                    "post(1, '" + server.Url + "')\n" +
                    "post(2, '" + server.Url + "missing')\n");

                // The answers arrive asynchronously, so WaitFor pumps window messages until both
                // handlers have run.
                WaitFor(() => Babe.Dict.dict_get_int("t", "post1", 0) == 1 && Babe.Dict.dict_get_int("t", "post2", 0) == 1);
                // Server records only requests that are not for /missing, so the body and header
                // come from post 1. The "é" must survive as UTF-8 through the request.
                Assert.Equal("a=é", server.RequestBody);
                Assert.Equal("yes", server.RequestHeader);
                // A successful post is expected to leave step 3, error 0, the HTTP code and the
                // body bytes in 'ret'.
                Assert.Equal(3, Babe.Dict.dict_get_int("http_request_1", "step", 0));
                Assert.Equal(0, Babe.Dict.dict_get_int("http_request_1", "error", -1));
                Assert.Equal(200, Babe.Dict.dict_get_int("http_request_1", "code", 0));
                Assert.Equal("answer", EncodingTranslate.UTF8ToUnicode(Babe.Dict.dict_get_string("http_request_1", "ret")));
                // For HttpPost a 404 gives error 1, while success gives 0. The download natives
                // below use 1 for success instead.
                Assert.Equal(1, Babe.Dict.dict_get_int("http_request_2", "error", 0));
            }
        }

        [Fact]
        public void HttpDownAddReadFileGivesBodyAsTextOrError()
        {
            using (Server server = new Server("héllo"))
            {
                // Request 13 is stored by the script but started from C# without call_native. Its
                // invalid URL checks the failure path of a direct call.
                RunScript("function event_downAddReadFile_response() dict_set_int('t', 'read' .. dict_get_int('response', 'id', 0), 1) end\n" +
                    "dict_set_int('request_execute', 'id', 11)\n" +
                    "dict_set_string('request_11', 'url', '" + server.Url + "')\n" +
                    "call_native('HttpDownAddReadFile')\n" +
                    "dict_set_int('request_execute', 'id', 12)\n" +
                    "dict_set_string('request_12', 'url', '" + server.Url + "missing')\n" +
                    "call_native('HttpDownAddReadFile')\n" +
                    "dict_set_string('request_13', 'url', 'not a url')\n");
                Babe.Dict.dict_set_int("request_execute", "id", 13);
                LuaEvent.HttpDownAddReadFile();

                WaitFor(() => Babe.Dict.dict_get_int("t", "read11", 0) == 1 && Babe.Dict.dict_get_int("t", "read12", 0) == 1);
                // read13 has no wait of its own. It is checked only after WaitFor has pumped
                // messages for 11 and 12.
                Assert.Equal(1, Babe.Dict.dict_get_int("t", "read13", 0));
                Assert.Equal(-1, Babe.Dict.dict_get_int("request_13", "error", 0));
                // For HttpDownAddReadFile, error 1 means success and the body is put in 'ret' as
                // UTF-8 bytes.
                Assert.Equal(1, Babe.Dict.dict_get_int("request_11", "error", 0));
                Assert.Equal("héllo", EncodingTranslate.UTF8ToUnicode(Babe.Dict.dict_get_string("request_11", "ret")));
                Assert.Equal(-1, Babe.Dict.dict_get_int("request_12", "error", 0));
                // A 404 gives error -1. Since UTF8ToUnicode turns null into "", this passes
                // whether 'ret' is empty or was never set.
                Assert.Equal("", EncodingTranslate.UTF8ToUnicode(Babe.Dict.dict_get_string("request_12", "ret")));
            }
        }

        /// <summary>
        /// Each download names its own event. HttpDownloadImage answers
        /// event_HttpDownloadImage_response, while HttpDownloadFile shares
        /// event_downAddReadFile_response. The failing request uses id + 100, for example 121 for
        /// id 21.
        /// </summary>
        [Theory]
        [InlineData("HttpDownloadImage", "event_HttpDownloadImage_response", 21)]
        [InlineData("HttpDownloadFile", "event_downAddReadFile_response", 22)]
        public void DownloadWritesServedBytesToFilePath(string native, string evt, int id)
        {
            string filePath = Path.GetTempFileName();
            using (Server server = new Server("bytes"))
            {
                RunScript("function " + evt + "() dict_set_int('t', 'down' .. dict_get_int('response', 'id', 0), 1) end\n" +
                    "dict_set_int('request_execute', 'id', " + id + ")\n" +
                    "dict_set_string('request_" + id + "', 'url', '" + server.Url + "')\n" +
                    "dict_set_string('request_" + id + "', 'filePath', [[" + filePath + "]])\n" +
                    "call_native('" + native + "')\n" +
                    "dict_set_string('request_" + (id + 100) + "', 'url', 'not a url')\n");
                Babe.Dict.dict_set_int("request_execute", "id", id + 100);
                // Reflection calls the public static native by name with no arguments, as
                // call_native would, for the bad-URL request.
                typeof(LuaEvent).GetMethod(native).Invoke(null, null);

                // Only the good request is waited for; the bad one's flag and error -1 are checked
                // afterwards.
                WaitFor(() => Babe.Dict.dict_get_int("t", "down" + id, 0) == 1);
                Assert.Equal(1, Babe.Dict.dict_get_int("request_" + id, "error", 0));
                Assert.Equal("bytes", File.ReadAllText(filePath));
                Assert.Equal(1, Babe.Dict.dict_get_int("t", "down" + (id + 100), 0));
                Assert.Equal(-1, Babe.Dict.dict_get_int("request_" + (id + 100), "error", 0));
            }
        }

        [Fact]
        public void CreateDirectoryThatFailsGivesMinusOne()
        {
            // An empty directory path must fail, and dirRet is expected to go from 7 to -1.
            RunScript("dict_set_string('dirGroup', 'dirPath', '')\n" +
                "dict_set_int('dirGroup', 'dirRet', 7)\n" +
                "call_native('CreateDirectory')\n");

            Assert.Equal(-1, Babe.Dict.dict_get_int("dirGroup", "dirRet", 7));

            // A file already stands at the path.
            Babe.Dict.dict_set_string("dirGroup", "dirPath", EncodingTranslate.UnicodeToUTF8(Path.GetTempFileName()));
            Babe.Dict.dict_set_int("dirGroup", "dirRet", 0);
            // GetTempFileName has created a file at dirPath, so making a directory there is
            // expected to fail with -1.
            LuaEvent.CreateDirectory();
            Assert.Equal(-1, Babe.Dict.dict_get_int("dirGroup", "dirRet", 0));
        }

        [Fact]
        public void UnknownNativeIsIgnored()
        {
            // The second line runs only if call_native returns normally for a name it does not
            // know.
            RunScript("call_native('NoSuchNative')\n" +
                "dict_set_int('t', 'afterUnknown', 1)\n");

            Assert.Equal(1, Babe.Dict.dict_get_int("t", "afterUnknown", 0));
        }
    }
}
