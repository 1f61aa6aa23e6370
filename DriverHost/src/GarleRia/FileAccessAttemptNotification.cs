namespace GarleRia
{
    /// <summary>
    /// The driver's FileAccessAttempt notification.
    /// </summary>
    public class FileAccessAttemptNotification
    {
        public string FilePath { get; set; }
    }
}
