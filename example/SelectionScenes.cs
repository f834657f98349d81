// Scenes SceneCarSelection, SceneStore, SceneConductorSelection, SceneModeSelection, SceneTimeSelection
// and SceneInputSelection, built in code.
using UnityEngine;

public static class SelectionScenes
{
    public static void add()
    {
    }
}
