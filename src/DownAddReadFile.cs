/*
 * Downloads a URL into memory, decodes the body as UTF-8 text and hands it to Lua. Execute reads
 * the request id and that request's URL from the shared dictionary and starts an asynchronous
 * download. The completion handler stores the decoded body, or empty text with -1 on failure.
 * ProcessResponse then writes the id, the error flag and the body back before raising the response
 * event. ProcessResponse also runs directly when starting the download throws.
 */
using System;
using System.Text;

namespace BabeEx
{
    class DownAddReadFile
    {
        const string kRequestExecute = "request_execute";
        const string kResponse = "response";
        const string kResponseEvent = "event_downAddReadFile_response";
        const string kId = "id";
        const string kUrl = "url";
        const string kTimeout = "timeout";
        const string kRet = "ret";
        const string kError = "error";

        /// <summary>
        /// Error key values: 1 on success, -1 on failure.
        /// </summary>
        const int kResultSuccess = 1;
        const int kResultError = -1;

        int id;
        string urlStr;
        int error;
        int timeout;

        static string GetDictName(int id)
        {
            return "request_" + id;
        }

        public void Execute()
        {
            error = kResultSuccess;

            id = Babe.Dict.dict_get_int(kRequestExecute, kId, 0);
            // A missing id reads as 0 and ends the call with nothing written.
            if (id <= 0)
            {
                //没有请求
                return;
            }

            string strDictName = GetDictName(id);

            urlStr = EncodingTranslate.UTF8ToUnicode(Babe.Dict.dict_get_string(strDictName, kUrl));
            timeout = Babe.Dict.dict_get_int(strDictName, kTimeout, 0);
            // An empty URL likewise ends the call before any response is written.
            if (urlStr == null || urlStr.Length < 1)
            {
                error = kResultError;
                ret = "";
                return;
            }
            if (timeout < 1000)
                timeout = 1000;
            
            try
            {
                System.Net.WebClient webClient = new System.Net.WebClient();
                
                webClient.DownloadDataCompleted += (sender, e) =>
                {
                    if (e.Error == null)
                    {
                        // e.Result holds the whole body; bytes that are not valid UTF-8 decode to
                        // replacement characters rather than throwing.
                        ret = System.Text.Encoding.UTF8.GetString(e.Result);
                    }
                    else
                    {
                        error = kResultError;
                        ret = "";
                    }
                    // The full body is logged as well as returned, so large downloads produce
                    // equally large log entries.
                    Engine.Log("INFO", EncodingTranslate.UnicodeToUTF8(ret));
                    ProcessResponse();
                };
                
                webClient.DownloadDataAsync(new Uri(urlStr));
            }
            catch (System.UriFormatException ex)
            {
                Engine.Log("ERROR", EncodingTranslate.UnicodeToUTF8(ex.ToString()));
                error = kResultError;
                ret = "";
                ProcessResponse();
            }
            catch (System.ArgumentNullException ex)
            {
                Engine.Log("ERROR", EncodingTranslate.UnicodeToUTF8(ex.ToString()));
                error = kResultError;
                ret = "";
                ProcessResponse();
            }
            catch (System.Net.WebException ex)
            {
                Engine.Log("ERROR", EncodingTranslate.UnicodeToUTF8(ex.ToString()));
                error = kResultError;
                ret = "";
                ProcessResponse();
            }
        }

        void ProcessResponse()
        {
            string strDictName = GetDictName(id);

            Babe.Dict.dict_set_int(kResponse, kId, id);

            Babe.Dict.dict_set_int(strDictName, kError, error);
            // The body is converted back to UTF-8 bytes because the dictionary setter takes the
            // byte form.
            Babe.Dict.dict_set_string(strDictName, kRet, EncodingTranslate.UnicodeToUTF8(ret));

            // Call Lua!
            Babe.Lua.CallLua(kResponseEvent);
        }

        string ret = "";
    }


}
