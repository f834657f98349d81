using UnityEngine;

// Checkpoint (el _checkpoint de Game): trigger de lado a lado del camino.
// La moto del jugador al pasarlo suma checkpoint y tiempo; despues se corre al siguiente.
public class Checkpoint : MonoBehaviour
{
	//Distancia entre checkpoints (la de Game.init)
	private const float cDistanciaCheckpoint = 4000f;

	private Game _game;

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "PlayerCar")
			pasarCheckpoint();
	}

	private void pasarCheckpoint()
	{
		if(getGame() == null)
			return;

		_game.addcheckPoint();
		_game.addTime();
		_game.IncCheckpointInThisGame();

		//El siguiente checkpoint
		transform.position += new Vector3(0f, 0f, cDistanciaCheckpoint);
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
