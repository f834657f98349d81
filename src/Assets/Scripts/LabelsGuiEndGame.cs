/*
 * Fills the end-of-game screen once at Start from the Game object's totals, unlocks score
 * achievements and adds this run's earnings to the stored TotalMoney. Every money figure is a raw
 * stat times its per-unit score field times getCoeficienteMoney, formatted with n0, which rounds
 * to whole numbers.
 */
using UnityEngine;

public class LabelsGuiEndGame : MonoBehaviour 
{
	[SerializeField]
	private TextMesh LabelMoney;
	[SerializeField]
	private TextMesh LabelScore;
	[SerializeField]
	private TextMesh LabelGameOver;
	[SerializeField]
	private TextMesh LabelCheckPoint;
	[SerializeField]
	private TextMesh InfoLabelDistance;
	[SerializeField]
	private TextMesh InfoLabelHighSpeedTime;
	[SerializeField]
	private TextMesh InfoLabelOverTakes;
	[SerializeField]
	private TextMesh InfoLabelOppositeDistance;
	[SerializeField]
	private TextMesh InfoLabelCheckpoints;
	[SerializeField]
	private TextMesh MoneyLabelDistance;
	[SerializeField]
	private TextMesh MoneyLabelHighSpeedTime;
	[SerializeField]
	private TextMesh MoneyLabelOverTakes;
	[SerializeField]
	private TextMesh MoneyLabelOppositeDistance;
	[SerializeField]
	private TextMesh MoneyLabelCheckpoints;
	eGameMode _gameMode;
	
	void Start () 
	{
		Game lGame = GameObject.Find("Game").GetComponent<Game>();
		_gameMode = Configuration.Instance.getGameMode();
		// Race mode replaces the checkpoint row with a win bonus scaled by car slot: ScoreWinRace
		// 1000 with car index 2 gives 1000 × 3 = 3000 before the money coefficient. A loss pays 0.
		if(_gameMode == eGameMode.Race)
		{
			InfoLabelCheckpoints.text = string.Empty;
			LabelCheckPoint.text = "Win Race";
			if(lGame.getPlayerWinRace())
			{
				LabelGameOver.text = "You Win";
				float bonus = lGame.ScoreWinRace * (Configuration.Instance.getIndexCarSelect() + 1);
				MoneyLabelCheckpoints.text = (bonus * lGame.getCoeficienteMoney()).ToString("n0");
				
			}
			else
			{
				LabelGameOver.text = "You Lose";
				MoneyLabelCheckpoints.text = "0";
			}
		}
		else
		{
			// Non-race modes pay ScoreCheckpoint for each checkpoint reached.
			LabelCheckPoint.text = "CheckPoints";
			LabelGameOver.text = "Game Over";
			MoneyLabelCheckpoints.text = (lGame.getCheckPointCount() * lGame.ScoreCheckpoint * lGame.getCoeficienteMoney() ).ToString("n0");
			InfoLabelCheckpoints.text = lGame.getCheckPointCount().ToString("n0");
		}
		LabelScore.text = "score "+lGame.getScore().ToString("n0");
		LabelMoney.text = "total "+(lGame.getScore() * lGame.getCoeficienteMoney()).ToString("n0");
		// Tiers unlock cumulatively, each branch also unlocking every lower one. A total of 12000,
		// for example, unlocks 10000, 5000 and 2000 but not 15000.
		if(lGame.getScore() * lGame.getCoeficienteMoney() >= 15000f)
		{
			BxAds.GetInstance().GPUnlockAchievement("ACHIEVEMENT_ID_SCORE_15000");
			BxAds.GetInstance().GPUnlockAchievement("ACHIEVEMENT_ID_SCORE_10000");
			BxAds.GetInstance().GPUnlockAchievement("ACHIEVEMENT_ID_SCORE_5000");
			BxAds.GetInstance().GPUnlockAchievement("ACHIEVEMENT_ID_SCORE_2000");
		}
		else if(lGame.getScore() * lGame.getCoeficienteMoney() >= 10000f)
		{
			BxAds.GetInstance().GPUnlockAchievement("ACHIEVEMENT_ID_SCORE_10000");
			BxAds.GetInstance().GPUnlockAchievement("ACHIEVEMENT_ID_SCORE_5000");
			BxAds.GetInstance().GPUnlockAchievement("ACHIEVEMENT_ID_SCORE_2000");
		}
		else if(lGame.getScore() * lGame.getCoeficienteMoney() >= 5000f)
		{
			BxAds.GetInstance().GPUnlockAchievement("ACHIEVEMENT_ID_SCORE_5000");
			BxAds.GetInstance().GPUnlockAchievement("ACHIEVEMENT_ID_SCORE_2000");
		}
		else if(lGame.getScore() * lGame.getCoeficienteMoney() >= 2000f)
		{
			BxAds.GetInstance().GPUnlockAchievement("ACHIEVEMENT_ID_SCORE_2000");
		}
		// Earnings are added only while the stored total is at most 500000. The achievement fires
		// on the run that crosses it, e.g. 499000 + 2000 = 501000, and later runs add nothing.
		if(PlayerPrefs.GetFloat("TotalMoney") <= 500000f)
		{
			PlayerPrefs.SetFloat("TotalMoney", PlayerPrefs.GetFloat("TotalMoney")+ (lGame.getScore() * lGame.getCoeficienteMoney()));
			if(PlayerPrefs.GetFloat("TotalMoney")  > 500000f)
			{
				BxAds.GetInstance().GPUnlockAchievement("ACHIEVEMENT_ID_TOTAL_MONEY");
			}
		}
		// Distances are shown divided by 1000 with one decimal and a Km suffix, while the money
		// rows below multiply the undivided values.
		InfoLabelDistance.text = (lGame.getDistance()/1000f).ToString("n1")+ " Km";
		InfoLabelOppositeDistance.text = (lGame.getOppositeDistance()/1000f).ToString("n1")+ " Km";
		InfoLabelHighSpeedTime.text = lGame.getTotalHighSpeedTime().ToString("n1")+ "s";
		InfoLabelOverTakes.text= lGame.getOverTakes().ToString("n0");
		MoneyLabelDistance.text = (lGame.getDistance() * lGame.ScoreDistance * lGame.getCoeficienteMoney()).ToString("n0");
		MoneyLabelOppositeDistance.text = (lGame.getOppositeDistance() * lGame.ScoreOppositeDistance* lGame.getCoeficienteMoney()).ToString("n0");
		MoneyLabelHighSpeedTime.text = (lGame.getTotalHighSpeedTime() * lGame.ScoreHighSpeedTime* lGame.getCoeficienteMoney()).ToString("n0");
		MoneyLabelOverTakes.text = ((float)lGame.getOverTakes() * lGame.ScoreOverTake* lGame.getCoeficienteMoney()).ToString("n0");
	}
	
	void Update () 
	{
	}
}
