namespace Internal
{
    /// <summary>
    /// The values rise with priority, so numeric comparisons order Low before Normal before High.
    /// </summary>
    internal enum UploadPriority
    {
        Low = 0,
        Normal = 1,
        High = 2,
    }
}
