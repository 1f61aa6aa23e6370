/*
 * Posts one TEA message as JSON over HTTP and reports whether the server accepted every event in
 * it. TryUpload serializes the message, sends it, and maps the HTTP status to a result. Only a 200
 * reply whose body carries the expected message text and an event count equal to the number sent
 * returns true. A 429 also sets isThrottled; the other listed statuses are logged and return
 * false, and any unlisted status throws. ReadResponse reads the reply body for the 200 case.
 */
using System;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using log4net;
using SyvoNor.Utils;

namespace Internal
{
    internal static class EventUploader
    {
        private const String EventUrl = "http://mcs.snssdk.com/v2/event/json";
        private const String RequestMethod = "POST";
        private const String JsonContentType = "application/json";
        private const String AppKeyHeader = "X-MCS-AppKey";
        private const String AppKey = "YOUR_APP_KEY";
        private static readonly ILog Log = LogManager.GetLogger(typeof(EventUploader));
        public static Boolean TryUpload(Tea.Net.ITeaMessage message, out Boolean isThrottled)
        {
            isThrottled = false;
            // The request target, and below it the method, content type, header name and header
            // value, are all read from the string table by offset.
            HttpWebRequest request = WebRequest.Create(StringTable.ReadString(315)) as HttpWebRequest;
            if (request == null)
            {
                throw new InvalidOperationException(StringTable.ReadString(386));
            }

            HttpWebResponse webResponse;
            // Serialized before the try so the 400 branch can log the exact body that was sent.
            String json = JsonUtils.SerializeObject(message);
            try
            {
                request.Method = StringTable.ReadString(548);
                request.ContentType = StringTable.ReadString(557);
                request.Headers.Add(StringTable.ReadString(590),
                    StringTable.ReadString(615));
                using (Stream stream = request.GetRequestStream())
                {
                    using (StreamWriter writer = new StreamWriter(stream))
                    {
                        writer.Write(json);
                    }
                }

                webResponse = request.GetResponse() as HttpWebResponse;
            }
            catch (WebException e) when(e.Response as HttpWebResponse != null)
            {
                // A non-success status arrives as a WebException that carries the response, and
                // taking it here lets the switch handle 4xx and 5xx codes. A WebException with no
                // response, and any other exception, goes up to the caller.
                webResponse = e.Response as HttpWebResponse;
            }

            if (webResponse == null)
            {
                throw new Exception(StringTable.ReadString(648));
            }

            Int32 statusCode = (Int32) webResponse.StatusCode;
            // Disposing after the switch closes the response on every return or throw path below.
            using (webResponse)
            switch (statusCode)
            {
                // OK
                case 200:
                    TeaResponse teaResponse = JsonUtils.DeserializeObject<TeaResponse>(ReadResponse(webResponse));

                    // Null when the body has no message field; only a case-insensitive match of
                    // the whole text counts as success.
                    bool? isSuccess =
                        teaResponse.Message?.Equals(StringTable.ReadString(709),
                            StringComparison.InvariantCultureIgnoreCase);
                    if (isSuccess != true)
                    {
                        return false;
                    }

                    // The server reports in the sc field how many events it took in. A mismatch
                    // such as 7 accepted out of 10 sent is logged and treated as a failed upload.
                    if (teaResponse.EventsNum != message.Events.Count)
                    {
                        Log.Info(String.Format(
                            StringTable.ReadString(724),
                            teaResponse.EventsNum, message.Events.Count));
                        return false;
                    }

                    return true;
                // BAD
                case 400:
                    // The sent JSON is appended so the rejected payload can be inspected in the
                    // log.
                    Log.Info(
                        StringTable.ReadString(874) + Environment.NewLine +
                        StringTable.ReadString(921) + json);
                    return false;
                // TOO  LARGE
                case 413:
                    Log.Info(
                        String.Format(StringTable.ReadString(954), message.Events.Count));
                    return false;
                // TOO MANY REQUESTS
                case 429:
                    // This is the only path that sets isThrottled; every other path leaves it
                    // false from the start of the method.
                    isThrottled = true;
                    Log.Info(
                        StringTable.ReadString(1001));
                    return false;
                // UNAVAILABLE, serverside err, current can not handle the request
                case 503:
                    Log.Info(StringTable.ReadString(1052));
                    return false;
                default:
                    // Any status without its own case, for example 500, ends the call with an
                    // exception instead of false.
                    throw new Exception(String.Format(StringTable.ReadString(1083), statusCode));
            }
        }
        private static String ReadResponse(WebResponse response)
        {
            using (Stream responseStream = response.GetResponseStream())
            using (var reader = new StreamReader(responseStream))
            {
                return reader.ReadToEnd();
            }
        }

        
        /// <summary>
        /// Opt-in serialization maps only the two marked properties, and any other fields in the
        /// reply are ignored.
        /// </summary>
        [JsonObject(MemberSerialization.OptIn)]
        private class TeaResponse
        {
            public TeaResponse()
            {
            }
            [JsonProperty("message")]
            public string Message { get; set; }

            [JsonProperty("sc")]
            public int EventsNum { get; set; }
        }
    }
}
