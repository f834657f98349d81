// The Unity player's part: registers the resources and the scenes (built in code, as Unity would load them
// from its files), boots ScenePreLoading, runs two seconds of frames, then reads commands, one a line.
using System;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        boot();
        string line;
        while ((line = Console.ReadLine()) != null)
            if (!Commands.run(line))
                break;
    }

    public static void boot()
    {
        UnityEngine.Random.InitState(0);
        Player.loadAssets(addResources);
        StartScenes.add();
        SelectionScenes.add();
        RideScenes.add();
        Player.start("ScenePreLoading");
        Commands.frames(2 * Commands.FramesPerSecond);
    }

    // Todo lo que Main carga de Resources
    private static void addResources()
    {
        foreach (string name in new[] { "PrefabsObjects", "PrefabsPlayerCars", "PrefabsIAcars", "PrefabsRoads" })
            Player.addResource(name, new GameObject(name));
        for (int i = 1; i <= 4; i++)
            Player.addResource("Music/tr" + i, Build.clip("tr" + i));

        GameObject music = new GameObject("MusicSource");
        music.AddComponent<AudioSource>();
        Build.add<MusicController>(music, "MenuMusic", Resources.Load("Music/tr1"),
            "IngameMusic", new[] { Resources.Load("Music/tr2"), Resources.Load("Music/tr3"), Resources.Load("Music/tr4") });
        Player.addResource("MusicSource", music);

        GameObject list = new GameObject("PrefabsList");
        list.tag = "PrefabsList";
        Build.add<PrefabsList>(list, "_playerCars", BikePrefabs.makeBikes(), "_playerConductors", BikePrefabs.makeRiders(),
            "_roads", RidePrefabs.makeRoads(), "_iaCars", RidePrefabs.makeTraffic(), "_cow", RidePrefabs.makeCow(),
            "_spark", RidePrefabs.makeEffect("Spark"), "_carFlames", RidePrefabs.makeEffect("Flames"),
            "_carNitroFlames", RidePrefabs.makeEffect("NitroFlames"));
        Player.addResource("PrefabsList", list);
    }
}
