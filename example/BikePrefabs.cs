// The bike and rider prefabs that PrefabsList holds, built in code with blank art.
using UnityEngine;

public static class BikePrefabs
{
    // Radio de las ruedas: las rpm del motor son las de la rueda (v / (2 pi r) * 60) por el cambio
    private const float WheelRadius = 0.35f;

    // Los mismos cambios en todas: con el ultimo, maxRPM da la velocidad maxima (de 150 a 200 km/h)
    private static readonly float[] GearRatios = { 8f, 5.5f, 4f, 3.1f, 2.5f };

    // Las pinturas de cada moto; la primera es eCarColor.Azul
    private static readonly string[] Colors = { "Azul", "Rojo", "Negro" };

    public static GameObject[] makeBikes()
    {
        GameObject[] bikes = new GameObject[(int)ePlayerCarType.MaxCars];
        for (int i = 0; i < bikes.Length; i++)
            bikes[i] = Player.prefab(makeBike((ePlayerCarType)i, i));
        return bikes;
    }

    public static GameObject[] makeRiders()
    {
        ePlayerConductorType[] types = { ePlayerConductorType.BikerMale, ePlayerConductorType.FatMale, ePlayerConductorType.SexyGirl };
        GameObject[] riders = new GameObject[types.Length];
        for (int i = 0; i < riders.Length; i++)
            riders[i] = Player.prefab(makeRider(types[i]));
        return riders;
    }

    // Una moto; 'level' (su lugar en la lista) hace crecer motor, freno y manejo.
    // Empuje de las dos ruedas traseras: 2 * fuerza / radio / masa por segundo
    private static GameObject makeBike(ePlayerCarType type, int level)
    {
        string model = type.ToString().Substring(3);    // "CarXV750" -> "XV750"
        GameObject bike = new GameObject(type.ToString());
        bike.tag = "PlayerCar";
        Build.add<Rigidbody>(bike, "mass", 100f);
        Build.add<BoxCollider>(bike, "size", new Vector3(0.8f, 1.2f, 2.2f), "center", new Vector3(0, 0.6f, 0));
        Build.add<AudioSource>(bike, "clip", Build.clip("Motor" + model));
        bike.AddComponent<AudioListener>();

        Material[] paints = new Material[Colors.Length];
        for (int i = 0; i < paints.Length; i++)
            paints[i] = Build.material(model + "_" + Colors[i]);
        GameObject body = Build.obj("Body", bike.transform, 0, 0.6f, 0);
        body.AddComponent<MeshRenderer>().sharedMaterials = new[] { paints[0] };

        // La cintura del conductor va en la mancuerna; las manos en el manubrio
        GameObject mancuerna = Build.obj("MancuernaPoint", bike.transform, 0, 0.85f, -0.25f);
        GameObject manubrio = Build.obj("Manubrio", bike.transform, 0, 1.05f, 0.55f);
        GameObject manoIzq = Build.obj("PosManoIzq", manubrio.transform, -0.35f, 0, 0);
        GameObject manoDer = Build.obj("PosManoDer", manubrio.transform, 0.35f, 0, 0);

        Light rear = Build.obj("RearLight", bike.transform, 0, 0.8f, -1.1f).AddComponent<Light>();
        rear.enabled = false;
        Light front = Build.obj("FrontLight", bike.transform, 0, 0.9f, 1.1f).AddComponent<Light>();
        front.enabled = false;
        Transform exhaust = Build.obj("Exhaust", bike.transform, 0.2f, 0.4f, -1.0f).transform;

        CarController.Engine engine = new CarController.Engine();
        Build.set(engine, "gearRatios", (float[])GearRatios.Clone(), "currentGear", 0, "_force", 200f + 30f * level, "minRPM", 2000f,
            "_maxRPM", 5150f + 275f * level);
        CarController.BreakSystem brake = new CarController.BreakSystem();
        Build.set(brake, "_breakForce", 20f + 2f * level);
        CarController.Handling handling = new CarController.Handling();
        Build.set(handling, "_handlingForce", 10f + level);
        // Nitro: se llena 5 por segundo y se gasta 0.5 por cuadro (unos 3 s el tanque lleno)
        CarController.Nitro nitro = new CarController.Nitro();
        Build.set(nitro, "NivelNitro", 0f, "SumarNitro", 4f, "MaxNitro", 100f, "ConsumoNitro", 0.5f);

        // _anguloMaxrotacion.x: hasta donde levanta la rueda con nitro (x del cuaternion, unos 11 grados)
        Build.add<CarController>(bike, "_carType", type, "_pinturas", paints, "_pinturaIACarRace", Build.material(model + "_Race"),
            "_body", new[] { body }, "_mancuernaPoint", mancuerna, "_posManoIzq", manoIzq, "_posManoDer", manoDer,
            "_manubrio", manubrio,
            "wheelFL", wheel(bike, "WheelFL", 0.75f, true, true), "wheelFR", wheel(bike, "WheelFR", 0.75f, true, false),
            "wheelRL", wheel(bike, "WheelRL", -0.75f, false, true), "wheelRR", wheel(bike, "WheelRR", -0.75f, false, false),
            "engine", engine, "breakSystem", brake, "handling", handling, "nitro", nitro,
            "rearLights", new[] { rear }, "frontLights", new[] { front },
            "_playerCarBody", body.transform, "_exhaust", new[] { exhaust }, "_anguloMaxrotacion", new Vector3(0.1f, 0, 0));

        // Deshabilitado hasta el choque
        bike.AddComponent<ChoqueController>().enabled = false;
        return bike;
    }

    // Una rueda: lo que se ve y su WheelCollider, cada una con sus objetos (la moto tiene dos adelante y dos atras, juntas)
    private static CarController.Wheel wheel(GameObject bike, string name, float z, bool front, bool left)
    {
        float x = left ? -0.01f : 0.01f;
        CarController.Wheel w = new CarController.Wheel();
        w.transform = Build.obj(name, bike.transform, x, WheelRadius, z).transform;
        w.collider = Build.add<WheelCollider>(Build.obj(name + "Collider", bike.transform, x, WheelRadius, z),
            "radius", WheelRadius, "suspensionDistance", 0.1f);
        w.isFront = front;
        w.isLeft = left;
        return w;
    }

    // Un conductor: la raiz kinematica, la cadera "hip" que sale volando en el choque, y su cintura
    private static GameObject makeRider(ePlayerConductorType type)
    {
        GameObject rider = new GameObject(type.ToString());
        rider.tag = "Conductor";
        Build.add<Rigidbody>(rider, "isKinematic", true);
        GameObject hip = Build.obj("hip", rider.transform, 0, 0.9f, -0.15f);
        hip.AddComponent<Rigidbody>();
        Build.add<BoxCollider>(hip, "size", new Vector3(0.4f, 0.5f, 0.3f));
        GameObject mano = Build.obj("ManoPoint", rider.transform, 0, 0.9f, 0);
        Build.add<AnimatorToRagdoll>(rider, "_manoPoint", mano, "_hip", hip.transform);
        rider.AddComponent<AudioListener>();
        return rider;
    }
}
