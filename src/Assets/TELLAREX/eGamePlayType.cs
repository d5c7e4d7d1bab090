/// <summary>
/// Two play modes, Single and MultiScore, which by their order are 0 and 1.
/// </summary>
public enum eGamePlayType
{
    Single,
    MultiScore,
}
