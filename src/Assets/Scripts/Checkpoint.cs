using UnityEngine;

// Checkpoint (el _checkpoint de Game): trigger de lado a lado del camino.
// La moto del jugador al pasarlo suma checkpoint y tiempo; despues se corre al siguiente.
public class Checkpoint : MonoBehaviour
{
	//Distancia entre checkpoints (la de Game.init)
	private const float cDistanciaCheckpoint = 4000f;

	private Game _game;

	void Awake()
	{
		_game = GameObject.Find("Game").GetComponent<Game>();
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "PlayerCar")
			pasarCheckpoint();
	}

	private void pasarCheckpoint()
	{
		_game.addcheckPoint();
		_game.addTime();
		_game.IncCheckpointInThisGame();

		//El siguiente checkpoint
		transform.position += new Vector3(0f, 0f, cDistanciaCheckpoint);
	}

}
