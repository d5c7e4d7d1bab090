// Where the play turn stands (GameInfo._progress).
public enum eStageProgress
{
    title,
    drag,
    item,
    play,
    blick_down,
    result,
    end,
}
