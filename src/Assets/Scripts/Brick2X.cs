/*
 * A brick that, on Reset, triggers OnAction on the active objects one row below it (y+1) in its
 * own column and the column to its right. Its move-down handler also raises stage failure when it
 * reaches the bottom row.
 */
using UnityEngine;

// 2x 옆으로 1칸의 영향을 끼침
public class Brick2X : Brick {
    public override void Init() {
        base.Init();
    }

    public override void Reset() {
        base.Reset();
        ClearRoad();
    }

    protected override void MoveDownComplete(object o) {
        // Rows count from 0 after Brick.Reset. Example: FieldObjectMoveCount 8 fails once _pt.y
        // reaches 7 and shows the warning at 6.
        _pt.y++;

        // 잠금 해제
        BaseInstance<EventCountManager>.Instance.RemoveLock(this);

        int gameFailHeight = Singleton<XmlManager>.Instance.GetXml("StringData", string.Empty).GetInt("FieldObjectMoveCount", "Data");
        if (gameFailHeight <= _pt.y + 1) {
            if (null != GetAttribute(eObjectAttribute.gamefail)
                && eStageProgress.end != MonoSingleton<GameInfo>.Instance._progress) {
                MonoSingleton<GameInfo>.Instance._progress = eStageProgress.end;
                BaseInstance<LevelFail>.Instance.OnEnter();
            }

            // Returned to StageObjectManager on reaching the limit, whether or not it carries a
            // gamefail attribute.
            BaseInstance<StageObjectManager>.Instance.AddObject(gameObject, false);
        } 
        // 게임 폐배 문구를 보여주어야할 경우
        else if (gameFailHeight - (_pt.y + 1) == 1) {
            ObjectComponent comp = GetAttribute(eObjectAttribute.gamefail);
            if (null != comp) {
                comp.Action(null != _goEffectNode ? _goEffectNode.position : transform.position);
            }    
        }
    }

    protected void ClearRoad() {
        // i = 0 and i = 1 cover columns x and x+1.
        for (int i = 0; i < 2; ++i) {
            foreach (GameObject obj in BaseInstance<StageObjectManager>.Instance.ActiveObjects) {
                FieldObject fieldObject = obj.GetComponent<FieldObject>();
                if (fieldObject == this) continue;
                // 방향은 오른쪽방향으로만 뚫림
                if (_pt.x + i == fieldObject._pt.x && _pt.y + 1 == fieldObject._pt.y) {
                    fieldObject.OnAction();
                }
            }
        }
    }
}
