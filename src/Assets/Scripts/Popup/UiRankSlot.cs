/*
 * Leaderboard row. Its write-only Nation and Rank properties turn numbers into a nation icon, a
 * formatted rank label and, for the top three, a medal.
 */
using UnityEngine;

public class UiRankSlot : BaseMonoObject
{
    public UILabel _uiLabelNick;
    public UILabel _uiLabelScore;
    public UILabel _uiLabelRank;
    public UISprite _uiSpriteNation;
    public UISprite _uiSpriteMedal;

    public int Nation
    {
        set
        {
            // A value whose eNation name is KR gives the sprite "ui_icon_nation_kr".
            eNation nation = (eNation)value;
            string baseName = "ui_icon_nation_";
            string spriteName = baseName + nation.ToString().ToLower();
            _uiSpriteNation.spriteName = spriteName;
        }
    }

    public int Rank
    {
        set
        {
            _uiLabelRank.text = value.ToString( "N0" );
            string baseName = "ui_icon_ranking_";

            if (_uiSpriteMedal != null)
            {
                _uiSpriteMedal.enabled = true;
                // Ranks 1 to 3 pick the gold, silver or bronz sprite. Any other rank hides the
                // medal and returns early. Without a medal sprite, only the label is set.
                switch (value)
                {
                    case 1: baseName += "gold"; break;
                    case 2: baseName += "silver"; break;
                    case 3: baseName += "bronz"; break;
                    default: _uiSpriteMedal.enabled = false; return;
                }
                _uiSpriteMedal.spriteName = baseName;
            }
        }
    }
}
