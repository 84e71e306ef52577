// Defines ToolEnums
public enum ToolEnums 
{
    
    Base,
    Bottle

}
