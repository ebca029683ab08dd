namespace RenmeNo.GenericLogics
{
    /// <summary>
    /// What every SDK answer holds: "1" for success, "0" for failure, and the error text.
    /// </summary>
    public class StandardResponse
    {
        public string status;
        public string ErrorMsg;
    }
}
