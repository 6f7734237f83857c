/*
 * Base for a platform device service in which subclasses supply the status-bar padding. The static
 * AddDevice registers a user's device, version and app id with the server through a
 * fire-and-forget GET request.
 */
using System;
using System.Net.Http;

using Xamarin.Forms;

namespace SOP.Interfaces
{
    public abstract class IDeviceIdentifier
    {
        public abstract Thickness GetStatusBarPadding();
        public static async void AddDevice(int userId, string deviceId, string version, int appId)
        {
            // A missing device id or version, or user id 0, means nothing is sent.
            if (string.IsNullOrEmpty(deviceId) || string.IsNullOrEmpty(version) || userId == 0)
            {
                return;
            }
            HttpClient httpClient = new HttpClient();
            // Only the device id is URL-encoded, and version is appended as given.
            string encoded = System.Web.HttpUtility.UrlEncode(deviceId);
            string url = "https://citywalk.example/AjaxFunctions?action=AddDevice&appid=" + appId + "&deviceid=" + encoded + "&version=" + version + "&userId=" + userId.ToString();
            // A request that fails or gets an error status is dropped so it cannot crash the app.
            try
            {
                await httpClient.GetStringAsync(url);
            }
            catch { }
        }
    }
}
