namespace RenmeNo.Core
{
    /// <summary>
    /// Base of the SDK's settings classes.
    /// </summary>
    public abstract class Base
    {
    }
}
