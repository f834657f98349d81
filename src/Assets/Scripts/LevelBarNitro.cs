/*
 * Stores a 0..1 nitro fraction in the material's _Height float, clamping writes, so -0.2 becomes
 * 0.
 */
using UnityEngine;

public class LevelBarNitro : MonoBehaviour
{
	[SerializeField]
	private Material _NitroBar;
	
	public float health
	{
		get
		{
			return this._NitroBar.GetFloat("_Height");
		}
		set
		{
			value = Mathf.Clamp01(value);
			this._NitroBar.SetFloat("_Height", value);
		}
	}
	
	private void Start()
	{
	}
	
	private void Update()
	{
	}
}
