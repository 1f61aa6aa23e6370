namespace GarleRia
{
    /// <summary>
    /// The driver's FileCannotBeDeleted notification.
    /// </summary>
    public class FileCannotBeDeletedNotification
    {
        public string FilePath { get; set; }
    }
}
