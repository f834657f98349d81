/*
 * Moves one vehicle each frame from an Inputer, exposed by getInputer, whose two axes are cleared
 * at the end of every Update. Update turns the inputs into direct rigidbody velocity edits,
 * derives engine RPM from the rear wheel colliders to pick a gear and an audio pitch, runs the
 * nitro charge and burn cycle through the nested Nitro and Engine objects, and passes rear-wheel
 * torque and wheel placement to WheelActions. Behaviour branches on the GameObject tag: PlayerCar
 * loads bought upgrades and plays skid and backfire sounds, while IACarRace gets maximum upgrades,
 * a raycast driver and speed boosts tied to the player car. Collision callbacks apply damage,
 * sparks and camera shake, and can switch the rider to a ragdoll. Start must run before Update
 * because it creates the Speedometer and Inputer and looks up the Game and camera.
 */
using UnityEngine;

public class CarController : MonoBehaviour
{
		/// <summary>
		/// Set to true at the end of Start; OnCollisionEnter only ejects the rider on a fast IACar
		/// hit while this is true.
		/// </summary>
		private bool EsMoto;
		//Cars types
		[SerializeField]
		private
		ePlayerCarType _carType;
	
		//Car materials
		[SerializeField]
		private Material[] _pinturas;
		[SerializeField]
		private Material _pinturaIACarRace;
	
		[SerializeField]
		private GameObject[] _body;
	
		//mancuerna de la cintura
		[SerializeField]
		private GameObject _mancuernaPoint;
		//mancos del manubrio
		[SerializeField]
		private GameObject _posManoIzq;
		[SerializeField]
		private GameObject _posManoDer;
	
		//Manubrio
		[SerializeField]
		private GameObject _manubrio;



		// Referencias para ragdoll
		private GameObject _Conductor;
	
		//Sensors
		private RaycastHit[] SensorLeft;
		private RaycastHit[] SensorMedium;
		private RaycastHit[] SensorRight;
		private RaycastHit[] SensorDiagIzq;
		private RaycastHit[] SensorDiagDer;

		//Wheels Variables
		public Wheel wheelFL;
		public Wheel wheelFR;
		public Wheel wheelRL;
		public Wheel wheelRR;
	
		//Powers Classes
		public Engine engine;
		public BreakSystem breakSystem;
		public Handling handling;
		public Nitro nitro;
	
		//Lights
		public Light[] rearLights;
		public Light[] frontLights;
		/// <summary>
		/// While true and the first front light is on, Update makes that light flicker at random
		/// during play.
		/// </summary>
		public bool LightCrash;
	
		//Components Variables
		public Speedometer speedometer;
		private Inputer inputer;
	
		//Vehicles Body 
		[SerializeField]
		private Transform _playerCarBody;
	
		//Exhaust Pipes
		[SerializeField]
		private Transform[] _exhaust;
	
		private bool _inGame;
		private Game _game;
		private CameraController _camara;
	
		//Crash distance stuff
		private bool _playSkidSound;
		private float _skidSoundTime;
	
		//Particulas
		private GameObject _sparkPrefab;
		private GameObject _FlamesPrefab;
		private GameObject _FlamesNitroPrefab;
	
		//Rotacion motos
		[SerializeField]				private float				cAnguloMaximo							= 5.0f;
		[SerializeField]				private float				cAnguloMaximoRotacion					= 10.0f;
		/// <summary>
		/// Scales the pitch range in limitMovements: nose-up is capped at 0.3 times this value and
		/// nose-down at 0.2 times it, so the default 5 gives 1.5 and -1 degrees.
		/// </summary>
		[SerializeField]				private float				cAnguloMaximoInclinacion				= 5.0f;
										private float				VelocidadDescenso						= 1f;
	
		//Posicion transversales
		private bool 				_IACarRaceLeft;

	
		//Efecto Nitro
		private float				timerNitro								= 0;
		private float				timerSirena								= 0;
	
		[SerializeField]
		private Light _TopRed;
		[SerializeField]
		private Light _TopBlue;
	
		/// <summary>
		/// Its x component bounds the nose-up tilt that SetNitro adds while burning, and one fifth
		/// of it is the pitch above which an IACarRace hit under nitro ejects the rider (20 gives 4
		/// degrees).
		/// </summary>
		[SerializeField]
		private Vector3				_anguloMaxrotacion;
	
	
	
		[SerializeField]
		private GameObject 	_Spine;
		private AnimatorToRagdoll 	ragdoll;
		/// <summary>
		/// Latch that stops the fast-crash ejection from running a second time once the rider has
		/// been thrown.
		/// </summary>
		public 	bool	ChocolaMoto;

    public Transform getMancuernaPoint()
    {

        return _mancuernaPoint.transform; ;
    }
    public Transform getPosManoIzq()
    {

        return _posManoIzq.transform; ;
    }

    public Transform getPosManoDer()
    {

        return _posManoDer.transform; ;
    }
	void Awake ()
	{
	}

		/// <summary>
		/// Only the PlayerCar tag reads bought levels from the store for engine, brakes and
		/// handling; every other tag gets Common.cMaxUpgrade for all three. It must run before the
		/// first Update because the engine force, max RPM, brake force and handling force all scale
		/// with these levels.
		/// </summary>
		public void loadUpgrades ()
		{
				// Primero verificar si es un carro de cliente o uno de los carros iniciales
				if (tag == "PlayerCar") {
						// Revisar nivel de mejora del motor que el cliente tiene comprado o tiene en la parbrisa
						Market.TicketCarUpgrade tUpgradeTicket = Market.Store.Instance.FindUpgradeTicket (_carType, eUpgradeType.Engine);
			
						engine.upgrade (tUpgradeTicket.upgradeLevel);
			
						tUpgradeTicket = Market.Store.Instance.FindUpgradeTicket (_carType, eUpgradeType.Brake);
			
						breakSystem.upgrade (tUpgradeTicket.upgradeLevel);
			
						tUpgradeTicket = Market.Store.Instance.FindUpgradeTicket (_carType, eUpgradeType.Handling);
			
						handling.upgrade (tUpgradeTicket.upgradeLevel);
				} else {
						engine.upgrade (Common.cMaxUpgrade);
						breakSystem.upgrade (Common.cMaxUpgrade);
						handling.upgrade (Common.cMaxUpgrade);
				}
		}

		/// <summary>
		/// Prepares the car for play or for a non-game scene (such as a menu), depending on whether
		/// a GameObject named Game exists.
		/// </summary>
		void Start ()
		{
				//Validar que tan en el juego estoy....
				GameObject _go = GameObject.Find ("Game");
		
				// Only in play is nitro tied to the Game object and the headlights matched to
				// night mode; elsewhere the car's own AudioListener is turned off.
				if (_go != null) {
						_inGame = true;
						_game = _go.GetComponent<Game> ();
			
						nitro.init (_game, this);
			
						for (int i = 0; i < frontLights.Length; ++i) {
								frontLights [i].enabled = Configuration.Instance.getNightMode ();
						}
			
				} else {
						_inGame = false;
						GetComponent<AudioListener> ().enabled = false;
				}

				// A centre of mass just above the origin keeps the rigidbody from tipping under
				// the large direct velocity changes that Update applies.
				rigidbody.centerOfMass = new Vector3 (0.0f, 0.1f, 0.0f);
		
				//Crear los sub componentes principales del control carro...
				speedometer = new Speedometer ();
				inputer = new Inputer ();
				//Instanciacion de particulas
		
				_sparkPrefab = GameObject.FindWithTag ("PrefabsList").GetComponent<PrefabsList> ().getSpark (); 
				_FlamesPrefab = GameObject.FindWithTag ("PrefabsList").GetComponent<PrefabsList> ().getCarFlames (); 
				_FlamesNitroPrefab = GameObject.FindWithTag ("PrefabsList").GetComponent<PrefabsList> ().getCarNitroFlames (); 
		
				_IACarRaceLeft = false;
		
				_playSkidSound = false;
				_skidSoundTime = 0.0f;
		
				// Called after the sub-objects are created and before the first Update, so the
				// first frame already uses upgraded force and RPM values.
				loadUpgrades ();
		
				//Setear la pintura del carro.....
				if (tag.Equals ("IACarRace")) {
						// AI cars lose their AudioListener and get the shared race paint, while
						// every other tag gets the configured player colour, rear skidmarks and
						// the main camera.
						Destroy (GetComponent<AudioListener> ());
						setIACarRaceColor ();
				} else {
						setPlayerColor (Configuration.Instance.getPlayerCarColor (_carType));
						wheelRL.setSkidmark ();
						wheelRR.setSkidmark ();
						// Only non-AI cars fetch the camera, so for IACarRace _camara stays null
						// and the check below skips it.
						_camara = GameObject.Find ("Main Camera").GetComponent<CameraController> ();	
				}

				if (_camara) {
						_camara.enabled = true;
						_camara.setCameraInCollision (false);
				}
		EsMoto=true;

		}
		//Todas las validaciones de frames
		void Update ()
		{
				// All driving logic runs only in play. The wheel, skid-sound and brake-light steps
				// below run in every scene, and Inputer.SetAxis(0, 0) at the very end clears both
				// axes, so steering and throttle must be written again before each Update.
				if (_inGame) {
						//Si el carro esta en el modo carreras entonces ejectuar el juego para que el IA responda y juegue como hub que es
						if (tag.Equals ("IACarRace")) {
								// The AI driver writes into the same Inputer, so the rest of
								// Update treats AI and player input the same way.
								updateInputIACarRace ();
						}
			
						// The speedometer reads only forward velocity, so KPH follows z speed and
						// ignores sideways drift.
						speedometer.CalcSpeed (transform.position, gameObject.rigidbody.velocity.z);
						engine.RPM = CalcEngineRPM (engine.currentGear);
						ShiftGears ();
						// Pitch rises with RPM relative to max RPM: at 3000 of 6000 RPM the pitch
						// is 0.5 + 0.25 = 0.75, and it is capped at 2.
						audio.pitch = Mathf.Abs (engine.RPM / engine.maxRPM) + 0.25f;
						if (audio.pitch > 2)
								audio.pitch = 2;
			
						//Si no estoy en gameplay no tengo que responder por sensores....
						if (_game.getGameState () == eGameState.play) {
								// se simula el golpe de la bocina

								if (inputer.horn) {
										// The horn flag is cleared here after one use, unlike the
										// axes, which are cleared only at the end of Update.
										tocarBocina ();
										inputer.horn = false;
								}
				
								if (tag.Equals ("PlayerCar")) {

										// With nitro off, holding the button starts a burn, which
										// Nitro.ExecNitro pairs with BackNitro below; otherwise
										// the bar recharges by one step per full second of idle
										// time, and the back-nitro sound is stopped between steps.
										if (!nitro.getNitroOn ()) {


												_camara.CameraEffectFadeOut (false);

												if (inputer.nitro) {
														nitro.ExecNitro (engine);
												} else {

														if (timerNitro >= 1) {
																nitro.SetNitro (1, _anguloMaxrotacion);
																timerNitro = 0;
														} else {
																_game.StopBackNitroSound ();
																timerNitro += Time.deltaTime;
														}
												}
												//Encender efecto nitro
										} else {
												// A burn keeps going only while the Game still holds
												// nitro and the button is held; each frame it spawns
												// exhaust flames and spends one step of fuel.
												// Otherwise BackNitro takes back the force and RPM
												// bonus that ExecNitro added.
												if (nitro.getNivelNitro () > 0 && inputer.nitro) {
														//Arreglo el intensidad de la camara
														_camara.CameraEffectNitro ();
														_camara.CameraEffectFadeOut (true);
														generateFlames ();
							
														nitro.SetNitro (-1, _anguloMaxrotacion);
													
												} else {
														nitro.BackNitro (engine);
												}
										}
								}
								;
								// Random.Range with int arguments gives 0 to 19: 5 of 20 rolls
								// turn the light off, and a second roll of 0 to 18 restores it to
								// 5.7, so the light stays as it was for the rest.
								if (frontLights [0].enabled && LightCrash) {
										if (UnityEngine.Random.Range (0, 20) <= 4) {
												frontLights [0].intensity = 0f; 
										} else if (UnityEngine.Random.Range (0, 20) <= 18) {
												frontLights [0].intensity = 0.38f * 15;
										}
								}
				
								//Control del carro...
								float tAngle = Mathf.DeltaAngle (0, gameObject.transform.rotation.eulerAngles.y);
				
								float tRotation = Mathf.DeltaAngle (0, inputer.horizontal * handling.handlingForce) - tAngle;
								//Efecto yaw para giro
								if (Mathf.Abs (tRotation) > cAnguloMaximo) {
										tRotation = tRotation / Mathf.Abs (tRotation);
										tRotation *= cAnguloMaximo;
								}
				
								//Velocidad en eje x
				
								float tVelocity = gameObject.rigidbody.velocity.x;
								// Steering builds sideways speed from handling force, then clamps
								// it: with handling force 40 and full right input, vx grows by 80
								// per second up to a limit of 20 + 40 * 0.05 = 22.
								tVelocity += handling.handlingForce * inputer.horizontal * Time.deltaTime * 2.0f;
								if (Mathf.Abs (tVelocity) > 20.0f + handling.handlingForce * 0.05f) {
										tVelocity = tVelocity / Mathf.Abs (tVelocity);
										tVelocity *= (20.0f + handling.handlingForce * 0.05f);
								}
				
								//Velocidad en eje z (y)
								float tVelocityGo = gameObject.rigidbody.velocity.z;
								// Braking lowers forward speed by brake force per second; AI cars
								// brake twice as hard. A negative forward speed is set to zero, so
								// a car stopped by braking does not roll backwards. Throttle does
								// not touch z here, because drive comes from wheel torque.
								if (inputer.vertical < 0) {
										if (tVelocityGo < 0) {
												tVelocityGo = 0;				
										} else {
												if (tag.Equals ("PlayerCar"))
														tVelocityGo -= breakSystem.breakForce * Time.deltaTime;
												else
														tVelocityGo -= breakSystem.breakForce * 2.0f * Time.deltaTime;
										}
								}
				
				
								// Vertical speed is kept, so gravity and the suspension still act.
								gameObject.rigidbody.velocity = new Vector3 (tVelocity, gameObject.rigidbody.velocity.y, tVelocityGo);
						}
			
						//Rotacion de nitro
						if (!nitro.getNitroOn ()) {
								// rotation.x is the quaternion component, about sin(pitch/2), so
								// 0.04 is roughly 4.6 degrees of pitch. Above that the car is
								// tilted back toward level, and only once near level does
								// limitMovements take over.
								if (Mathf.Abs (transform.rotation.x) > 0.04f) {
										transform.Rotate (Vector3.left * -Time.deltaTime * 30.0f);
								} else {
										limitMovements ();
								}
						}
				}
		
				//CAMBIOS O VALIDACIONES GLOBALES YA CON EL CARRO ARMADO
		
				WheelActions (wheelFL);
				WheelActions (wheelFR);
				WheelActions (wheelRL);
				WheelActions (wheelRR);
		
				//Skidmarks transversal para carro jugador
		
				if (tag.Equals ("PlayerCar")) {
						// A skid sound plays once per skid: it needs hard steering or braking
						// above 75 KPH for more than 0.1 s, and it can play again only after the
						// skid ends or the speed falls to 75 or below.
						if (inputer.horizontal > 0.5f || inputer.horizontal < -0.5f || inputer.vertical < 0) {
								if (speedometer.KPH > 75) {
										_skidSoundTime = _skidSoundTime + Time.deltaTime;
										if (_skidSoundTime > 0.1f) {
												_skidSoundTime = 0.0f;
												if (_playSkidSound) {
														_game.playSkidSound ();
														_playSkidSound = false;
												}
										}
								} else {
										_playSkidSound = true;
										_skidSoundTime = 0.0f;
								}
						} else {
								_playSkidSound = true;
								_skidSoundTime = 0.0f;
						}
				}
		
				//Si estoy frenando encender las luces rojas del carro....
		
				if (inputer.vertical < 0)
						ColorRearLights (Color.red, true);
				else
						ColorRearLights (Color.black, false);

				//Mi inputer srive para cuando entre directamente a GamePlay no lo envien a un estado no definido.


				inputer.SetAxis (0.0f, 0.0f);
		}

		/// <summary>
		/// Simple AI driver: it starts from full throttle and no steering, steers away from road
		/// edges and traffic, and then either follows a car ahead or stays near the player car.
		/// </summary>
		private void updateInputIACarRace ()
		{
				//Por defecto vertical en 1....velocidad y potencia
				inputer.vertical = 1.0f;
				inputer.horizontal = 0.0f;
		
				//Izq = -1 Der = 1
				if (getIACarSensor () == -1) {
						// A sensor result of -1 means something on the left, so the car steers
						// right, and 1 steers left. getIACarSensor is called again for the second
						// test, which casts the rays again and can give a different random choice.
						inputer.horizontal = 1.0f;
				} else if (getIACarSensor () == 1) {

						inputer.horizontal = -1.0f;
				}

				// A positive value means a car is ahead: the plain z gap for traffic, or the gap
				// plus 100 when it is the player car.
				float tDistanceCar = detectForwardCars ();
		
				if (tDistanceCar > 0) {
						//Si el carro que esta en frente se mueve mas lento que yo... me baja la potencia para poder adecuar la velocidad....
						if (tDistanceCar < rigidbody.velocity.z * 0.3f) {
								// Brakes when the gap is under 0.3 s of travel: at 50 units per
								// second it brakes within 15 units.
								inputer.vertical = -1.0f;
						}
			
						//Solo cambio de carril si estoy frente a un carro.
						if (tDistanceCar > 50.0f && UnityEngine.Random.Range (0, 20) == 10) {
								// At most one lane-change flip per frame, with a 1 in 20 chance
								// each frame while the gap is over 50, which includes any sighting
								// of the player car because of the added 100.
								_IACarRaceLeft = !_IACarRaceLeft;
						}
			
						// Lane bounds come from the road width per lane: with width 20 and 4 lanes
						// the car turns back right below x = 2.5 and back left above x = 17.5.
						if (transform.position.x < _game.AnchoRoad / _game.CantidadCarriles * 0.5f) {
								_IACarRaceLeft = false;
						} else if (transform.position.x > _game.AnchoRoad / _game.CantidadCarriles * 3.5f) {
								_IACarRaceLeft = true;
						}
			
						// This overrides the sensor steering whenever a car is ahead.
						if (_IACarRaceLeft) {
								inputer.horizontal = -1.0f;
						} else {
								inputer.horizontal = 1.0f;
						}
				} else {
						//El Carro Falso me queda en un costado del carro del jugador para "juzgar".
			
						tDistanceCar = transform.position.z - _game.getPlayerCar ().transform.position.z;
			
						// With nothing ahead and the car 1 to 10 units in front of the player car,
						// it steers toward the player car's x until they are within 1 unit
						// sideways.
						if (tDistanceCar > 1.0f && tDistanceCar < 10.0f) {
								if (Mathf.Abs (transform.position.x - _game.getPlayerCar ().transform.position.x) > 1.0f) {
										if (transform.position.x > _game.getPlayerCar ().transform.position.x) {
												inputer.horizontal = -1.0f;
										} else {
												inputer.horizontal = 1.0f;
										}
								}
						}
			
				}
		}

		private float SensorController (RaycastHit[] _sensor)
		{
				BoxCollider _bc = (BoxCollider)gameObject.collider;
				Vector3 _direccion; 
				Vector3 _posCarro = gameObject.transform.position;
		
				//variable del retorno.
				float _TiempoRetorno = 0.0f;
		
				float _effective = 10.0f;
				//Efectividad del sensor...vel carro * t segundos 
				_direccion = Vector3.forward; ;
		
				
				if (rigidbody.velocity.z > 0) {
						//Multiplico para que el sensor detecte con tiempo u wa subida de cuesta...
						_effective = rigidbody.velocity.z * 0.5f;
			
				}
		
				_posCarro.z += _bc.size.z * 0.4f;


				_posCarro.y = 0.5f; 

				//Lanzar los rayos de acuerdo al efectivess (Detecttor de carro)...
				Debug.DrawRay (_posCarro, _direccion * _effective, Color.green);
	
				//sensor izq
	
				RaycastHit[] hits = Physics.RaycastAll (_posCarro, _direccion, _effective);
		
				foreach (RaycastHit hit in hits) {
						if (hit.collider.gameObject != this.gameObject) {
								if (hit.collider.gameObject.tag == "IACar") {
										//Si es un carro, ahora solo me muevo si esta en la misma velocidad que yo....
										if (hit.collider.gameObject.transform.position.z > this.transform.position.z)
												return _TiempoRetorno = (hit.collider.gameObject.transform.position.z - this.transform.position.z);
								} else if (hit.collider.gameObject.tag == "PlayerCar") {
										return _TiempoRetorno = (hit.collider.gameObject.transform.position.z - this.transform.position.z) + 100.0f;
								}
						}
				}

		
				//sensor Medio 1.3 metros a la Der
				_posCarro.x += _bc.size.x * 0.5f;
		
				hits = Physics.RaycastAll (_posCarro, _direccion, _effective);
		
				foreach (RaycastHit hit in hits) {
						if (hit.collider.gameObject != this.gameObject) {
								if (hit.collider.gameObject.tag == "IACar") {
										//Si es un carro, ahora solo me muevo si esta en la misma velocidad que yo....
										if (hit.collider.gameObject.transform.position.z > this.transform.position.z)
												return _TiempoRetorno = (hit.collider.gameObject.transform.position.z - this.transform.position.z);
								} else if (hit.collider.gameObject.tag == "PlayerCar") {
										return _TiempoRetorno = (hit.collider.gameObject.transform.position.z - this.transform.position.z) + 100.0f;
								}
						}
				}
		
				//Sensor 2.5 metros a la Der
				_posCarro.x -= _bc.size.x;
		
				hits = Physics.RaycastAll (_posCarro, _direccion, _effective);
		
				foreach (RaycastHit hit in hits) {
						if (hit.collider.gameObject != this.gameObject) {
								if (hit.collider.gameObject.tag == "IACar") {
										//Si es un carro, ahora solo me muevo si esta en la misma velocidad que yo....
										if (hit.collider.gameObject.transform.position.z > this.transform.position.z)
												return _TiempoRetorno = (hit.collider.gameObject.transform.position.z - this.transform.position.z);
								} else if (hit.collider.gameObject.tag == "PlayerCar") {
										return _TiempoRetorno = (hit.collider.gameObject.transform.position.z - this.transform.position.z) + 100.0f;
								}
						}
				}
		
				return _TiempoRetorno;
		}

		/// <summary>
		/// Runs only when nitro is off and the car is near level. It keeps a minimum forward speed,
		/// limits height, sets yaw from sideways speed and eases pitch and roll, and then writes
		/// the whole rotation at once.
		/// </summary>
		private void limitMovements ()
		{
				// Sideways speed is read once up front and used as the source for both yaw and
				// roll.
				float roadAngle = rigidbody.velocity.x;
		
				if (_game.getGameState () == eGameState.play) {
						//Velocidad y limite minimo....
			
						float _minSpeed = 5.0f;
			
						// During play a car can never drop below 5 units per second forward. This
						// also cancels full braking, so braked cars still creep forward.
						if (rigidbody.velocity.z < _minSpeed) {
				
								rigidbody.velocity = new Vector3 (
				                                         rigidbody.velocity.x, 
				                                         rigidbody.velocity.y, 
				                                         _minSpeed);
				
						}
				}
		
				// Limite en altura
		
				Vector3 _position = transform.position;
		
				float _limitY = 0.5f;
		
				// Above 0.5 the car is put back to 0.5 with a strong downward speed, and below 0
				// it is lifted to 0, so its height stays in [0, 0.5].
				if (_position.y > _limitY) {
						_position.y = _limitY;
						rigidbody.velocity = new Vector3 (rigidbody.velocity.x, -20.0f, rigidbody.velocity.z);
				}
				if (_position.y < 0.0f)
						_position.y = 0.0f;
		
				transform.position = _position;
		
				Vector3 _rotation = transform.rotation.eulerAngles;
		
				// Yaw follows sideways speed: vx = 10 turns the car 2 degrees, so the heading
				// shows the drift with no real steering torque.
				_rotation.y = roadAngle * 0.2f;
				transform.rotation = Quaternion.Euler (0.0f, _rotation.y, 0.0f);
		
				_rotation = transform.rotation.eulerAngles;
		
				_rotation.y = transform.rotation.eulerAngles.y;
		
				//Limitar rotacion del carro en eje x...(Inclinacion)
				float _limiteInclinacion = 0.0f;
				// Euler x runs from 0 to 360, so values of 180 and up are folded to a size of 0 to
				// 180 before the 3-degree test.
				if (transform.rotation.eulerAngles.x >= 180.0f) {
						_limiteInclinacion = 360.0f - transform.rotation.eulerAngles.x;
				} else {
						_limiteInclinacion = transform.rotation.eulerAngles.x;
				}
		
		
				// Pitch is only adjusted near level: braking lifts the nose toward the upper cap,
				// throttle dips it toward the lower cap at 10 degrees per second, and coasting
				// lets it decay by 5 times deltaTime each frame.
				if (Mathf.Abs (_limiteInclinacion) <= 3.0f) {
						if (_rotation.x > 180.0f)
								_rotation.x = _rotation.x - 360.0f;
			
			
			
						if (_rotation.x > cAnguloMaximoInclinacion * 0.3f)
								_rotation.x = cAnguloMaximoInclinacion * 0.3f;
			
						if (inputer.vertical < 0) {
								if (_rotation.x < cAnguloMaximoInclinacion * 0.3f)
										_rotation.x += Time.deltaTime * 10.0f;
						} else if (inputer.vertical > 0) {
								if (_rotation.x > -cAnguloMaximoInclinacion * 0.2f) {
										_rotation.x -= Time.deltaTime * 10.0f;
				
				
								}
						} else {
								_rotation.x *= (1.0f - Time.deltaTime * 5.0f);
						}
				}
		
				// Roll is only driven while it is within 80 degrees of level, with half the
				// sideways speed as the target.
				if ((transform.rotation.eulerAngles.z <= 80.0f) || (transform.rotation.eulerAngles.z >= 280.0f))
						_rotation.z = Mathf.LerpAngle (transform.rotation.z, roadAngle * 0.5f, 0.5f);
		
				// Pitch is written doubled and roll doubled with its sign flipped.
				transform.rotation = Quaternion.Euler (_rotation.x * 2.0f, _rotation.y, _rotation.z * -2.0f);
		}

		/// <summary>
		/// Engine RPM is the mean rear wheel RPM times the gear ratio: 400 and 600 RPM in a gear
		/// with ratio 4 give 2000. The floor of 1000 keeps an idle value at standstill.
		/// </summary>
		private float CalcEngineRPM (int gearIndex)
		{
				float _rpm = ((wheelRL.collider.rpm + wheelRR.collider.rpm) * 0.5f) * (engine.gearRatios [gearIndex]);
		
				// Because of this floor, engine RPM never goes below 1000, so the downshift in
				// ShiftGears only fires when minRPM is 1000 or more.
				if (_rpm < 1000)
						_rpm = 1000;
		
				return _rpm;
		}

		//Generar flamas...
		private void generateFlames ()
		{
				// One flame per exhaust pipe, made a child of the car so it moves with it. The
				// nitro flame is used while a burn is on, and the normal flame, with a backfire
				// sound per pipe for the player car, is used otherwise.
				if (nitro.getNitroOn ()) {
						foreach (Transform _exh in _exhaust) {
								GameObject Flame = (GameObject)Instantiate (_FlamesNitroPrefab, _exh.position, _exh.rotation);
								Flame.transform.parent = gameObject.transform;
						}
				} else {
						foreach (Transform _exh in _exhaust) {
								GameObject Flame = (GameObject)Instantiate (_FlamesPrefab, _exh.position, _exh.rotation);
								Flame.transform.parent = gameObject.transform;
								if (tag.Equals ("PlayerCar")) {
										_game.playBackfireSound ();
								}
						}
				}
		}

		/// <summary>
		/// At or above max RPM it picks the first gear, counting up from index 0, whose RPM would
		/// drop below the maximum. At or below min RPM it picks the first gear, counting down from
		/// the last, whose RPM would stay above the minimum. Each shift spawns exhaust flames, and
		/// if no gear fits, the gear stays as it is.
		/// </summary>
		private void ShiftGears ()
		{
				if (engine.RPM >= engine.maxRPM) {
						//Al subir es un proceso lineal naturalmente auto aumenta los rpm cuando se cambia de cambio.... mientras que en bajada depende tambien del KPH
						for (int i = 0; i < engine.gearRatios.Length; ++i) {
								if (CalcEngineRPM (i) < engine.maxRPM) {
										engine.currentGear = i;
				
				
				
										// An upshift without nitro and without a nose-up tilt
										// resets the body's pitch to zero.
										if (!nitro.getNitroOn ()) {
												if (transform.rotation.x > -0.01f) {
														_playerCarBody.rotation = Quaternion.Euler (0, _playerCarBody.rotation.eulerAngles.y, _playerCarBody.rotation.eulerAngles.z);					
												}


										}
					
										generateFlames ();
					
										return;
								}
						}
				}
		
				if (engine.RPM <= engine.minRPM) {
						for (int i = (engine.gearRatios.Length - 1); i >= 0; i--) {
								if (CalcEngineRPM (i) > engine.minRPM) {
										engine.currentGear = i;
					
										generateFlames ();
					
										return;
								}
						}
				}
		}
		//TRaccion por llantas...

		private void WheelActions (Wheel wheel)
		{
				// Sets drive torque, places the visible wheel on the ground and spins it. _force
				// and _maxRPM start from the upgraded engine values and are changed locally for AI
				// cars.
				float _torque = 0.0f;
				float _force = engine.force;
				float _maxRPM = engine.maxRPM;
		
				// AI speed balancing: cars more than 100 behind the player car get 10% more force
				// and RPM, more than 10 behind get 2%, and more than 250 ahead are slowed to half
				// the player car's forward speed. Otherwise they get 0.5% more force, and their
				// RPM limit is cut by 4% above gear index 4.
				if (tag.Equals ("IACarRace")) {
						if (transform.position.z < _game.getPlayerCar ().transform.position.z - 100.0f) {
								_maxRPM *= 1.1f;
								_force *= 1.1f;
						} else if (transform.position.z < _game.getPlayerCar ().transform.position.z - 10.0f) {
								_maxRPM *= 1.02f;
								_force *= 1.02f;
						} else if (transform.position.z > _game.getPlayerCar ().transform.position.z + 250.0f) {
								// This directly sets forward velocity instead of changing torque,
								// so an AI car far ahead is pulled back at once.
								rigidbody.velocity = new Vector3 (
				                                  rigidbody.velocity.x, 
				                                  rigidbody.velocity.y, 
				                                  _game.getPlayerCar ().rigidbody.velocity.z * 0.5f);
						} else {
								_force *= 1.005f;
								if (engine.currentGear > 4)
										_maxRPM *= 0.96f;
						}
				}
		
				// Rear-wheel drive only, and only below the RPM limit: throttle gives force times
				// input, and coasting above 50 KPH gives 10% of the plain engine force without the
				// AI bonus. Front wheels and cars at the limit get zero torque.
				if (!wheel.isFront) { //Tracción trasera
						if (Mathf.Abs (engine.RPM) < _maxRPM) {
								if (inputer.vertical > 0 && _maxRPM >= 0)
										_torque += _force * inputer.vertical;
								else if (inputer.vertical == 0 && speedometer.KPH > 50)
										_torque += engine.force * 0.1f;
						}
			
				}
		
				// Torque is written every call, so it drops to zero as soon as input stops or the
				// limit is reached.
				wheel.collider.motorTorque = _torque;
		
				//Rotar llantas
		
				RaycastHit hit;
		
				//Posicion deseada
				Vector3 wheelPos = wheel.collider.transform.TransformPoint (wheel.collider.center);
				Vector3 _posOffset = Vector3.zero;
		
		
				//Primero lanzar un rayo y si me atravieza asignar la posicion respectiva de la llanta en el respectivo punto....
				if (Physics.Raycast (wheelPos, -wheel.collider.transform.up, out hit, wheel.collider.suspensionDistance + wheel.collider.radius)) {
		
						// The visible wheel sits one radius above the ground point found by a
						// downward ray as long as the suspension plus radius; without a hit it
						// hangs at full suspension travel.
						wheel.transform.position = hit.point + (wheel.collider.transform.up * wheel.collider.radius) + _posOffset;
				} else {
		
						wheel.transform.position = wheelPos - (wheel.collider.transform.up * wheel.collider.suspensionDistance) + _posOffset;
				}
		
		
		
				// WheelCollider rpm times 360 over 60 gives degrees per second, so 100 RPM adds
				// 600 degrees each second.
				wheel.rotationValue += wheel.collider.rpm * 6.0f * Time.deltaTime;
		
		
		
				// Front wheels also turn visually by up to 10 degrees each way with the steering
				// input.
				if (wheel.isFront)
						wheel.transform.rotation = wheel.collider.transform.rotation * Quaternion.Euler (wheel.rotationValue, inputer.horizontal * 10, 0.0f);
				else
						wheel.transform.rotation = wheel.collider.transform.rotation * Quaternion.Euler (wheel.rotationValue, 0, 0.0f);
		
				if (wheel.getSkidmark () != null) {
						//Calcular las marcas del skidmark....
						if ((inputer.horizontal > 0.5f && wheel.isLeft || inputer.horizontal < -0.5f && !wheel.isLeft || inputer.vertical < 0) && speedometer.KPH > 75) {
								wheel.skidmarkTime += Time.deltaTime;
								if (wheel.skidmarkTime > 0.3f) {
										wheel.getSkidmark ().SetActive (false);
								} else if (wheel.skidmarkTime > 0.1f) {
										wheel.getSkidmark ().SetActive (true);
								}
						} else {
								wheel.skidmarkTime = wheel.skidmarkTime * 0.5f;
								if (wheel.skidmarkTime < 0.1f && wheel.skidmarkTime > 0.0f) {
										wheel.skidmarkTime = 0.0f;
										wheel.getSkidmark ().SetActive (false);
								}
						}
				}

		}

		/// <summary>
		/// Plays the horn, then asks every IACar within 20 units straight ahead at height 0.5 to
		/// make way through darLugar.
		/// </summary>
		private void tocarBocina ()
		{
				_game.playHornSound ();
				//Mirar si alguien esta en frente....
				Vector3 _posCarro = gameObject.transform.position;
				_posCarro.y = 0.5f;
		
				//Lanzar rayo de efectividad....
				RaycastHit[] hits = Physics.RaycastAll (_posCarro, Vector3.forward, 20.0f);
		
				foreach (RaycastHit hit in hits) {
						if (hit.collider.gameObject.tag == "IACar") {
								IACarController _carrin = hit.collider.gameObject.GetComponent<IACarController> ();
								_carrin.darLugar ();
						}
				}

		}

		private void ColorRearLights (Color color, bool pEnabled)
		{
				for (int i = 0; i < rearLights.Length; ++i) {
						rearLights [i].color = color;
						rearLights [i].enabled = pEnabled;
				}
		}

		/// <summary>
		/// Reflection tint for the car paint: 0.1 grey by default, and darker at 0.025 in night
		/// mode during play.
		/// </summary>
		private Color getMaterialReflectionColor ()
		{
				Color _color = new Color (0.1f, 0.1f, 0.1f, 1);
		
				if (Configuration.Instance.getNightMode () && _inGame) {
						_color.r = 0.025f;
						_color.g = 0.025f;
						_color.b = 0.025f;
				}
		
				return _color;
		}

		/// <summary>
		/// Only the first body object gets the race paint, unlike setPlayerColor, which repaints
		/// every material slot of every body object.
		/// </summary>
		private void setIACarRaceColor ()
		{
				_body [0].renderer.material = _pinturaIACarRace;
				_body [0].renderer.material.SetColor ("_ReflectColor", getMaterialReflectionColor ());
		}

		/// <summary>
		/// Returns which side is blocked: 1 for the right, -1 for the left, 0 for clear. Three
		/// forward rays at -1.2, 0 and +1.2 reach 0.35 s of travel (5 units when not moving
		/// forward), and two diagonal rays from ±1.0, angled out by 0.3, reach a fixed 5 units.
		/// </summary>
		private int getIACarSensor ()
		{
				BoxCollider _bc = (BoxCollider)gameObject.collider;
				Vector3 _direccion; 
				Vector3 _posCarro = gameObject.transform.position;
		
				float _effective = 5.0f;
		
				_direccion = Vector3.forward;
		
				if (rigidbody.velocity.z > 0) {
						_effective = rigidbody.velocity.z * 0.35f;
			
				}
				// Rays start near the front of the box collider at height 0.5, so they pass
				// through low obstacles and cars at bumper height.
				_posCarro.z += _bc.size.z * 0.4f;
		
				_posCarro.y = 0.5f; 
		
				//sensor izq
				SensorLeft = Physics.RaycastAll (new Vector3 (_posCarro.x - 1.2f, _posCarro.y, _posCarro.z), _direccion, _effective);
		
				//sensor Medio 1.3 metros a la Der
				SensorMedium = Physics.RaycastAll (_posCarro, _direccion, _effective);
		
				//Sensor 2.5 metros a la Der
				SensorRight = Physics.RaycastAll (new Vector3 (_posCarro.x + 1.2f, _posCarro.y, _posCarro.z), _direccion, _effective);
		
				//Sensor Diagonal a la der y a l azquierda....
				SensorDiagDer = Physics.RaycastAll (
                                       new Vector3 (_posCarro.x + 1.0f, _posCarro.y, _posCarro.z), 
                                       new Vector3 (_direccion.x + 0.3f, _direccion.y, _direccion.z), 
                                       5.0f);
		
				SensorDiagIzq = Physics.RaycastAll (
                                       new Vector3 (_posCarro.x - 1.0f, _posCarro.y, _posCarro.z), 
                                       new Vector3 (_direccion.x - 0.3f, _direccion.y, _direccion.z), 
                                       5.0f);
		
				//Mirar si me toca un lado de Carretera
				foreach (RaycastHit hit in SensorDiagDer) {
						// Order sets priority: road edges first through the diagonals, then a car
						// straight ahead, then cars or obstacles on either side.
						if (hit.collider.gameObject.tag == "Road") {
								return 1;
						}
				}
		
				foreach (RaycastHit hit in SensorDiagIzq) {
						if (hit.collider.gameObject.tag == "Road") {
								return -1;
						}
				}
		
				// With a car straight ahead, a blocked right side gives 1 and a car on the left
				// gives -1.
				foreach (RaycastHit hit in SensorMedium) {
						if (hit.collider.gameObject.tag == "IACar") {
								foreach (RaycastHit hit2 in SensorRight) {
										if (hit2.collider.gameObject.tag == "IACar" || hit2.collider.gameObject.tag == "cow" || hit2.collider.gameObject.name == "Transversal Car") {
												return 1;
										}
								}
				
								foreach (RaycastHit hit2 in SensorLeft) {
										if (hit2.collider.gameObject.tag == "IACar") {
												return -1;
										}
								}

								// If both sides are clear, Random.Range(0, 2) gives 0 or 1, so the
								// result is -1 or 1 with even odds.
								return UnityEngine.Random.Range (0, 2) * 2 - 1;
						}
				}

				foreach (RaycastHit hit2 in SensorRight) {
						if (hit2.collider.gameObject.tag == "IACar" || hit2.collider.gameObject.tag == "cow" || hit2.collider.gameObject.name == "Transversal Car") {
								return 1;
						}
				}
		
				foreach (RaycastHit hit2 in SensorLeft) {
						if (hit2.collider.gameObject.tag == "IACar" || hit2.collider.gameObject.tag == "cow" || hit2.collider.gameObject.name == "Transversal Car") {
								return -1;
						}
				}
		
				return 0;
		}
	
		/// <summary>
		/// Returns false and changes nothing when pId is out of range for _pinturas; otherwise
		/// every material slot on each body object gets that paint with the current reflection
		/// tint.
		/// </summary>
		public bool setPlayerColor (int pId)
		{
				bool _result = false;
		
				if (pId > -1 && pId < _pinturas.Length) {
			
						Material[] _mats;
						foreach (GameObject obj in _body) {
								// The array read from materials is changed locally and has to be
								// assigned back below for the renderer to use it.
								_mats = obj.GetComponent<MeshRenderer> ().materials; //Copy to local array
								for (int i = 0; i < obj.renderer.materials.Length; i++) {
										_mats [i] = _pinturas [pId];
										_mats [i].SetColor ("_ReflectColor", getMaterialReflectionColor ());
								}
								obj.renderer.materials = _mats;
						}
			
						_result = true;
				}
		
		
				return _result;
		}

		/// <summary>
		/// Casts three forward rays from the front of the car at height 0.5: centre, then half a
		/// collider width to the right, then half a width to the left. Reach is half a second of
		/// forward travel, or 10 units when not moving forward. The debug rays are green when
		/// clear, red for traffic and blue for the player car.
		/// </summary>
		private float detectForwardCars ()
		{
				BoxCollider _bc = (BoxCollider)gameObject.collider;
				Vector3 _direccion; 
				Vector3 _posCarro = gameObject.transform.position;
		
				//variable del retorno.
				float _TiempoRetorno = 0.0f;
		
				float _effective = 10.0f;
				//Efectividad del sensor...vel carro * t segundos 
				_direccion = Vector3.forward; ;
		
				if (rigidbody.velocity.z > 0) {
						//Multiplico para que el sensor detecte con tiempo u wa subida de cuesta...
						_effective = rigidbody.velocity.z * 0.5f;
			
				}
		
				_posCarro.z += _bc.size.z * 0.4f;
		
				_posCarro.y = 0.5f; 
		
				//Lanzar los rayos de acuerdo al efectivess (Detecttor de carro)...
				Debug.DrawRay (_posCarro, _direccion * _effective, Color.green);
	
				//sensor centro
	
				RaycastHit[] hits = Physics.RaycastAll (_posCarro, _direccion, _effective);
		
				// RaycastAll does not sort hits by distance, so the first match found is returned,
				// not surely the nearest. An IACar only counts when it is ahead in z.
				foreach (RaycastHit hit in hits) {
						if (hit.collider.gameObject != this.gameObject) {
								if (hit.collider.gameObject.tag == "IACar") {
										//Si es un carro, ahora solo me muevo si esta en la misma velocidad que yo....
										if (hit.collider.gameObject.transform.position.z > this.transform.position.z) {
												Debug.DrawRay (_posCarro, _direccion * _effective, Color.red);
												return _TiempoRetorno = (hit.collider.gameObject.transform.position.z - this.transform.position.z);
										}
								} else if (hit.collider.gameObject.tag == "PlayerCar") {
										Debug.DrawRay (_posCarro, _direccion * _effective, Color.blue);
										// A player car hit returns its gap plus 100, so callers
										// can tell it apart from traffic with a plain gap, and it
										// is not checked for being ahead.
										return _TiempoRetorno = (hit.collider.gameObject.transform.position.z - this.transform.position.z) + 100.0f;
								}
						}
				}
		
				//sensor Medio 1.3 metros a la Der
				_posCarro.x += _bc.size.x * 0.5f;
		
				hits = Physics.RaycastAll (_posCarro, _direccion, _effective);
		
				foreach (RaycastHit hit in hits) {
						if (hit.collider.gameObject != this.gameObject) {
								if (hit.collider.gameObject.tag == "IACar") {
										//Si es un carro, ahora solo me muevo si esta en la misma velocidad que yo....
										if (hit.collider.gameObject.transform.position.z > this.transform.position.z) {
												Debug.DrawRay (_posCarro, _direccion * _effective, Color.red);
												return _TiempoRetorno = (hit.collider.gameObject.transform.position.z - this.transform.position.z);
										}
								} else if (hit.collider.gameObject.tag == "PlayerCar") {
										Debug.DrawRay (_posCarro, _direccion * _effective, Color.blue);
										return _TiempoRetorno = (hit.collider.gameObject.transform.position.z - this.transform.position.z) + 100.0f;
								}
						}
				}
		
				//Sensor 2.5 metros a la Der
				_posCarro.x -= _bc.size.x;
		
				hits = Physics.RaycastAll (_posCarro, _direccion, _effective);
		
				foreach (RaycastHit hit in hits) {
						if (hit.collider.gameObject != this.gameObject) {
								if (hit.collider.gameObject.tag == "IACar") {
										//Si es un carro, ahora solo me muevo si esta en la misma velocidad que yo....
										if (hit.collider.gameObject.transform.position.z > this.transform.position.z) {
												Debug.DrawRay (_posCarro, _direccion * _effective, Color.red);
												return _TiempoRetorno = (hit.collider.gameObject.transform.position.z - this.transform.position.z);
										}
								} else if (hit.collider.gameObject.tag == "PlayerCar") {
										Debug.DrawRay (_posCarro, _direccion * _effective, Color.blue);
										return _TiempoRetorno = (hit.collider.gameObject.transform.position.z - this.transform.position.z) + 100.0f;
								}
						}
				}
		
				// Zero means nothing was found, which updateInputIACarRace reads as a clear road.
				return _TiempoRetorno;
		}
		//Validacion de golpes entre carros..

		private void OnCollisionEnter (Collision col)
		{
				//Si son carros...
				if (col.gameObject.tag == "IACar") {
						// Every hit by an IACar marks that car as collided, whatever this car's
						// tag, but damage and effects below only follow the first player-car hit
						// on a given IACar.
						IACarController carro = col.gameObject.GetComponent<IACarController> ();
						if (!carro.getCollision ())
								carro.setCollision ();
			
						//Kpms
						float kmp = Mathf.Abs (speedometer.KPH);
			
						// Above 100 KPH the crash is fatal: the rider may be ejected, ten times
						// the current health is passed to reduceHealth, and ChoqueController is
						// turned on. At or below 100 KPH the KPH value itself is the damage.
						if (tag.Equals ("PlayerCar") && !carro.getPlayerCarCollision ()) {
								carro.setPlayerCarCollision ();
								//Si va en moto, damelo con todo y aplique ragdoll...
				
								if (kmp > 100.0f) {
										// Ejection stops the engine sound, detaches the hip bone
										// so the camera follows the rider, turns the rider into a
										// physics ragdoll pushed along the car's velocity, and
										// kills all wheel torque.
										if (EsMoto && !ChocolaMoto) {
												BxAds.GetInstance ().GPUnlockIncrementalAchievement ("YOUR_ACHIEVEMENT_ID", 1);
												ChocolaMoto = true;
												// Paro musiquitas
												audio.Stop ();
												// Sueltar a conductor
												//Arrastrar cámara
					
												GameObject __go = GameObject.FindGameObjectWithTag ("PlayerCar");
					
												// Only a child named hip is detached and passed to
												// the camera as its new target.
												foreach (Transform tr in __go.GetComponentsInChildren<Transform>()) {
														//Buscar posición de camara...
														if (tr.gameObject.name == "hip") {
																tr.parent = null;
																_camara.setPlayerCar (tr);
														}
												}
					
												_Conductor = GameObject.FindGameObjectWithTag ("Conductor");
												ragdoll = _Conductor.GetComponent<AnimatorToRagdoll> ();
												ragdoll.SetChildRigidBodiesKinimatic (false);
					
												ragdoll.FuerzaALaEspina (rigidbody.velocity);
					
					
												// AddForce is applied at the next physics step, so
												// zeroing velocity right after clears the old motion
												// and the push then launches the car up and forward
												// from rest.
												rigidbody.AddForce ((Vector3.up + transform.forward) * 40000.0f);
												rigidbody.velocity = Vector3.zero;
					
												_camara.setCameraInCollision (true);
					
												ragdoll.SetChildCollider (true);
												//Matar el carro....
												wheelFL.collider.motorTorque = 0f;
												wheelFR.collider.motorTorque = 0f;
												wheelRL.collider.motorTorque = 0f;
												wheelRR.collider.motorTorque = 0f;
										}
				
										//Auditivo de choque...
										_game.reduceHealth (_game.getHealth () * 10);
										//Activar sensor de choque...
										GetComponent<ChoqueController> ().enabled = true;
								} else {
										// At low speed the car keeps going unless this damage
										// brings health to exactly 0, in which case the rider goes
										// limp without detaching the camera.
										_game.reduceHealth (kmp);
	
										if (_game.getHealth () == 0.0f) {
												//Paro musiquitas
												ChocolaMoto = true;
												audio.Stop ();
					
												//Sueltar a conductor
												_Conductor = GameObject.FindGameObjectWithTag ("Conductor");
												ragdoll = _Conductor.GetComponent<AnimatorToRagdoll> ();
												ragdoll.SetChildRigidBodiesKinimatic (false);
												ragdoll.FuerzaALaEspina (rigidbody.velocity);
					
												rigidbody.velocity = Vector3.zero;
												ragdoll.SetChildCollider (true);
					
										}
								}
			
								//Crash... colocando gafas
								_camara.setCollision (kmp);
			
								//Cortarle la velocidad a en efecto rebote....
								rigidbody.velocity = rigidbody.velocity * 0.5f;
			
								//Auditivo
								_game.playCrashSound ();
			
								//Particulas
								GameObject _sparkPrefab2 = (GameObject)Instantiate (_sparkPrefab, new Vector3 (col.contacts [0].point.x, 0.5f, col.contacts [0].point.z), Quaternion.identity);
			
								// Sparks are placed at the first contact point at height 0.5 and
								// made children of this car so they move with it.
								_sparkPrefab2.transform.parent = transform;
						}
			
						//El carro contrario sale girando hacia el lado opuesto...
						float _lado = 1.0f;
						// _lado is -1 when this car is to the left of the other one, which flips
						// the spin direction.
						if (gameObject.transform.position.x < col.gameObject.transform.position.x)
								_lado = -1.0f;
			
						if (col.gameObject.rigidbody != null) {
								// The hit car spins at 10 times _lado times KPH/100 radians per
								// second about y, so a hit at 100 KPH spins it at 10, and it takes
								// a tenth of this car's already halved velocity.
								col.gameObject.rigidbody.angularVelocity = new Vector3 (0.0f, -10.0f * _lado * kmp * 0.01f, 0.0f);
								col.gameObject.rigidbody.velocity = rigidbody.velocity * 0.1f;
						}
			
				} else if (col.gameObject.name == "Transversal Car" || col.gameObject.tag == "cow") {
						// Transversal Car and cow hits always cost health equal to KPH, and only
						// the PlayerCar tag shakes the camera.
						float kmp = Mathf.Abs (speedometer.KPH);
			
						_game.reduceHealth (kmp);
			
						if (tag.Equals ("PlayerCar"))
								//Crash... colocando gafas
								_camara.setCollision (kmp);
			
						//Cortarle la velocidad a en efecto rebote....
						rigidbody.velocity = rigidbody.velocity * 0.5f;
			
						//Auditivo
						_game.playCrashSound ();
			
						//Particulas
						GameObject _sparkPrefab2 = (GameObject)Instantiate (_sparkPrefab, new Vector3 (col.contacts [0].point.x, 0.5f, col.contacts [0].point.z), Quaternion.identity);
			
						_sparkPrefab2.transform.parent = transform;
				}

				// Hitting an IACarRace car while burning nitro with a nose-up tilt past the
				// threshold ejects the rider the same way as the fast IACar crash, but without the
				// achievement step.
				if (col.gameObject.tag.Equals ("IACarRace")) {
		
						float _limiteInclinacion = 0.0f;
						// Euler x is folded as in limitMovements, so tilts either way are compared
						// by size.
						if (transform.rotation.eulerAngles.x >= 180.0f) {
								_limiteInclinacion = 360.0f - transform.rotation.eulerAngles.x;
						} else {
								_limiteInclinacion = transform.rotation.eulerAngles.x;
						}
			
						float _velxIA=gameObject.rigidbody.velocity.x;
				
						// si el nitro está activo y el carro tiene inclinación...
						if (nitro.getNitroOn ()) {
								if (Mathf.Abs (_limiteInclinacion) >= Mathf.Abs (_anguloMaxrotacion.x) / 5) {
										//Rescirse el conductor....
										// Paro musiquitas
										ChocolaMoto = true;
										audio.Stop ();
					
										// Sueltar a conductor
										//Arrastrar cámara
					
										GameObject __go = GameObject.FindGameObjectWithTag ("PlayerCar");
					
										foreach (Transform tr in __go.GetComponentsInChildren<Transform>()) {
												//Buscar posición de camara...
												if (tr.gameObject.name == "hip") {
														tr.parent = null;
														_camara.setPlayerCar (tr);
												}
										}
					
										_Conductor = GameObject.FindGameObjectWithTag ("Conductor");
										ragdoll = _Conductor.GetComponent<AnimatorToRagdoll> ();
										ragdoll.SetChildRigidBodiesKinimatic (false);
					
										ragdoll.FuerzaALaEspina (rigidbody.velocity);
					
					
										rigidbody.AddForce ((Vector3.up + transform.forward) * 40000.0f);
										rigidbody.velocity = Vector3.zero;
					
										_camara.setCameraInCollision (true);
					
										ragdoll.SetChildCollider (true);
										//Matar el carro....
										wheelFL.collider.motorTorque = 0f;
										wheelFR.collider.motorTorque = 0f;
										wheelRL.collider.motorTorque = 0f;
										wheelRR.collider.motorTorque = 0f;
					
										//Auditivo de choque...
										_game.reduceHealth (_game.getHealth () * 10);
										//Activar sensor de choque...
										GetComponent<ChoqueController> ().enabled = true;
								}
						}
				}


		}

		/// <summary>
		/// While the player car touches an IACar or IACarRace car, it is moved 0.05 units sideways
		/// away from that car each physics contact step, scaled by timeScale, so the two bodies
		/// separate.
		/// </summary>
		void OnCollisionStay (Collision collisionInfo)
		{
				Collider car = collisionInfo.collider;
		
				if (tag.Equals ("PlayerCar")) {
						if (car.tag == "IACar" || car.tag == "IACarRace") {
								Vector3 _posPlayerCar = rigidbody.position;
				
								if (car.transform.position.x < transform.position.x) {
										//PlayerCar a la der...
										_posPlayerCar.x += 0.05f * Time.timeScale;
								} else {
										//PlayerCar a la izq...
										_posPlayerCar.x -= 0.05f * Time.timeScale;
								}
				
								// This writes the transform directly, which moves the car sideways
								// past the physics solver.
								transform.position = _posPlayerCar;
						}
				}
		}

		public Inputer getInputer ()
		{
				return inputer;
		}

		public ePlayerCarType getCarType ()
		{
				return _carType;
		}

		/// <summary>
		/// Rear-left radius stands for all four wheels.
		/// </summary>
		public float getWheelRadius ()
		{
				return wheelRL.collider.radius;
		}
		//CLASES DE CARRO

		//Variables de llantas...
		[System.Serializable]
		public class Wheel
		{
				/*Aqui pasa algo curioso... Internamente ya se mueven las llantas en modo droppered.... pero si quieres una llanta
				independiente del collider (para cambios apariencia) tienes que seleccionar uno por uno los componentes (llantas pegadas al
				carro con collider)*/
						public Transform transform;
						public WheelCollider collider;
						/// <summary>
						/// Spin angle in degrees, added up by WheelActions from collider RPM and
						/// used as the x rotation of the visible wheel.
						/// </summary>
						public float rotationValue;
						/// <summary>
						/// Seconds of skid condition counted by WheelActions.
						/// </summary>
						public float skidmarkTime;
						public ParticleSystem psSmoke;
						/// <summary>
						/// Front wheels get no drive torque and turn visually with steering.
						/// </summary>
						public bool	isFront;
						/// <summary>
						/// Decides which steering direction counts as a skid for this wheel.
						/// </summary>
						public bool isLeft;
						private GameObject _skidmark;
		
						public GameObject getSkidmark ()
						{
								return _skidmark;
						}
		
						public void setSkidmark ()
						{
						}
				}

		//CLASES ESPECIALES
		//SATATS DEL MOTOR...
		//--------------------------------
		[System.Serializable]
		public class Engine
		{
				/// <summary>
				/// Indexed by currentGear; each ratio multiplies the rear wheel RPM to give engine
				/// RPM.
				/// </summary>
				public float[] gearRatios;//Cuando los cambios despues de cierto RPM
				public int currentGear;   //Cambio actual...
				[SerializeField]
				private float _force;//fuerza o potencia del motor....
				public float minRPM;      //rpm minimos
		
				private int upgradeLevel;
		
				[SerializeField]
				private float _maxRPM;
				public float RPM;      //Motor rpm
		
				/// <summary>
				/// Upgrades scale the base value linearly by Common.cCoeficienteUpgrade per level,
				/// and nitro changes to _maxRPM are scaled in the same way.
				/// </summary>
				public float maxRPM {
						get{ return (_maxRPM * (1 + Common.cCoeficienteUpgrade * upgradeLevel)); }
				}

				/// <summary>
				/// Read as the upgraded value, but the setter adds its argument to the base force
				/// instead of replacing it. That is why nitro writes +200 and then -200.
				/// </summary>
				public float force {
						get{ return (_force * (1 + Common.cCoeficienteUpgrade * upgradeLevel)); }
						set{ _force += value; }
				}
		
				/// <summary>
				/// Stores the level only; maxRPM and force compute their upgraded values on each
				/// read.
				/// </summary>
				public void upgrade (int pLevel)
				{
						upgradeLevel = pLevel;
				}
		
				/// <summary>
				/// The level values are a hundredth of max RPM, which is the scale these methods
				/// return.
				/// </summary>
				public float getLevel ()
				{
						return maxRPM * 0.01f;
				}
		
				public void setmaxRPM (float val)
				{
						this._maxRPM += val;
				}
		
				public float getOriginalLevel ()
				{
						return _maxRPM * 0.01f;
				}
		
				/// <summary>
				/// The top value is the base max RPM plus 15%, a fixed factor apart from
				/// Common.cCoeficienteUpgrade.
				/// </summary>
				public float getMaxLevel ()
				{
						return (_maxRPM * (1.15f) * 0.01f);
				}
		
				/// <summary>
				/// The next level stays at the current one once Common.cMaxUpgrade is reached, so
				/// the value stops growing at the top level.
				/// </summary>
				public float getNextLevel ()
				{
						int _upgradeLevel;
				
						if (upgradeLevel == Common.cMaxUpgrade) {
								_upgradeLevel = upgradeLevel;
						} else {
								_upgradeLevel = upgradeLevel + 1;
						}
				
						return (_maxRPM * (1 + Common.cCoeficienteUpgrade * _upgradeLevel)) * 0.01f;
				}

				public void SetRPM (float val)
				{
						this.RPM = val;
				}
		}
	
		[System.Serializable]
		public class BreakSystem
		{
				private int upgradeLevel;
				[SerializeField]
				private float _breakForce;
		
				/// <summary>
				/// Each level adds a flat 2.5: a base of 10 at level 2 gives 15.
				/// </summary>
				public float breakForce {
						get{ return (_breakForce + (2.5f * upgradeLevel)); }
				}
		
				public void upgrade (int pLevel)
				{
						upgradeLevel = pLevel;
				}
		
				public float getLevel ()
				{
						return breakForce * 1;
				}
		
				public float getOriginalLevel ()
				{
						return _breakForce * 1;
				}
		
				/// <summary>
				/// Base plus 7.5 matches the brake force at level 3.
				/// </summary>
				public float getMaxLevel ()
				{
						return (_breakForce + 7.5f);
				}
		
				/// <summary>
				/// Same cap as Engine.getNextLevel, with the flat 2.5 step per level.
				/// </summary>
				public float getNextLevel ()
				{
						int _upgradeLevel;
				
						if (upgradeLevel == Common.cMaxUpgrade) {
								_upgradeLevel = upgradeLevel;
						} else {
								_upgradeLevel = upgradeLevel + 1;
						}
				
						return (_breakForce + 2.5f * _upgradeLevel);
				}
		}
	
		[System.Serializable]
		public class Handling
		{
				//Mejoras tipo manejo - handling force
				private int upgradeLevel;
				[SerializeField]
				private float _handlingForce;
		
				/// <summary>
				/// Same flat 2.5 per level as the brakes; Update uses it both for the sideways
				/// speed gain and for the sideways speed cap.
				/// </summary>
				public float handlingForce {
						get{ return (_handlingForce + (2.5f * upgradeLevel)); }
				}
		
				public void upgrade (int pLevel)
				{
						upgradeLevel = pLevel;
				}
		
				public float getLevel ()
				{
						return handlingForce * 1;
				}
		
				public float getOriginalLevel ()
				{
						return _handlingForce * 1;
				}
		
				public float getMaxLevel ()
				{
						// Base plus 7.5 matches the handling force at level 3.
						return (_handlingForce + 7.5f);
				}
		
				public float getNextLevel ()
				{
						int _upgradeLevel;
				
						if (upgradeLevel == Common.cMaxUpgrade) {
								_upgradeLevel = upgradeLevel;
						} else {
								_upgradeLevel = upgradeLevel + 1;
						}
				
						return (_handlingForce + 2.5f * _upgradeLevel);
				}
		}
	
		//Clases como el input
		public class Inputer
		{
				/// <summary>
				/// Not read anywhere by this controller.
				/// </summary>
				public bool handbreak;
				public float vertical;		//Y axis
				public float horizontal;	//X axis
		
				//Bocina
				public bool horn;
		
				//Nitro asignar por botón en txt
				public bool nitro;
		
				/// <summary>
				/// Takes vertical first and horizontal second; Update calls it with zeros once per
				/// frame to end that frame's input.
				/// </summary>
				public void SetAxis (float pVertical, float pHorizontal)
				{
						horizontal = pHorizontal;
						vertical = pVertical;
			
				}
		
				public void SetHorn (bool pHorn)
				{
						horn = pHorn;
				}
		
				public void SetNitro (bool pNitro)
				{
						nitro = pNitro;
				}
		}

		//Clase skydemetro
		public class Speedometer
		{
				/// <summary>
				/// Only z is kept, so Distance counts forward travel between calls. It starts at
				/// the origin, so the first call measures from z = 0.
				/// </summary>
				private Vector3 lastPos;
		
				public float KPH;
				public float MPH;
				public float Distance;
		
				/// <summary>
				/// Called once per Update with the current position and z velocity.
				/// </summary>
				public void CalcSpeed (Vector3 currentPosition, float pVelocity)
				{
						// Dropping x and y keeps lane changes and bumps from adding to the
						// distance.
						currentPosition.x = 0.0f;
						currentPosition.y = 0.0f;
			
						Distance = Vector3.Distance (lastPos, currentPosition);
						lastPos = currentPosition;
			
						// KPH is forward velocity times Common.cCoeficienteVelocidad, and it is
						// negative when moving backwards, which is why callers take its absolute
						// value.
						this.KPH = pVelocity * Common.cCoeficienteVelocidad; //100 = 200km
						// Converted with 1.609344 km per mile.
						this.MPH = this.KPH / 1.609344f;
				}
		}
	
		//Clase Nitro
		[System.Serializable]
		public class Nitro
		{
				//Barra de nitro....
				private Game _game;
				/// <summary>
				/// Holds the last change passed to the Game, not the bar level itself, which
				/// getNivelNitro reads from the Game.
				/// </summary>
				[SerializeField]
				private float NivelNitro;
				/// <summary>
				/// Added on top of each recharge step.
				/// </summary>
				[SerializeField]
				private float SumarNitro;
				[SerializeField]
				private float MaxNitro = 100.0f;
				/// <summary>
				/// Nitro spent per burn frame.
				/// </summary>
				[SerializeField]
				private float ConsumoNitro = 0.1f;
				/// <summary>
				/// True from ExecNitro until BackNitro; Update uses it to choose between charging
				/// and burning.
				/// </summary>
				private bool NitroOn;
		
				/// <summary>
				/// Only the Game is kept; the car argument is not stored.
				/// </summary>
				public void init (Game val, CarController valCar)
				{
						this._game = val;
				}
		
				/// <summary>
				/// A positive val recharges, and only while the Game's nitro is below MaxNitro. A
				/// negative val always spends ConsumoNitro and tilts the player car nose-up at 15
				/// degrees per second until its pitch reaches the size of angRot.x.
				/// </summary>
				public void SetNitro (float val, Vector3 angRot)
				{
						//Ajuste de unicidad de los rayos....
						if (_game.getNitro () < MaxNitro || val < 0) {
						   	if (val < 0) {	
									// DeltaAngle folds the 0 to 360 Euler pitch into -180 to 180
									// so that its size can be compared.
									if (Mathf.Abs (Mathf.DeltaAngle (0, GameObject.FindWithTag ("PlayerCar").transform.rotation.eulerAngles.x)) < Mathf.Abs (angRot.x)) {
											GameObject.FindWithTag ("PlayerCar").transform.Rotate (Vector3.left * Time.deltaTime * 15);
									}
									// Spending uses the fixed rate; the size of val is ignored.
									NivelNitro = ConsumoNitro * -1;
								} else {
										NivelNitro = val + SumarNitro;
							}
			
								// The value passed is the change for this step: 1 plus SumarNitro
								// when charging, or minus ConsumoNitro when burning.
								_game.setNitro (NivelNitro);
						}

				}
		
				/// <summary>
				/// Start of a burn: adds 200 to base force and 1000 to base max RPM through
				/// Engine's adding setters. BackNitro takes off exactly these amounts, so the two
				/// calls must stay paired.
				/// </summary>
				public void ExecNitro (Engine _engine)
				{
						NitroOn = true;
						//Le doy nitro....
						_engine.force = 200;
						_engine.setmaxRPM (+1000);
						// The back-nitro sound only starts when its source is nearly silent and
						// more than 3 units of nitro remain.
						if (_game.AudioSourceNitro.audio.volume <= 0.02f && _game.getNitro () > 3) {
								_game.playBackNitroSound ();
						}
				}
		
				/// <summary>
				/// Ends a burn by taking back the +200 force and +1000 max RPM added by ExecNitro.
				/// </summary>
				public void BackNitro (Engine _engine)
				{
						NitroOn = false;
						_engine.force = -200;				
						_engine.setmaxRPM (-1000);	
				}
		
				public bool getNitroOn ()
				{
						return NitroOn;
				}
		
				/// <summary>
				/// Reads the current bar level from the Game, so every car that shares the Game
				/// sees the same level.
				/// </summary>
				public float getNivelNitro ()
				{
						return _game.getNitro ();
				}
		}
}
