namespace GarleRia
{
    /// <summary>
    /// The driver's FileReadonly notification.
    /// </summary>
    public class FileReadonlyNotification
    {
        public string FilePath { get; set; }
    }
}
