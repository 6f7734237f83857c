using System;
using System.Net.Http;
using System.Text;

namespace SOP.Interfaces
{
    public class IExceptionHandler
    {
        /// <summary>
        /// Posts a JSON body of device id and stack trace, and nothing is sent when the device id
        /// is null or empty. Callers go on without waiting.
        /// </summary>
        public static async void RecordException(string deviceId, Exception e)
        {
            if (string.IsNullOrEmpty(deviceId))
            {
                return;
            }
            HttpClient httpClient = new HttpClient();
            string url = "https://citywalk.example/api.aspx?action=AddDeviceException";
            // Both fields are JavaScript-escaped, which keeps quotes and backslashes from breaking
            // the hand-built JSON string.
            HttpContent content = new StringContent("{\"deviceId\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(deviceId) + "\",\"exception\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(e.StackTrace.ToString()) + "\"}", Encoding.UTF8, "application/json");
            // A post that fails, as when the site cannot be reached, is dropped so it cannot crash the app.
            try
            {
                await httpClient.PostAsync(url, content);
            }
            catch { }
        }

        /// <summary>
        /// Same post, with a ready-made message in place of a stack trace.
        /// </summary>
        public static async void RecordException(string deviceId, string exception)
        {
            if (string.IsNullOrEmpty(deviceId))
            {
                return;
            }
            HttpClient httpClient = new HttpClient();
            string url = "https://citywalk.example/api.aspx?action=AddDeviceException";
            HttpContent content = new StringContent("{\"deviceId\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(deviceId) + "\",\"exception\":\"" + System.Web.HttpUtility.JavaScriptStringEncode(exception) + "\"}", Encoding.UTF8, "application/json");
            // A post that fails, as when the site cannot be reached, is dropped so it cannot crash the app.
            try
            {
                await httpClient.PostAsync(url, content);
            }
            catch { }
        }
    }
}
