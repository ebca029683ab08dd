/*
 * Adds no members, so it carries only what StandardResponse defines.
 */
namespace RenmeNo.DataManager
{
    using RenmeNo.GenericLogics;
    public class GetDataResponse : StandardResponse 
    {    
    }
}
