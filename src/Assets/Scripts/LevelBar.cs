/*
 * Draws three bars by setting each image's x scale to where a value falls between _minLevel and
 * _maxLevel: current, next and maximum level. With min 0 and max 200, a level of 150 scales to
 * 0.75. Values outside the range are not clamped.
 */
using UnityEngine;

public class LevelBar : MonoBehaviour
{
	[SerializeField]
	private string _nombre;
	[SerializeField]
	private float _minLevel;
	[SerializeField]
	private float _maxLevel;
	[SerializeField]
	private Transform _imgLevel;
	[SerializeField]
	private Transform _imgNextLevel;
	[SerializeField]
	private Transform _imgMaxLevel;
	[SerializeField]
	private TextMesh _labelNombre;
	
	private void Start()
	{
		this._labelNombre.text = this._nombre;
	}
	
	private void Update()
	{
	}
	
	public void setLevel(float pCarLevel, float pMaxCarLevel, float pNextLevel)
	{
		Vector3 localScale = new Vector3((pCarLevel - this._minLevel) / (this._maxLevel - this._minLevel), 1f, 1f);
		this._imgLevel.transform.localScale = localScale;
		localScale.x = (pNextLevel - this._minLevel) / (this._maxLevel - this._minLevel);
		this._imgNextLevel.transform.localScale = localScale;
		localScale.x = (pMaxCarLevel - this._minLevel) / (this._maxLevel - this._minLevel);
		this._imgMaxLevel.transform.localScale = localScale;
	}
}
