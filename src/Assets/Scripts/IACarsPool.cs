using UnityEngine;
using System.Collections.Generic;

// Pool de autos del trafico: se crean todos al empezar y se reusan.
// Un auto estacionado esta inactivo y fuera del camino (IACarController.setIsActive(false)).
public class IACarsPool
{
	private List<IACarController> _iaCars;

	public IACarsPool(int pCantidad)
	{
		_iaCars = new List<IACarController>();

		PrefabsList _prefabsList = GameObject.FindWithTag("PrefabsList").GetComponent<PrefabsList>();

		for(int i = 0; i < pCantidad; i++)
		{
			//getIACar va rotando entre los prefabs del trafico
			GameObject iacar = (GameObject)Object.Instantiate(_prefabsList.getIACar(i), IACarController.cPosicionEstacionado, Quaternion.identity);

			IACarController _controller = iacar.GetComponent<IACarController>();
			_controller.setIsActive(false);

			_iaCars.Add(_controller);
		}
	}

	//Estaciona todos los autos (nueva partida)
	public void init()
	{
		foreach(IACarController _controller in _iaCars)
		{
			if(_controller != null)
				_controller.setIsActive(false);
		}
	}

	//Un auto estacionado, o null si todos andan
	public GameObject getIACar()
	{
		int cantidad = _iaCars.Count;

		if(cantidad == 0)
			return null;

		//Empiezo en uno al azar para que no salga siempre el mismo modelo
		int inicio = Random.Range(0, cantidad);

		for(int i = 0; i < cantidad; i++)
		{
			IACarController _controller = _iaCars[(inicio + i) % cantidad];

			if(_controller != null && !_controller.getIsActive())
				return _controller.gameObject;
		}

		return null;
	}

	//Cuantos autos andan en el camino
	public int cantIACarActive()
	{
		int cantidad = 0;

		foreach(IACarController _controller in _iaCars)
		{
			if(_controller != null && _controller.getIsActive())
				cantidad++;
		}

		return cantidad;
	}
}
