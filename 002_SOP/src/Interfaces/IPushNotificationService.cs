namespace SOP.Interfaces
{
    /// <summary>
    /// Registration and sending are separate calls, and nothing here orders or checks them.
    /// </summary>
    public interface IPushNotificationService
    {
        void RegisterDevice();
        void UnregisterDevice();
        void SendNotification(string title, string body, string url);
    }
}
