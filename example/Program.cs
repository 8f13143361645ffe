// The host's part: registers the location scene, builds the race scene as the engine would load
// it from the scene file, presses the level's play button and runs a minute of the race.
using UnityEngine;

// Lanes are laneWidth apart and centred on x = 0. LaneX places them.
const float laneWidth = 4f;

// The scene is registered before anything loads, so a load of the first location name runs
// BuildLocation to create that scene's objects.
Engine.scenes[Main.sceneLocations[0]] = BuildLocation;

GameProfile profile = Make<GameProfile>("GameProfile");
LevelManager levels = Make<LevelManager>("LevelManager");
levels.levels = new LevelManager.LevelInfo[] { new LevelManager.LevelInfo { location = 1 } };
MissionManager mission = Make<MissionManager>("MissionManager");

BikeController bike = Make<BikeController>("Bike");
bike.speedStart = 120f;
bike.transform.position = new Vector3(LaneX(1), 0, 0);
bike.gameObject.AddComponent<Rigidbody>();
AddBox(bike.gameObject, new Vector3(1, 1.5f, 2), false);

NTMusic music = Make<NTMusic>("Music");
CanvasGroup loading = Make<CanvasGroup>("Loading");
GameCanvasScript canvas = Make<GameCanvasScript>("GameCanvas");
canvas.skyboxes = new Material[] { new Material("Sky1") };
canvas.music = music;
canvas.musics = new AudioClip[] { new AudioClip { name = "Track1" }, new AudioClip { name = "Track2" } };
canvas.loadingPopup = loading;

// These objects are activated only after every field above is set, so each Awake sees the finished
// setup. Start follows in the first frame of Run.
foreach (Component c in new Component[] { profile, levels, mission, bike, music, loading, canvas })
{
    c.gameObject.SetActive(true);
}

Engine.Run(1);
canvas.LoadLocation();
// 3000 frames of 0.02 s make up the minute of race.
Engine.Run(3000);

// Only cars in active hierarchies are counted, so the inactive car prefab is not.
System.Console.WriteLine(string.Format("score {0}, distance {1:F0}, cars on the road {2}",
    mission.score, bike.distance, UnityEngine.Object.FindObjectsOfType<CarScript>().Length));

void BuildLocation()
{
    EndlessMap map = Make<EndlessMap>("Map");
    map.currentTypeMove = EndlessMap.TypeMove.player;
    map.carsParent = new GameObject("Cars").transform;
    map.carsParent.parent = map.transform;

    TrafficManager traffic = Make<TrafficManager>("Traffic");
    traffic.trafficScale = 1;
    traffic.LinesT = new Transform[4];
    for (int i = 0; i < traffic.LinesT.Length; i++)
    {
        // This gives four lines, at x = -6, -2, 2 and 6.
        traffic.LinesT[i] = new GameObject("Line" + i).transform;
        traffic.LinesT[i].position = new Vector3(LaneX(i), 0, 0);
    }
    traffic.carPrefabs = new GameObject[] { CarPrefab() };

    // The map and traffic are activated last for the same reason as the race objects: their Awake
    // then sees the lines, the prefab and the cars parent.
    map.gameObject.SetActive(true);
    traffic.gameObject.SetActive(true);
}

// Kept inactive, as an asset would not run.
GameObject CarPrefab()
{
    CarScript car = Make<CarScript>("Car");
    car.id = 0;
    car.currentTypeMove = CarScript.TypeMove.rigidbody;
    car.canMove = true;
    car.gameObject.AddComponent<Rigidbody>();
    AddBox(car.gameObject, new Vector3(2, 1.5f, 4), false);
    MeshRenderer body = car.gameObject.AddComponent<MeshRenderer>();
    body.sharedMaterials = new Material[] { new Material("CarPaint") };
    car.meshRenderers = new MeshRenderer[] { body };
    car.idColoredMaterial = new int[] { 0 };

    // The trigger box is 6 long against the car's 4, so it reaches 1 past each end of the car
    // along z.
    GameObject trigger = new GameObject("OvertakeTrigger");
    trigger.transform.parent = car.transform;
    AddBox(trigger, new Vector3(2, 2, 6), true);
    SendMessager messager = trigger.AddComponent<SendMessager>();
    messager.target = car.gameObject;
    messager.metodeName = "WoW";
    messager.typeSend = SendMessager.TypeSend._event;
    messager.typeCheck = SendMessager.TypeCheck.name;
    messager.checkValue = "Bike";
    messager.typeEvent = SendMessager.TypeEvent.OnTriggerEnter | SendMessager.TypeEvent.OnTriggerExit;
    return car.gameObject;
}

static float LaneX(int _line)
{
    return (_line - 1.5f) * laneWidth;
}

static T Make<T>(string _name) where T : Component
{
    GameObject go = new GameObject(_name);
    // The object is deactivated before AddComponent, so the component's Awake waits until the
    // caller activates it.
    go.SetActive(false);
    return go.AddComponent<T>();
}

static void AddBox(GameObject _go, Vector3 _size, bool _isTrigger)
{
    BoxCollider box = _go.AddComponent<BoxCollider>();
    // With its center at y 1, a box of height 1.5 spans y 0.25 to 1.75 above the object's origin.
    box.center = new Vector3(0, 1, 0);
    box.size = _size;
    box.isTrigger = _isTrigger;
}
