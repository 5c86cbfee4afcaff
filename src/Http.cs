/*
 * Sends an HTTP POST described in the shared dictionary and delivers the response to Lua. Execute
 * reads the request id, plus the per-request URL, body, timeout and event name, on the calling
 * thread, then performs the request on a background task. When that task finishes, successfully or
 * not, it schedules ProcessResponse on the Lua thread. ProcessResponse writes the step, error
 * flag, status code and body under the request's group and calls the matching Lua event. The
 * public fields carry state between the task and ProcessResponse, so one instance serves one
 * request.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace BabeEx
{
    class Http
    {
        /// <summary>
        /// Request step values; this code only ever writes HTTP_REQUEST_FINISH.
        /// </summary>
        public const int HTTP_REQUEST_NONE = 0;
        public const int HTTP_REQUEST_CREATE = 1;
        public const int HTTP_REQUEST_RUNNING = 2;
        public const int HTTP_REQUEST_FINISH = 3;

        public const string kHttpRequestExecute = "http_request_execute";
        public const string kHttpResponse = "http_response";
        public const string kResponseEvent = "event_http_response";
        public const string kResponseEventPrefix = "event_http_response_";
        public const string kId = "id";
        public const string kStep = "step";
        public const string kUrl = "url";
        public const string kHeader = "header";
        public const string kData = "data";
        public const string kTimeout = "timeout";
        public const string kEvent = "event";
        public const string kAbort = "abort";
        public const string kError = "error";
        public const string kCode = "code";
        public const string kRet = "ret";


        public int id;
        public string url;
        public string data;
        public int timeOut;
        public string evt;
        public int abort;

        /// <summary>
        /// error is 0 on success and 1 when any exception occurs; code starts at 201 and keeps that
        /// value if no response was received.
        /// </summary>
        public int error = 0;
        public int code = (int)HttpStatusCode.Created;
        public string ret = "";

        static string GetDictName(int id)
        {
            // Id 12 gives the group name "http_request_12".
            return "http_request_" + id;
        }

        public void Execute()
        {
            id = Babe.Dict.dict_get_int(kHttpRequestExecute, kId, 0);
            if (id <= 0)
            {
                //没有请求
                return;
            }

            string strDictName = GetDictName(id);
            evt = EncodingTranslate.UTF8ToUnicode(Babe.Dict.dict_get_string(strDictName, kEvent));
            timeOut = Babe.Dict.dict_get_int(strDictName, kTimeout, 0);
            url = EncodingTranslate.UTF8ToUnicode(Babe.Dict.dict_get_string(strDictName, kUrl));
            // An empty URL ends the call without starting a request or notifying Lua.
            if (url == null || url.Length < 1)
            {
                return;
            }
            data = EncodingTranslate.UTF8ToUnicode(Babe.Dict.dict_get_string(strDictName, kData));

            if (timeOut < 1000)
                timeOut = 1000;

            Task.Factory.StartNew(() =>
            {
                try
                {
                    HttpWebRequest request = HttpWebRequest.CreateHttp(url);
                    request.Method = "POST";
                    request.UserAgent = "Mozilla/5.0 (iPhone; U; CPU like Mac OS X; en) AppleWebKit/420+ (KHTML, like Gecko) Version/3.0 Mobile/1C28 Safari/419.3";
                    request.Headers.Add("Accept-Encoding:UTF-8");
                    request.ServicePoint.Expect100Continue = false;  //ps4 http链接头字段支持Expect
                    request.KeepAlive = false;
                    request.Accept = "*/*";
                    
                    // The header key holds a count, and each header is a separate string stored
                    // under that key plus its index, so a count of 2 reads "header0" and
                    // "header1". Headers.Add expects each one as "Name:Value", and empty entries
                    // are skipped.
                    int iHeader = Babe.Dict.dict_get_int(strDictName, kHeader, 0);
                    if (iHeader > 0)
                    {
                        for (int i = 0; i < iHeader; i++)
                        {
                            string httpHeader = EncodingTranslate.UTF8ToUnicode(Babe.Dict.dict_get_string(strDictName, kHeader + i));
                            if (httpHeader != null && httpHeader.Length > 0)
                            {
                                request.Headers.Add(httpHeader);
                            }
                        }
                    }

                    // A non-empty body is sent as a form-encoded UTF-8 payload with an exact
                    // Content-Length; otherwise the length is set to 0 for an empty POST.
                    if (data.Length > 0)
                    {
                        byte[] sendData = Encoding.UTF8.GetBytes(data);
                        request.ContentLength = sendData.Length;
                        request.ContentType = "application/x-www-form-urlencoded";
                        Stream stream = request.GetRequestStream();
                        stream.Write(sendData, 0, sendData.Length);
                        stream.Close();
                    }
                    else
                    {
                        request.ContentLength = 0;
                    }
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                    // The body is read only for status 200; any other status that reaches this
                    // point leaves ret empty and shows up only through code. GetResponse throws
                    // WebException for error statuses, so those land in the catch instead.
                    if (HttpStatusCode.OK == response.StatusCode)
                    {
                        Stream myResponseStream = response.GetResponseStream();
                        StreamReader myStreamReader = new StreamReader(myResponseStream);
                        ret = myStreamReader.ReadToEnd();
                        myStreamReader.Close();
                        myResponseStream.Close();
                    }
                    code = (int)response.StatusCode;
                    response.Close();

                }
                catch(Exception)
                {
                    ret = "";
                    error = 1;    
                }

                // The dictionary writes and the Lua call are deferred to the Lua thread instead of
                // running on this task.
                Babe.Lua.RunOnLuaThread(ProcessResponse);
            });
        }
        
        public void ProcessResponse()
        {
            string strDictName = GetDictName(id);

            Babe.Dict.dict_set_int(kHttpResponse, kId, id);

            Babe.Dict.dict_set_int(strDictName, kStep, HTTP_REQUEST_FINISH);
            Babe.Dict.dict_set_int(strDictName, kError, error);
            Babe.Dict.dict_set_int(strDictName, kCode, code);

            if (ret == null)
                ret = "";
            Babe.Dict.dict_set_string(strDictName, kRet, EncodingTranslate.UnicodeToUTF8(ret));

            // Call Lua!
            string strKeyEvent = null;
            // With no event name, the generic "event_http_response" fires; an event of "login"
            // fires "event_http_response_login" instead.
            if (evt == null || evt.Length == 0)
            {
                strKeyEvent = kResponseEvent;
            }
            else
            {
                strKeyEvent = kResponseEventPrefix + evt;
            }

            Babe.Lua.CallLua(strKeyEvent);
        }
    }
}
