/*
 * Refreshes the in-game HUD text and bars from the Game object each frame in LateUpdate, which
 * runs after the Update calls. Race mode shows race distance and a marker for the opponent car's
 * gap; other modes show distance and kilometres left to the next checkpoint. Opposite-lane
 * distance, high-speed time and overtakes are cached, so their labels change and their ShowBar
 * slides in only when the value changes.
 */
using UnityEngine;

public class LabelsHud : MonoBehaviour
{
	[SerializeField]
	private  LevelBarNitro LabelNitro;
	[SerializeField]
    private  TextMesh LabelSpeed;
	[SerializeField]
	private TextMesh LabelScore;
	[SerializeField]
   	private TextMesh LabelOverTakes;
	[SerializeField]
	private TextMesh LabelDistance;
	[SerializeField]
	private TextMesh LabelOppositeDistance;
	[SerializeField]
	private TextMesh LabelHighSpeedTime;
	[SerializeField]
	private LevelBarHealth levelHealth;
	[SerializeField]
	private TextMesh LabelTimer;
	[SerializeField]
	private TextMesh LabelDistancia;
	[SerializeField]
	private GameObject FlechitaDistancia;
	[SerializeField]
	private ShowBar HighSpeedTimeBar;
	[SerializeField]
	private ShowBar OppositeDistanceBar;
	[SerializeField]
	private ShowBar OverTakesBar;
	private Game _game;
	private eGameMode _gameMode;
	private float _highSpeedTime;
	private float _oppositeDistance;
	private int _overTakes;
	
	private void Start()
	{
		_game = (Game)GameObject.Find("Game").GetComponent("Game");
		_gameMode = Configuration.Instance.getGameMode();
		// Bars given true hide off to the left and the one given false to the right, as set up by
		// ShowBar.init.
		HighSpeedTimeBar.init(true);
		OppositeDistanceBar.init(false);
		OverTakesBar.init(true);
		if(_gameMode == eGameMode.Race)
		{
			// Race mode hides the timer's whole parent group, though LateUpdate still writes its
			// text.
			this.LabelTimer.transform.parent.gameObject.SetActive(false);
		}
		_highSpeedTime = 0;
		_oppositeDistance = 0;
		_overTakes = 0;
	}
	
	private void LateUpdate()
	{
		this.LabelScore.text = this._game.getScore().ToString("n0");
		if(_gameMode == eGameMode.Race)
		{
			LabelDistance.text = (_game.getRaceDistance()/1000f).ToString("n1");
			// The opponent gap picks one of five bands. At least 200 shows a capped +200 at the
			// top, and 100 to 200 shows the value there. From -8 up to 100 the marker is hidden,
			// and below -8 it shows at the bottom at the opponent's x.
			if(this._game.getIACarDistance() >= 200) 
			{
				this.LabelDistancia.gameObject.SetActive(true);
				this.FlechitaDistancia.SetActive(true);
				this.LabelDistancia.text = "+200";
				this.LabelDistancia.transform.localPosition = new Vector3(0,-0.4f,0);
				this.FlechitaDistancia.transform.localPosition = new Vector3(0,0,0);
				// Rotating by 180 flips the arrow only when it faces the wrong way, keeping it one
				// way here and the opposite way in the last band; e.g. z at 180 becomes 0.
				if(FlechitaDistancia.transform.localRotation.eulerAngles.z > 45f)
				{
					this.FlechitaDistancia.transform.Rotate(new Vector3(0,0,180));
				}
			}
			else if(this._game.getIACarDistance() >= 100) 
			{
				this.LabelDistancia.gameObject.SetActive(true);
				this.FlechitaDistancia.SetActive(true);
				this.LabelDistancia.text = this._game.getIACarDistance().ToString("n1");
				this.LabelDistancia.transform.localPosition = new Vector3(0,-0.4f,0);
				this.FlechitaDistancia.transform.localPosition = new Vector3(0,0,0);
				if(FlechitaDistancia.transform.localRotation.eulerAngles.z > 45f)
				{
					this.FlechitaDistancia.transform.Rotate(new Vector3(0,0,180));
				}
			}
			else if(this._game.getIACarDistance() >= 0) 
			{	
				this.LabelDistancia.gameObject.SetActive(false);
				this.FlechitaDistancia.SetActive(false);
			}
			else if(this._game.getIACarDistance() >= -8)
			{
				this.LabelDistancia.gameObject.SetActive(false);
				this.FlechitaDistancia.SetActive(false);
			}
			else
			{
				this.LabelDistancia.gameObject.SetActive(true);
				this.FlechitaDistancia.SetActive(true);
				this.LabelDistancia.text = this._game.getIACarDistance().ToString("n1");
				this.LabelDistancia.transform.localPosition = new Vector3(_game.getIACarPositionX(),-9f,0);
				this.FlechitaDistancia.transform.localPosition = new Vector3(_game.getIACarPositionX(),-9.2f,0);
				if(FlechitaDistancia.transform.localRotation.eulerAngles.z < 45f)
				{
					this.FlechitaDistancia.transform.Rotate(new Vector3(0,0,180));
				}
			}
		}
		else
		{
			LabelDistance.text = (_game.getDistance()/1000f).ToString("n1");
			
			// The remaining checkpoint distance is written only while it is non-negative. Once the
			// checkpoint is passed, the label keeps its last value until the checkpoint distance
			// moves ahead again.
			if((_game.getCheckPointDistance() - _game.getDistance()) / 1000f >= 0)
			{
				LabelDistancia.text = ((_game.getCheckPointDistance() - _game.getDistance()) / 1000f).ToString("n1");
			}
		}
		// The exact comparison against the cached value means the bar is shown once per change,
		// not every frame.
		if (this._oppositeDistance != this._game.getOppositeDistance())
		{
			this._oppositeDistance = this._game.getOppositeDistance();
			this.LabelOppositeDistance.text = (this._oppositeDistance / 1000f).ToString("n1");
			this.showBarOppositeDistance();
		}
		if (this._highSpeedTime != this._game.getLastHighSpeedTime())
		{
			this._highSpeedTime = this._game.getLastHighSpeedTime();
			this.LabelHighSpeedTime.text = this._highSpeedTime.ToString("n1");
			this.showBarHighSpeedTime();
		}
		if (this._overTakes != this._game.getOverTakes())
		{
			this._overTakes = this._game.getOverTakes();
			this.LabelOverTakes.text = this._overTakes.ToString();
			this.showBarOvertakes();
		}
		if ( _game.getPlayerCar().GetComponent<CarController>().speedometer != null)
		{
			this.LabelSpeed.text = _game.getPlayerCar().GetComponent<CarController>().speedometer.KPH.ToString("n0");	
		}
		// Health and nitro are divided by 100 into the 0..1 range the bar setters clamp to, e.g.
		// 75 becomes 0.75.
		this.levelHealth.health = _game.getHealth()/100f;
		this.LabelTimer.text = this._game.getTimer().ToString("n1");
		this.LabelNitro.health = _game.getNitro()/100f;
	}

	public void showBarHighSpeedTime ()
	{
		HighSpeedTimeBar.show ();
	}

	public void showBarOvertakes ()
	{
		OverTakesBar.show ();
	}

	public void showBarOppositeDistance ()
	{
		OppositeDistanceBar.show ();
	}
}
