/*
 * Counts down the shared multiplayer game time each frame and shows the remaining whole seconds,
 * ending the multiplayer game when the time runs out.
 */
using UnityEngine;

public class LabelMultiTimer : BaseMonoObject
{
    public UILabel _uiLabel;

    private void Update()
    {
        if (eGamePlayType.Single == GameInfo.Instance.GamePlayType)
        {
            return;
        }

        if (GameInfo.Instance.MultiGameTime > 0.0f)
        {
            MonoSingleton<GameInfo>.Instance.MultiGameTime -= Time.deltaTime;
            if (MonoSingleton<GameInfo>.Instance.MultiGameTime <= 0.0f)
            {
                BaseInstance<StageManager>.Instance.MultiGameEnd();
                enabled = false;
            }
        }

        float time = MonoSingleton<GameInfo>.Instance.MultiGameTime;

        // Negative time is shown as 0, and 3.7 seconds is displayed as 3.
        if (0.0f > time) time = 0.0f;

        _uiLabel.text = ((int)time).ToString();
    }

    public override bool IsEnable
    {
        get
        {
            return enabled;
        }
        set
        {
            enabled = value;
        }
    }

    public override void OnEnter()
    {
        this.gameObject.SetActive(true);
    }

    public override void OnLeave()
    {
        this.gameObject.SetActive(false);
    }
}
