/*
 * Downloads the URL named by the pending request into a local file and reports the outcome through
 * the shared dictionary and a Lua event. Execute reads the request id from the execute group,
 * loads the URL and target path from that request's own group, and starts an asynchronous
 * download. ProcessResponse then writes the error flag and result text under the request and
 * raises the Lua event, either from the completion callback or at once when starting the download
 * throws. The fields hold one request's state, so each request uses its own instance.
 */
using System;

namespace BabeEx
{
    class AppHttpDownloadFile
    {
        const string kRequestExecute = "request_execute";
        const string kResponse = "response";
        const string kResponseEvent = "event_downAddReadFile_response";
        const string kId = "id";
        const string kUrl = "url";
        const string kFilePath = "filePath";
        const string kTimeout = "timeout";
        const string kRet = "ret";
        const string kError = "error";

        /// <summary>
        /// Error codes written under the request: 1 for success, -1 for failure.
        /// </summary>
        const int kResultSuccess = 1;
        const int kResultError = -1;

        int id;
        string urlStr;
        string filePath;
        int error;
        int timeout;

        static string GetDictName(int id)
        {
            // For example, id 7 maps to the group "request_7".
            return "request_" + id;
        }

        public void Execute()
        {
            error = kResultSuccess;

            id = Babe.Dict.dict_get_int(kRequestExecute, kId, 0);
            // An id of 0, the default when none is set, means there is nothing to do.
            if (id <= 0)
            {
                //没有请求
                return;
            }

            string strDictName = GetDictName(id);

            urlStr = EncodingTranslate.UTF8ToUnicode(Babe.Dict.dict_get_string(strDictName, kUrl));
            filePath = EncodingTranslate.UTF8ToUnicode(Babe.Dict.dict_get_string(strDictName, kFilePath));
            timeout = Babe.Dict.dict_get_int(strDictName, kTimeout, 0);
            // An empty URL returns without writing a response or raising the Lua event.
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
                // The handler runs after the file is written or the transfer fails; ret stays
                // empty in both cases, so only the error flag tells them apart.
                webClient.DownloadFileCompleted += (sender, e) =>
                {
                    if (e.Error != null)
                    {
                        error = kResultError;
                        ret = "";
                    }
                    Engine.Log("INFO", EncodingTranslate.UnicodeToUTF8(ret));
                    ProcessResponse();
                };
                webClient.DownloadFileAsync(new Uri(urlStr), filePath);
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
            catch (System.InvalidOperationException ex)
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
            Babe.Dict.dict_set_string(strDictName, kRet, EncodingTranslate.UnicodeToUTF8(ret));

            // Call Lua!
            Babe.Lua.CallLua(kResponseEvent);
        }

        string ret = "";
    }


}
