/*
 * Fetches the URL of the pending request into a local file, then reports through the shared
 * dictionary and the "event_HttpDownloadImage_response" Lua event. Execute takes the request id
 * from the execute group and reads the URL and destination path from the group named after that id
 * before starting an asynchronous download. ProcessResponse publishes the id, the error flag and
 * the result text, then calls Lua. It runs from the completion handler, or immediately if starting
 * the download throws one of the caught exceptions. The fields carry one request's state, so each
 * request uses its own instance.
 */
using System;

namespace BabeEx
{
    class AppHttpDownloadImage
    {
        const string kRequestExecute = "request_execute";
        const string kResponse = "response";
        const string kResponseEvent = "event_HttpDownloadImage_response";
        const string kId = "id";
        const string kUrl = "url";
        const string kFilePath = "filePath";
        const string kTimeout = "timeout";
        const string kRet = "ret";
        const string kError = "error";

        /// <summary>
        /// Values stored under the request's error key: 1 means the file arrived, -1 means it did
        /// not.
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
            // Request id 3 gives the group name "request_3".
            return "request_" + id;
        }

        public void Execute()
        {
            error = kResultSuccess;

            id = Babe.Dict.dict_get_int(kRequestExecute, kId, 0);
            if (id <= 0)
            {
                //没有请求
                return;
            }

            string strDictName = GetDictName(id);

            urlStr = EncodingTranslate.UTF8ToUnicode(Babe.Dict.dict_get_string(strDictName, kUrl));
            filePath = EncodingTranslate.UTF8ToUnicode(Babe.Dict.dict_get_string(strDictName, kFilePath));
            timeout = Babe.Dict.dict_get_int(strDictName, kTimeout, 0);
            // Without a URL, no response is published and no Lua event fires.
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
                // DownloadFileCompleted reports a failed transfer through e.Error; the result text
                // is empty on both paths, so the error key alone distinguishes success.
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

            // The id goes into the shared response group first, which lets the Lua handler find
            // which request group to read.
            Babe.Dict.dict_set_int(kResponse, kId, id);

            Babe.Dict.dict_set_int(strDictName, kError, error);
            Babe.Dict.dict_set_string(strDictName, kRet, EncodingTranslate.UnicodeToUTF8(ret));

            // Call Lua!
            Babe.Lua.CallLua(kResponseEvent);
        }

        string ret = "";
    }


}
