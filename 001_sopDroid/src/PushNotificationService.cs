namespace sop.Droid
{
    /// <summary>
    /// Every method is empty; push registration happens through the Firebase messaging service.
    /// </summary>
    public class PushNotificationService : SOP.Interfaces.IPushNotificationService
    {
        public void RegisterDevice()
        {
        }

        public void UnregisterDevice()
        {
        }

        public void SendNotification(string title, string body, string url)
        {
        }
    }
}
