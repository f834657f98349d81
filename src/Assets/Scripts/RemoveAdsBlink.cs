/*
 * Pulses the sprite's alpha between about 0 and 1 at one unit per second. It flips direction once
 * alpha passes either bound, so each fade takes about a second.
 */
using UnityEngine;

public class RemoveAdsBlink : MonoBehaviour
{
	[SerializeField]
	private SpriteRenderer _sprite;
	private bool _fadingOut;
	
	private void Start()
	{
		this._fadingOut = true;
	}
	
	private void Update()
	{
		Color color = this._sprite.material.color;
		if (this._fadingOut)
		{
			color.a -= Time.deltaTime;
			this._sprite.material.color = color;
			if(color.a < 0f)
			{
				this._fadingOut = false;
			}
		}
		else
		{
			color.a += Time.deltaTime;
			this._sprite.material.color = color;
			if(color.a > 1f)
			{
				this._fadingOut = true;
			}
		}
	}
}
