// Nation of the player: the index of the nation toggle in the account popup, saved in GameData._nation and
// sent with high scores; the lower-case name is the sprite suffix "ui_icon_nation_<name>".
public enum eNation
{
    KR,
    US,
    JP,
    CN,
}
