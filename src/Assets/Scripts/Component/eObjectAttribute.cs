// Field object attributes. The names are ObjectInfo "Attribute" tokens; FieldObject.Init loops over 1..6.
public enum eObjectAttribute
{
    /// <summary>
    /// none is never created. FieldObject.Init ignores any value above 6.
    /// </summary>
    none = 0,
    hp = 1,
    maxhp = 2,
    coin = 3,
    cash = 4,
    slider = 5,
    gamefail = 6,
}
