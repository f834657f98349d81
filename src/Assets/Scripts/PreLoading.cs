/*
 * Loads the SceneLoading scene as soon as this object starts.
 */
using UnityEngine;

public class PreLoading : MonoBehaviour
{
	private void Start()
	{
		Application.LoadLevel("SceneLoading");
	}
}
