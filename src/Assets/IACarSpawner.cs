/*
 * Spawns AI traffic cars ahead of or behind the player each time the player's car enters this
 * trigger, then moves the trigger forward along z so that it fires again further down the road.
 * Start picks the race or time options from the game mode and works out lane width and lane centre
 * offset. OnTriggerEnter uses the player's speed to choose between the two spawn methods. Both
 * methods take cars from the Game's supply, pick a random lane and place a car only if a forward
 * raycast on the mask layers finds nothing there.
 */
using UnityEngine;

public class IACarSpawner : MonoBehaviour {

	[System.Serializable]
	public class IACarSpawnerOptions
	{
		public int CantidadAutos;
		public int LargoRoad;
	}

	[SerializeField]
	private LayerMask m_mask;

	public IACarSpawnerOptions RaceModeOptions;
	public IACarSpawnerOptions TimeModeOptions;

	private IACarSpawnerOptions _modeOptions;

	private float _anchoCarril;
	private float _desplazamientoCarril;

	private bool _modoDebug;
	private Game _game;
	private eGameMode _gameMode;

	// Use this for initialization
	void Awake () {
		
	}

	void Start () 
	{
		_game = GameObject.Find("Game").GetComponent<Game>();

		_gameMode = Configuration.Instance.getGameMode();

		if(_gameMode == eGameMode.Race)
		{
			_modeOptions = RaceModeOptions;
		}
		else
		{
			_modeOptions = TimeModeOptions;
		}

		_modoDebug = _game.GetModoDebug();

		// Lane centres come from these two values: AnchoRoad 20 with 4 lanes gives width 5 and
		// offset 2.5, so lane 3 sits at x = 2.5 + 5*2 = 12.5.
		_anchoCarril = _game.AnchoRoad/_game.CantidadCarriles;
		_desplazamientoCarril = _game.AnchoRoad/_game.CantidadCarriles/2f;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if(!_modoDebug && other.gameObject.tag == "PlayerCar")
		{
			// Below 35 units/s one car is put behind the player and the trigger moves just 20
			// ahead; otherwise a full batch is spread over the next segment and the trigger jumps
			// one LargoRoad ahead.
			if(other.rigidbody.velocity.magnitude < 35f)
			{
				SpawnBackIACars();
				transform.position += new Vector3(0f, 0f, 20f);
			}
			else
			{
				SpawnIACars();
				transform.position += new Vector3(0f, 0f, _modeOptions.LargoRoad);
			}
		}
	}

	void SpawnIACars()
	{
		if(_game == null)
		{
			_game = GameObject.Find("Game").GetComponent<Game>();
		}

		int numero_carril;
		GameObject iacar_object = null;
		float cantidad;

		if(_gameMode == eGameMode.Race)
		{
			cantidad = _modeOptions.CantidadAutos;
		}
		else
		{
			// In time mode the count grows with distance travelled: CantidadAutos 5 at z = 10000
			// gives Floor(5 + 2) = 7 cars.
			cantidad = Mathf.Floor(_modeOptions.CantidadAutos + transform.position.z * 0.0002f);
		}


		for(int i=0;i<cantidad;i++)
		{
			numero_carril = Random.Range(0, _game.CantidadCarriles) + 1;
			
			float pos_x = _desplazamientoCarril + (_anchoCarril)*(numero_carril-1);
			// Cars are spaced evenly across the segment: LargoRoad 500 with 5 cars puts them 100
			// apart, starting 250 beyond the trigger.
			float pos_z = (_modeOptions.LargoRoad/cantidad)*i;

			Vector3 spawn_pos = new Vector3(pos_x, 0.2f, 250f + transform.position.z + pos_z);

			iacar_object = _game.getIACar();

			if(iacar_object != null)
			{

				// The ray is the car's collider length plus 100, and it starts half that length
				// behind the spawn point, so it checks a gap around the spawn point. The car is
				// placed only if no mask-layer collider is hit there; otherwise, or when getIACar
				// returns null, that slot stays empty.
				float iacar_largo = ((BoxCollider)iacar_object.collider).size.z + 100f;

				Vector3 raycast_forward_origin = new Vector3(spawn_pos.x, 0.5f, spawn_pos.z - iacar_largo*0.5f);

				RaycastHit[] show_car_colliders = Physics.RaycastAll(raycast_forward_origin, Vector3.forward, iacar_largo, m_mask.value);

				if(show_car_colliders != null && show_car_colliders.Length == 0)
				{
					iacar_object.transform.position = spawn_pos;
					IACarController _controller = iacar_object.GetComponent<IACarController>();
					
					_controller.setIsActive(true);
					_controller.setNumeroCarril(numero_carril);
					_controller.setVelocity();

					// Only batches with more than 1 or more than 5 cars get cars that change lanes
					// on their own.
					if(i == 1 || i == 5)
						_controller.setCambioCarrilAutomatico();
				}
			}
		}
	}

	void SpawnBackIACars()
	{
		if(_game == null)
		{
			_game = GameObject.Find("Game").GetComponent<Game>();
		}

		int numero_carril;
		GameObject iacar_object = null;
		float cantidad = 1;

		for(int i=0;i<cantidad;i++)
		{
			numero_carril = Random.Range(0, _game.CantidadCarriles) + 1;
			
			float pos_x = _desplazamientoCarril + (_anchoCarril)*(numero_carril-1);
			// The single car goes 15 units behind the player, and the clearance check covers just
			// the car's own length.
			float pos_z = _game.getPlayerCar().transform.position.z - 15f;

			Vector3 spawn_pos = new Vector3(pos_x, 0.2f, pos_z);

			iacar_object = _game.getIACar();

			if(iacar_object != null)
			{

				float iacar_largo = ((BoxCollider)iacar_object.collider).size.z;

				Vector3 raycast_forward_origin = new Vector3(spawn_pos.x, 0.5f, spawn_pos.z - iacar_largo*0.5f);

				RaycastHit[] show_car_colliders = Physics.RaycastAll(raycast_forward_origin, Vector3.forward, iacar_largo, m_mask.value);

				if(show_car_colliders != null && show_car_colliders.Length == 0)
				{
					iacar_object.transform.position = spawn_pos;
					IACarController _controller = iacar_object.GetComponent<IACarController>();
					
					_controller.setIsActive(true);
					_controller.setNumeroCarril(numero_carril);
					_controller.setVelocity();
				}
			}
		}
	}
}
