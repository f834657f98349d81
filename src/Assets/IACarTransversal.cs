/*
 * Moves a car back and forth along x and turns it around at x = -40 and x = 60. It slows when
 * another car is in front of it. A first hit from the player or an AI car stops this movement and
 * gives it a Rigidbody.
 */
using UnityEngine;

public class IACarTransversal : MonoBehaviour {
		
	private bool _colision;
	private bool _blinkTurnLigths;
	private float _hornTimer;
	private float _ligthsTimer;
	private bool choco;
	private bool _forward;
	// Use this for initialization
	void Start () {
		_forward = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(detectForwardCars())
		{
			// The back step is in local space, and the forward step below still runs, so a blocked
			// car moves forward at a net 5 units/s.
			transform.Translate(Vector3.back * 10f * Time.deltaTime);
		}

		if(!choco)
		{
			if(transform.position.x < -40f)
			{
				_forward = true;
				transform.Rotate(0f,180f,0f);
				// Subtracting (-5, 0, 4.5) moves the car 5 along +x and 4.5 along -z after the
				// turn; the line at x > 60 does the opposite.
				transform.localPosition = transform.localPosition - new Vector3(-5f, 0f, 4.5f);			
			}

			// This else pairs only with the x > 60 check, so the frame that turns at x < -40 also
			// moves the car forward.
			if(transform.position.x > 60)
			{
				_forward = false;
				transform.Rotate(0f,180f,0f);
				transform.localPosition = transform.localPosition + new Vector3(-5f, 0f, 4.5f);
			}
			else
			{
				transform.Translate(Vector3.forward * 15f * Time.deltaTime);
			}
		}
	}

	void OnCollisionEnter(Collision col)
	{
		if(!choco)
		{
			if(col.gameObject.tag == "PlayerCar")
			{
				choco = true;
				if(gameObject.rigidbody == null)
				{
					gameObject.AddComponent<Rigidbody>();
					gameObject.rigidbody.mass = 50f;
				}
				// The launch scales with the player's z speed: 30 gives a velocity of (0, 60, 60).
				gameObject.rigidbody.velocity = (Vector3.up + Vector3.forward) * col.gameObject.rigidbody.velocity.z * 2f;
			}
			else if(col.gameObject.tag == "IACar")
			{
				choco = true;

				if(gameObject.rigidbody == null)
				{
					gameObject.AddComponent<Rigidbody>();
					gameObject.rigidbody.mass = 50f;
				}
			}
		}
	}
	
	bool detectForwardCars()
	{
		BoxCollider box_collider = (gameObject.collider as BoxCollider);
		
		Vector3 direction;
		Vector3 position = gameObject.transform.position;

		bool hasFront = false;
	
		float distance;

		if(_forward)
		{
			// After turning at the left bound the car heads along +x, so the ray looks right.
			direction = Vector3.right;
			distance = box_collider.size.z + 18f;
		}
		else
		{
			direction = Vector3.left;
			distance = box_collider.size.z + 18f;
		}


		position.y = 0.5f;
		
		RaycastHit[] hits = Physics.RaycastAll(position, direction, distance);
		
		foreach(RaycastHit hit in hits)
		{
			// Its own collider and colliders with other tags are skipped.
			if(hit.collider.gameObject != gameObject)
			{
				if(hit.collider.gameObject.tag == "IACar")
				{
					hasFront = true;
				}
				if(hit.collider.gameObject.tag == "PlayerCar")
				{
					hasFront = true;
				}
			}
		}
		
		return hasFront;
	}
}
