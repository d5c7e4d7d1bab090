public class BlockEffect
{
    // Popup_Continue passes smoke to SelectBlickDestroy.Select as the bricks' physics layer, so it is 8.
    public enum eEffect
    {
        smoke = 8,
    }
}
