namespace Common.Timing
{
    /// <summary>
    /// The role of an API access (ApiAccess.Role)
    /// </summary>
    public enum AccessRole
    {
        ANONYMOUS = 0
    }
}
