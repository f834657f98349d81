/*
 * Shows one of four countdown objects at a time. Start hides all four, and each setCount call
 * hides them again before it turns on the single object for the given step.
 */
using UnityEngine;

public class CountDown : MonoBehaviour
{
	[SerializeField]
	private GameObject _count_1;
	[SerializeField]
	private GameObject _count_2;
	[SerializeField]
	private GameObject _count_3;
	[SerializeField]
	private GameObject _count_go;

	// Use this for initialization
	void Start ()
	{
		init ();
	}
	
	private void init ()
	{
		_count_1.SetActive (false);
		_count_2.SetActive (false);
		_count_3.SetActive (false);
		_count_go.SetActive (false);
	}
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	public void setCount (int pCount)
	{
		init ();
		// pCount runs the other way from the object names: 0 shows _count_3, 1 shows _count_2, 2
		// shows _count_1 and 3 shows _count_go. Any other value leaves all four hidden.
		switch (pCount) {
		
		case 0:
			_count_3.SetActive (true);
			break;
		case 1:
			_count_2.SetActive (true);
			break;
		case 2:
			_count_1.SetActive (true);
			break;
		case 3:
			_count_go.SetActive (true);
			break;	
		
		}
	}
}
