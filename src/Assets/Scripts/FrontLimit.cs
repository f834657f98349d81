using UnityEngine;

// Fin de cada tramo de camino (objeto "FrontLimit", tag "frontLimit", trigger).
// Cuando llega la moto del jugador pone el tramo siguiente aca, bajo "Roads", y se borra:
// el tramo nuevo trae su propio FrontLimit en su final.
public class FrontLimit : MonoBehaviour
{
	//Tramos de cada tipo de camino, por eRoadType (los de Game.init)
	private static readonly int[] cMaxTramos = { 10, 2, 4, 4, 5 };

	private bool _usado;
	private Game _game;

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "PlayerCar")
			ponerSiguienteTramo();
	}

	void Update()
	{
		//Por si la moto lo cruzo tan rapido que no toco el trigger
		if(_usado || getGame() == null)
			return;

		GameObject _playerCar = _game.getPlayerCar();

		if(_playerCar != null && _playerCar.transform.position.z > transform.position.z)
			ponerSiguienteTramo();
	}

	private void ponerSiguienteTramo()
	{
		//Uno solo por FrontLimit; los que Game esta borrando ya no tienen el tag
		if(_usado || gameObject.tag != "frontLimit" || getGame() == null)
			return;

		_usado = true;

		//Cuento el tramo; pasado el maximo sigue el siguiente tipo de camino
		if(_game.getRoadCount() < _game.getMaxRoadCount())
		{
			_game.setRoadCount(_game.getRoadCount() + 1);
		}
		else
		{
			eRoadType _tipo;

			if(_game.getRoadType() == eRoadType.RoadForest)
				_tipo = eRoadType.RoadField;
			else
				_tipo = (eRoadType)((int)_game.getRoadType() + 1);

			_game.setRoadType(_tipo);
			_game.setRoadCount(1);
			_game.setMaxRoadCount(cMaxTramos[(int)_tipo]);
		}

		PrefabsList _prefabsList = GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>();

		GameObject _road = (GameObject)Instantiate(_prefabsList.getRandomRoad(_game.getRoadType()), new Vector3(0f, 0f, transform.position.z), Quaternion.identity);

		GameObject _roads = GameObject.Find("Roads");

		if(_roads == null)
		{
			_roads = new GameObject();
			_roads.name = "Roads";
		}

		_road.transform.parent = _roads.transform;

		//Me borro; Game.crearRoad busca el unico "FrontLimit", el del tramo nuevo
		gameObject.tag = "Untagged";
		gameObject.name = "FrontLimitUsado";
		Destroy(gameObject);
	}

	private Game getGame()
	{
		if(_game == null)
		{
			GameObject _go = GameObject.Find("Game");

			if(_go != null)
				_game = _go.GetComponent<Game>();
		}

		return _game;
	}
}
