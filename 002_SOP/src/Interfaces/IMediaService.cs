namespace SOP.Interfaces
{
    /// <summary>
    /// Only start and stop; nothing here reports whether playback is running.
    /// </summary>
    public interface IMediaService
    {
        void Start();
        void Stop();
    }
}
