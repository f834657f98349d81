using UnityEngine;

// Auto del trafico (tag "IACar", con Rigidbody y BoxCollider).
// IACarSpawner lo pone en el camino; maneja por su carril, frena detras del de adelante,
// cambia de carril solo o cuando el jugador toca la bocina, y cuenta el adelantamiento del jugador.
// Cuando queda lejos del jugador se estaciona para que IACarsPool lo reuse.
public class IACarController : MonoBehaviour
{
	//Donde quedan los autos estacionados (inactivos, fuera del camino)
	public static Vector3 cPosicionEstacionado = new Vector3(0f, -100f, -1000f);

	//Velocidad propia (en z, unidades/seg; el velocimetro muestra el doble en km/h)
	[SerializeField]
	private float _velocidadMinima = 10f;
	[SerializeField]
	private float _velocidadMaxima = 20f;

	//Velocidad de costado al cambiar de carril
	[SerializeField]
	private float _velocidadLateral = 4f;

	//Espera antes del cambio de carril automatico (segundos)
	[SerializeField]
	private float _retrasoCambioMinimo = 1f;
	[SerializeField]
	private float _retrasoCambioMaximo = 3f;

	//Largo del sensor de adelante (frena detras de otro auto)
	[SerializeField]
	private float _distanciaSensor = 15f;

	//Mas lejos que esto del jugador se estaciona
	[SerializeField]
	private float _distanciaAtras = 50f;
	[SerializeField]
	private float _distanciaAdelante = 1000f;

	private Game _game;

	private bool _isActive;
	private int _numeroCarril;
	private float _velocidad;		//velocidad deseada en z (negativa si viene de frente)

	//Cambio de carril
	private bool _cambiandoCarril;
	private float _xDestino;
	private float _direccionCambio;
	private bool _cambioAutomatico;
	private float _tiempoCambio;

	//Choques
	private bool _collision;
	private bool _playerCarCollision;

	//Adelantamiento del jugador
	private bool _overtake;
	private bool _jugadorVisto;
	private bool _jugadorDetras;

	//========================================================================================================================================
	// ESTADO
	//========================================================================================================================================

	void Awake()
	{
		_game = GameObject.Find("Game").GetComponent<Game>();
	}

	//true: anda por el camino (ya posicionado por el spawner); false: estacionado
	public void setIsActive(bool pActive)
	{
		_isActive = pActive;

		_collision = false;
		_playerCarCollision = false;
		_overtake = false;
		_jugadorVisto = false;
		_cambiandoCarril = false;
		_cambioAutomatico = false;

		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;

		if(pActive)
		{
			transform.rotation = Quaternion.identity;
			gameObject.SetActive(true);
		}
		else
		{
			transform.position = cPosicionEstacionado;
			transform.rotation = Quaternion.identity;
			gameObject.SetActive(false);
		}
	}

	public bool getIsActive()
	{
		return _isActive;
	}

	//Carril 1..CantidadCarriles, centrado como lo calcula IACarSpawner
	public void setNumeroCarril(int pCarril)
	{
		_numeroCarril = Mathf.Clamp(pCarril, 1, _game.CantidadCarriles);
		_xDestino = getPosicionCarril(_numeroCarril);
		_cambiandoCarril = false;

		Vector3 _pos = transform.position;
		_pos.x = _xDestino;
		transform.position = _pos;
	}

	//Elige su velocidad; en doble sentido la mitad izquierda viene de frente
	public void setVelocity()
	{
		_velocidad = Random.Range(_velocidadMinima, _velocidadMaxima);

		if(esContramano(_numeroCarril))
		{
			_velocidad = -_velocidad;
			transform.rotation = Quaternion.Euler(0f, 180f, 0f);
		}
		else
		{
			transform.rotation = Quaternion.identity;
		}

		rigidbody.velocity = new Vector3(0f, 0f, _velocidad);
	}

	//Cambia de carril solo, una vez, un rato despues
	public void setCambioCarrilAutomatico()
	{
		_cambioAutomatico = true;
		_tiempoCambio = Random.Range(_retrasoCambioMinimo, _retrasoCambioMaximo);
	}

	//Bocina del jugador: me corro a un carril libre del costado
	public void darLugar()
	{
		if(!_isActive || _collision || _cambiandoCarril)
			return;

		int _carril = elegirCarrilLibre(true);

		if(_carril > 0)
			cambiarCarril(_carril);
	}

	public bool getCollision()
	{
		return _collision;
	}

	//Chocado: deja de manejar, se mueve con lo que le dio el choque
	public void setCollision()
	{
		_collision = true;
		_cambiandoCarril = false;
		_cambioAutomatico = false;
	}

	public bool getPlayerCarCollision()
	{
		return _playerCarCollision;
	}

	public void setPlayerCarCollision()
	{
		_playerCarCollision = true;
	}

	//========================================================================================================================================
	// UPDATE
	//========================================================================================================================================

	void Update()
	{
		GameObject _playerCar = _game.getPlayerCar();

		if(_playerCar == null)
			return;

		float _zJugador = _playerCar.transform.position.z;
		float _z = transform.position.z;

		//Muy atras o muy adelante del jugador: lo estaciono para reusarlo
		if(_z < _zJugador - _distanciaAtras || _z > _zJugador + _distanciaAdelante)
		{
			setIsActive(false);
			return;
		}

		contarAdelantamiento(_playerCar);

		//Chocado: no manejo mas
		if(_collision)
			return;

		//Cambio de carril automatico
		if(_cambioAutomatico && !_cambiandoCarril)
		{
			_tiempoCambio -= Time.deltaTime;

			if(_tiempoCambio <= 0f)
			{
				int _carril = elegirCarrilLibre(false);

				if(_carril > 0)
				{
					_cambioAutomatico = false;
					cambiarCarril(_carril);
				}
				else
				{
					//Ocupado, pruebo de nuevo en un rato
					_tiempoCambio = 0.5f;
				}
			}
		}

		//Movimiento de costado hasta el carril destino
		float _velocidadX = 0f;

		if(_cambiandoCarril)
		{
			float _dx = _xDestino - transform.position.x;

			if(_dx * _direccionCambio <= _velocidadLateral * Time.deltaTime)
			{
				Vector3 _pos = transform.position;
				_pos.x = _xDestino;
				transform.position = _pos;
				_cambiandoCarril = false;
			}
			else
			{
				_velocidadX = _direccionCambio * _velocidadLateral;
			}
		}

		rigidbody.velocity = new Vector3(_velocidadX, 0f, getVelocidadConSensor());
	}

	//========================================================================================================================================
	// PRIVADAS
	//========================================================================================================================================


	private float getPosicionCarril(int pCarril)
	{
		float _anchoCarril = _game.AnchoRoad / _game.CantidadCarriles;

		return _anchoCarril / 2f + _anchoCarril * (pCarril - 1);
	}

	//En doble sentido los carriles de la mitad izquierda vienen de frente
	private bool esContramano(int pCarril)
	{
		return _game.getGameMode() == eGameMode.TwoWay && pCarril <= _game.CantidadCarriles / 2;
	}

	//Carril del camino y del mismo sentido que el mio
	private bool carrilValido(int pCarril)
	{
		if(pCarril < 1 || pCarril > _game.CantidadCarriles)
			return false;

		return esContramano(pCarril) == esContramano(_numeroCarril);
	}

	private float getLargo()
	{
		return ((BoxCollider)collider).size.z;
	}

	//Sin autos ni motos cerca de mi altura en ese carril
	private bool carrilLibre(int pCarril)
	{
		float _largo = getLargo();

		Vector3 _origen = new Vector3(getPosicionCarril(pCarril), 0.5f, transform.position.z - _largo - 5f);

		RaycastHit[] hits = Physics.RaycastAll(_origen, Vector3.forward, _largo * 3f + 10f);

		foreach(RaycastHit hit in hits)
		{
			GameObject _otro = hit.collider.gameObject;

			if(_otro != gameObject && (_otro.tag == "IACar" || _otro.tag == "IACarRace" || _otro.tag == "PlayerCar"))
				return false;
		}

		return true;
	}

	//Carril libre de al lado (0 si no hay); para la bocina me alejo del jugador
	private int elegirCarrilLibre(bool pLejosDelJugador)
	{
		int _izq = _numeroCarril - 1;
		int _der = _numeroCarril + 1;

		bool _izqLibre = carrilValido(_izq) && carrilLibre(_izq);
		bool _derLibre = carrilValido(_der) && carrilLibre(_der);

		if(_izqLibre && _derLibre)
		{
			GameObject _playerCar = _game.getPlayerCar();

			if(pLejosDelJugador && _playerCar != null)
			{
				float _dx = _playerCar.transform.position.x - transform.position.x;

				if(Mathf.Abs(_dx) > 0.5f)
				{
					if(_dx > 0)
						return _izq;
					else
						return _der;
				}
			}

			if(Random.Range(0, 2) == 0)
				return _izq;
			else
				return _der;
		}

		if(_izqLibre)
			return _izq;

		if(_derLibre)
			return _der;

		return 0;
	}

	private void cambiarCarril(int pCarril)
	{
		_numeroCarril = pCarril;
		_xDestino = getPosicionCarril(pCarril);
		_direccionCambio = Mathf.Sign(_xDestino - transform.position.x);
		_cambiandoCarril = true;
	}

	//Mi velocidad en z, sin pasar al que tengo adelante en el carril
	private float getVelocidadConSensor()
	{
		float _sentido = Mathf.Sign(_velocidad);
		float _rapidez = Mathf.Abs(_velocidad);

		Vector3 _direccion = Vector3.forward * _sentido;
		Vector3 _origen = transform.position + _direccion * (getLargo() * 0.5f + 0.1f);
		_origen.y = 0.5f;

		RaycastHit[] hits = Physics.RaycastAll(_origen, _direccion, _distanciaSensor);

		foreach(RaycastHit hit in hits)
		{
			GameObject _otro = hit.collider.gameObject;

			if(_otro == gameObject)
				continue;

			if(_otro.tag == "IACar" || _otro.tag == "IACarRace" || _otro.tag == "PlayerCar")
			{
				float _rapidezOtro = 0f;

				if(_otro.rigidbody != null)
					_rapidezOtro = _otro.rigidbody.velocity.z * _sentido;

				//Al jugador que viene de frente no lo espero
				if(_otro.tag == "PlayerCar" && _rapidezOtro <= 0f)
					continue;

				_rapidez = Mathf.Min(_rapidez, Mathf.Max(_rapidezOtro, 0f));
				break;
			}
		}

		return _rapidez * _sentido;
	}

	//El jugador me pasa rapido y sin chocarme: un adelantamiento, una sola vez
	private void contarAdelantamiento(GameObject pPlayerCar)
	{
		bool _detras = pPlayerCar.transform.position.z < transform.position.z;

		if(_jugadorVisto && _jugadorDetras && !_detras && !_overtake && !_playerCarCollision && _game.getGameState() == eGameState.play)
		{
			if(pPlayerCar.GetComponent<CarController>().speedometer.KPH > _game.getMinVelocityOverTake())
			{
				_overtake = true;
				_game.addOvertake();
			}
		}

		_jugadorDetras = _detras;
		_jugadorVisto = true;
	}
}
