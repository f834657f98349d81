/*
 * Stores a 0..1 health fraction in the material's _Width float, clamping writes, so 1.4 becomes 1.
 */
using UnityEngine;

public class LevelBarHealth : MonoBehaviour
{
	[SerializeField]
	private Material _healthBar;
	
	public float health
	{
		get
		{
			return this._healthBar.GetFloat("_Width");
		}
		set
		{
			value = Mathf.Clamp01(value);
			this._healthBar.SetFloat("_Width", value);
		}
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{
	}
}
