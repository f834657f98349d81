// The traffic, road and effect prefabs that PrefabsList holds, built in code with blank art.
using UnityEngine;

public static class RidePrefabs
{
    // El camino: 4 carriles de 4 m (Game.AnchoRoad, Game.CantidadCarriles) y tramos de 300 m
    public const float AnchoRoad = 16;
    public const int CantidadCarriles = 4;
    public const float LargoTramo = 300;

    // Uno o dos tramos por eRoadType; el de ciudad con un auto que cruza
    public static PrefabsList.RoadList[] makeRoads()
    {
        PrefabsList.RoadList[] roads = new PrefabsList.RoadList[5];
        int[] pieces = { 2, 1, 2, 1, 1 };
        for (int type = 0; type < roads.Length; type++)
        {
            GameObject[] list = new GameObject[pieces[type]];
            for (int i = 0; i < list.Length; i++)
                list[i] = Player.prefab(makeRoad((eRoadType)type + "_" + (i + 1), (eRoadType)type == eRoadType.RoadCity));
            roads[type] = new PrefabsList.RoadList();
            roads[type].Roads = list;
        }
        return roads;
    }

    // Un tramo que empieza en su origen; su "FrontLimit" al final pide el tramo siguiente
    private static GameObject makeRoad(string name, bool city)
    {
        GameObject road = Build.obj(name, null);
        road.tag = "Road";

        // Bordes del camino: los sensores de la moto rival los buscan por el tag
        foreach (float x in new[] { -0.5f, AnchoRoad + 0.5f })
        {
            GameObject side = Build.obj("Guardrail", road.transform, x, 0.5f, LargoTramo / 2);
            side.tag = "Road";
            Build.add<BoxCollider>(side, "size", new Vector3(1, 1, LargoTramo));
        }

        GameObject limit = Build.obj("FrontLimit", road.transform, AnchoRoad / 2, 0.5f, LargoTramo);
        limit.tag = "frontLimit";
        Build.add<BoxCollider>(limit, "isTrigger", true, "size", new Vector3(AnchoRoad + 20, 4, 4));
        limit.AddComponent<FrontLimit>();

        if (city)
        {
            // Cruza cerca del final del tramo: a toda velocidad la moto pasa antes que el
            GameObject car = Build.obj("Transversal Car", road.transform, 40, 0.2f, LargoTramo - 50);
            car.transform.rotation = Quaternion.Euler(0, -90, 0);
            Build.add<BoxCollider>(car, "center", new Vector3(0, 0.6f, 0), "size", new Vector3(2, 1.6f, 4.5f));
            car.AddComponent<IACarTransversal>();
        }
        return road;
    }

    // Autos del trafico: IACarsPool los instancia rotando entre estos
    public static GameObject[] makeTraffic()
    {
        string[] names = { "IACarSedan", "IACarTruck", "IACarVan" };
        float[] lengths = { 4.5f, 7f, 5f };
        float[] minSpeeds = { 12, 9, 10 };
        float[] maxSpeeds = { 20, 14, 17 };
        GameObject[] cars = new GameObject[names.Length];
        for (int i = 0; i < cars.Length; i++)
        {
            GameObject car = Build.obj(names[i], null);
            car.tag = "IACar";
            Build.add<Rigidbody>(car, "mass", 1000f);
            Build.add<BoxCollider>(car, "center", new Vector3(0, 0.6f, 0), "size", new Vector3(2, 1.6f, lengths[i]));
            // Se corre de carril rapido: con la bocina a 20 m deja pasar a la moto
            Build.add<IACarController>(car, "_velocidadMinima", minSpeeds[i], "_velocidadMaxima", maxSpeeds[i], "_velocidadLateral", 8f);
            cars[i] = Player.prefab(car);
        }
        return cars;
    }

    public static GameObject makeCow()
    {
        GameObject cow = Build.obj("Cow", null);
        cow.tag = "cow";
        Build.add<BoxCollider>(cow, "center", new Vector3(0, 0.8f, 0), "size", new Vector3(1, 1.6f, 2.2f));
        return Player.prefab(cow);
    }

    // Chispa y llamas del escape: se borran solas (ParticleDestroyer)
    public static GameObject makeEffect(string name)
    {
        GameObject effect = Build.obj(name, null);
        effect.AddComponent<ParticleDestroyer>();
        return Player.prefab(effect);
    }
}
