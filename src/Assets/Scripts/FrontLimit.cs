using UnityEngine;

// Fin de cada tramo de camino (objeto "FrontLimit", tag "frontLimit", trigger).
// Cuando llega la moto del jugador pone el tramo siguiente aca, bajo "Roads", y se borra:
// el tramo nuevo trae su propio FrontLimit en su final.
public class FrontLimit : MonoBehaviour
{
	//Tramos de cada tipo de camino, por eRoadType (los de Game.init)
	private static int[] cMaxTramos = { 10, 2, 4, 4, 5 };

	private Game _game;

	void Awake()
	{
		_game = GameObject.Find("Game").GetComponent<Game>();
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "PlayerCar")
			ponerSiguienteTramo();
	}

	private void ponerSiguienteTramo()
	{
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

		_road.transform.parent = GameObject.Find("Roads").transform;

		//Me borro: el tramo nuevo trae su FrontLimit
		Destroy(gameObject);
	}

}
