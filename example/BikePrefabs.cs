// The bike and rider prefabs that PrefabsList holds, built in code with blank art.
using UnityEngine;

public static class BikePrefabs
{
    public static GameObject[] makeBikes()
    {
        return new GameObject[(int)ePlayerCarType.MaxCars];
    }

    public static GameObject[] makeRiders()
    {
        return new GameObject[3];
    }
}
