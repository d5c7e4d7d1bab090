/*
 * Wraps up a finished game. A higher level than the stored best is saved and sent to the
 * leaderboard; a higher score is saved and uploaded with the player's nick and nation.
 * Achievements are sent every time, game data is saved only when a record changed, and the result
 * popup opens under TopUI.
 */
using UnityEngine;

public class StepStageEnd : Step
{
	public override void OnEnter()
	{
		base.OnEnter();
		// Set if either record changed, so a single save covers both.
		bool isNewBest = false;
		if (MonoSingleton<GameInfo>.Instance.BestLevel < MonoSingleton<GameInfo>.Instance.StageLevel)
		{
			MonoSingleton<GameInfo>.Instance.BestLevel = MonoSingleton<GameInfo>.Instance.StageLevel;
			MonoSingleton<MCGoogle>.Instance.LeaderBoard(MonoSingleton<MCGoogle>.Instance.GetLeaderBoardXml().GetString("Leaderboard", Static._data), MonoSingleton<GameInfo>.Instance.BestLevel);
			isNewBest = true;
		}
		if (MonoSingleton<GameInfo>.Instance.BestScore < MonoSingleton<GameInfo>.Instance.PlayScore)
		{
			MonoSingleton<GameInfo>.Instance.BestScore = MonoSingleton<GameInfo>.Instance.PlayScore;
			UploadNewHighScore.SendNewScore(MonoSingleton<GameInfo>.Instance.gameData._nick, MonoSingleton<GameInfo>.Instance.BestScore, MonoSingleton<GameInfo>.Instance.gameData._nation);
			isNewBest = true;
		}
		MonoSingleton<MCGoogle>.Instance.SendAchievement();
		if (isNewBest)
		{
			MonoSingleton<GameInfo>.Instance.Save();
		}
		string assetPath = Singleton<XmlManager>.Instance.GetXml("AssetPath").GetString("Popup_Result", Static._data);
		GameObject asset = Singleton<ResourceLoader>.Instance.GetAsset<GameObject>(assetPath);
		Help.SetParent(asset.transform, BaseInstance<TopUI>.Instance.transform);
		asset.GetComponent<BasePopup>().OnWindow();
	}
}
