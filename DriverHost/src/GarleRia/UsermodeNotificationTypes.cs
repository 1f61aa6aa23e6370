namespace GarleRia
{
    /// <summary>
    /// Notifications the filter driver sends to the service.
    /// </summary>
    public enum UsermodeNotificationTypes
    {
        FileReadonly,
        FileCannotBeDeleted,
        FileAccessAttempt
    }
}
