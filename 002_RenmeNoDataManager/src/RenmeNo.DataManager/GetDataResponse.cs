namespace RenmeNo.DataManager
{
    using PlayerTags.GenericLogics;
    public class GetDataResponse : StandardResponse 
    {    
    }
}
