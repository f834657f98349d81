/*
 * Slides a panel in and out horizontally. init records the current spot as shown and moves the
 * panel 2.3 × scale X to one side. show makes Update move it back at 3 units per second; once
 * exactly at the shown x, it stays 2.5 seconds before sliding out.
 */
using UnityEngine;

public class ShowBar : MonoBehaviour {

	private const float cMaxShowTime = 2.5f;
	private const float cSlideTime = 1f;
	float _time;
	Vector3 _showPos;
	Vector3 _hidePos;
	bool _show;

	public void init (bool pLeft)
	{
		_show = false;
		_hidePos = transform.position;
		_showPos = transform.position;
		
		if (pLeft) {
			_hidePos.x -= 2.3f * Configuration.Instance.getScaleXFactor();
		} else {
			_hidePos.x += 2.3f * Configuration.Instance.getScaleXFactor();
		}
		transform.position = _hidePos;
	}
	
	public void show(){
		_show = true;
	}

	void Start () {
	}

	void Update () 
	{
		if (gameObject.transform.position.x == _showPos.x)
		{
			// Si esta visible
			_time += Time.deltaTime;
		}
		
		if (_time > cMaxShowTime)
		{
			_time = 0;
			_show = false;
		}
		if (_show == true) {
			transform.position = Vector3.MoveTowards(gameObject.transform.position, _showPos, (Time.deltaTime*3));
		} else {
			transform.position = Vector3.MoveTowards(gameObject.transform.position, _hidePos, (Time.deltaTime*3));
		}
	}
}
