using UnityEngine;

// Efectos del choque fuerte en la moto: el cristal roto del HUD y el parpadeo del faro.
// Esta deshabilitado; CarController lo habilita despues del choque, hace su trabajo una vez y se deshabilita.
public class ChoqueController : MonoBehaviour
{
	private Game _game;
	private CarController _carController;

	void Start()
	{
		_carController = GetComponent<CarController>();
		_game = GameObject.Find("Game").GetComponent<Game>();
	}

	void Update()
	{
		//Cristal roto solo para la moto del jugador
		if(tag == "PlayerCar")
			_game.setCrashGlass(true);

		//Faro parpadeando (CarController lo hace mientras LightCrash)
		_carController.LightCrash = true;

		enabled = false;
	}
}
