/*
 * Holds the prefabs that the scripts instantiate, set in the inspector, and hands them out by enum
 * or index. FrontLimit asks for a random piece of the current road type, and IACarsPool asks for
 * traffic cars by its loop counter.
 */
using UnityEngine;

// Lista de prefabs del juego (recurso "PrefabsList", tag "PrefabsList")
public class PrefabsList : MonoBehaviour
{
    [System.Serializable]
    public class RoadList
    {
        public GameObject[] Roads;
    }

    [SerializeField]
    private GameObject[] _playerCars;           // por ePlayerCarType
    [SerializeField]
    private GameObject[] _playerConductors;     // por ePlayerConductorType
    [SerializeField]
    private RoadList[] _roads;                  // por eRoadType
    [SerializeField]
    private GameObject[] _iaCars;
    [SerializeField]
    private GameObject _cow;
    [SerializeField]
    private GameObject _spark;
    [SerializeField]
    private GameObject _carFlames;
    [SerializeField]
    private GameObject _carNitroFlames;

    public GameObject getPlayerCar(ePlayerCarType pType)
    {
        return _playerCars[(int)pType];
    }

    public GameObject getPlayerConductor(ePlayerConductorType pType)
    {
        return _playerConductors[(int)pType];
    }

    /// <summary>
    /// Random.Range with ints leaves out the upper bound, so each piece of the type is equally
    /// likely. The enum value must match the order of _roads.
    /// </summary>
    public GameObject getRandomRoad(eRoadType pType)
    {
        GameObject[] roads = _roads[(int)pType].Roads;
        return roads[Random.Range(0, roads.Length)];
    }

    /// <summary>
    /// The modulo cycles through the prefabs: with 3 prefabs, index 4 gives the second one.
    /// </summary>
    public GameObject getIACar(int pIndex)
    {
        return _iaCars[pIndex % _iaCars.Length];
    }

    public GameObject getCow()
    {
        return _cow;
    }

    public GameObject getSpark()
    {
        return _spark;
    }

    public GameObject getCarFlames()
    {
        return _carFlames;
    }

    public GameObject getCarNitroFlames()
    {
        return _carNitroFlames;
    }
}
