namespace RenmeNo.DataManager
{
    using PlayerTags.GenericLogics;
    public class SaveDataResponse : StandardResponse
    {
    }
}
