namespace RenmeNo.Core
{
    /// <summary>
    /// Base of the SDK's managers (User, ...).
    /// </summary>
    public abstract class Manager
    {
    }
}
