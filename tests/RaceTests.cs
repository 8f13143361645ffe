/*
 * Race tests run frame by frame with Engine.Run. The scene holds a bike with a fixed start speed,
 * traffic cars copied from an inactive prefab, and trigger zones that forward contact events
 * through SendMessager. The tests check where cars spawn and are reused, when overtaking scores,
 * how contact events are filtered, and how the race screen loads, unloads and continues a
 * location. Each car learns of the bike through a SendMessager on a child trigger that calls the
 * car's WoW with the event name. This is why tests can also call WoW directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RaceTests : EngineTest
{
    static readonly Quaternion carRotation = new Quaternion(0, 180, 0, 0);

    static void Box(GameObject _go, Vector3 _size, bool _isTrigger)
    {
        BoxCollider box = _go.AddComponent<BoxCollider>();
        box.size = _size;
        box.isTrigger = _isTrigger;
    }

    /// <summary>
    /// The bike is named Bike, which the car trigger's checkValue matches. It has a solid collider
    /// and a rigidbody so trigger zones register it. speedStart 120 is the speed later tests expect
    /// after a load or a continue.
    /// </summary>
    static BikeController Bike()
    {
        BikeController bike = Make<BikeController>("Bike");
        bike.speedStart = 120;
        bike.gameObject.AddComponent<Rigidbody>();
        Box(bike.gameObject, new Vector3(1, 1, 2), false);
        Activate(bike);
        return bike;
    }

    /// <summary>Kept inactive, as an asset.</summary>
    static GameObject CarPrefab()
    {
        // Make leaves this object inactive and it is never activated. The prefab itself takes no
        // part in the run; only copies made by Instantiate or by the traffic manager move.
        CarScript car = Make<CarScript>("Car");
        car.id = 0;
        car.currentTypeMove = CarScript.TypeMove.rigidbody;
        car.canMove = true;
        car.gameObject.AddComponent<Rigidbody>();
        Box(car.gameObject, new Vector3(2, 1, 4), false);
        GameObject trigger = new GameObject("Trigger");
        trigger.transform.parent = car.transform;
        // The trigger is 6 long against a 4-long body, so the bike enters it before reaching the
        // car and leaves it only after passing.
        Box(trigger, new Vector3(2, 1, 6), true);
        SendMessager messager = trigger.AddComponent<SendMessager>();
        messager.target = car.gameObject;
        messager.metodeName = "WoW";
        // TypeSend._event sends the event's name, as the SendMessager test shows, so WoW receives
        // OnTriggerEnter or OnTriggerExit.
        messager.typeSend = SendMessager.TypeSend._event;
        messager.checkValue = "Bike";
        messager.typeEvent = SendMessager.TypeEvent.OnTriggerEnter | SendMessager.TypeEvent.OnTriggerExit;
        return car.gameObject;
    }

    static TrafficManager Location()
    {
        EndlessMap map = Make<EndlessMap>("Map");
        map.carsParent = map.transform;
        TrafficManager traffic = Make<TrafficManager>("Traffic");
        traffic.trafficScale = 1;
        // Four lanes 4 apart on x, at 0, 4, 8 and 12. A spawned car's x is checked against the
        // lane in its currentLine.
        traffic.LinesT = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            traffic.LinesT[i] = new GameObject("Line").transform;
            traffic.LinesT[i].position = new Vector3(i * 4, 0, 0);
        }
        traffic.carPrefabs = new[] { CarPrefab() };
        Activate(map, traffic);
        return traffic;
    }

    [Fact]
    public void TrafficSpawnsAheadOnTheLanesAndReusesCarsLeftBehind()
    {
        BikeController bike = Bike();
        bike.targetMove = bike.transform;
        bike.Init();
        TrafficManager traffic = Location();
        // After 110 frames, every car is expected 280 to 320 ahead of the bike and within 0.5 of
        // its lane.
        Engine.Run(110);

        CarScript[] cars = UnityEngine.Object.FindObjectsOfType<CarScript>();
        Assert.NotEmpty(cars);
        foreach (CarScript car in cars)
        {
            Assert.InRange(car.transform.position.z - bike.transform.position.z, 280, 320);
            Assert.InRange(Math.Abs(car.transform.position.x - traffic.LinesT[car.currentLine].position.x), 0, 0.5);
        }
        CarScript first = cars[0];
        float z = first.transform.position.z;
        Engine.Run(1);
        Assert.True(first.transform.position.z > z);

        // Jumping the bike 1000 ahead leaves all cars behind. The loop runs up to 500 frames and
        // stops once the first car has been deactivated and is active again, which shows the car
        // being reused.
        bike.transform.position += new Vector3(0, 0, 1000);
        bool pooled = false;
        for (int i = 0; i < 500 && !(pooled && first.gameObject.activeSelf); i++)
        {
            Engine.Run(1);
            pooled |= !first.gameObject.activeSelf;
        }
        Assert.True(pooled);
        Assert.True(first.gameObject.activeSelf);
        // A reused car is placed ahead again, 250 to 320 beyond the bike.
        Assert.InRange(first.transform.position.z - bike.transform.position.z, 250, 320);
    }

    [Fact]
    public void OvertakingACarScoresOnceAndAStoppedCarComesBack()
    {
        BikeController bike = Bike();
        bike.targetMove = bike.transform;
        bike.Init();
        Activate(Make<MissionManager>());
        // The car starts 20 ahead at speed 60 while the bike runs at 120, so the bike passes it
        // within the 70 frames.
        CarScript car = UnityEngine.Object.Instantiate(CarPrefab(), new Vector3(0, 0, 20), carRotation).GetComponent<CarScript>();
        car.Init(60, 0);

        Engine.Run(70);
        Assert.True(bike.transform.position.z > car.transform.position.z + 4);
        Assert.Equal(100, MissionManager.instance.score);
        // Putting the bike behind the same car and passing again adds nothing, so each car scores
        // once. After Init is called on it again, the next pass takes the score from 100 to 200.
        bike.transform.position = car.transform.position - new Vector3(0, 0, 10);
        Engine.Run(40);
        Assert.True(bike.transform.position.z > car.transform.position.z + 4);
        Assert.Equal(100, MissionManager.instance.score);
        car.Init(60, 0);
        bike.transform.position = car.transform.position - new Vector3(0, 0, 10);
        Engine.Run(40);
        Assert.Equal(200, MissionManager.instance.score);

        // After Stop, the car holds its z through 495 frames. By 505 it moves again, with its
        // rigidbody no longer kinematic and its speed back to the 60 given to Init.
        car.Stop();
        float z = car.transform.position.z;
        Engine.Run(495);
        Assert.Equal(z, car.transform.position.z);
        Assert.False(car.canMove);
        Engine.Run(10);
        Assert.True(car.canMove);
        Assert.False(car.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(60, car.speedZ);
    }

    [Fact]
    public void OvertakingScoresNothingWhenSlowOrWhenTheBikeEnteredAhead()
    {
        BikeController bike = Bike();
        Activate(Make<MissionManager>());
        CarScript car = UnityEngine.Object.Instantiate(CarPrefab(), new Vector3(), carRotation).GetComponent<CarScript>();
        car.Init(60, 0);

        // WoW is called directly. At 40 the bike enters behind the car and leaves ahead, yet
        // scores nothing. At 120 it enters at z 5, already ahead of the car at 0, and also scores
        // nothing.
        bike.speedZ = 40;
        bike.transform.position = new Vector3(0, 0, -5);
        car.WoW("OnTriggerEnter");
        bike.transform.position = new Vector3(0, 0, 5);
        car.WoW("OnTriggerExit");
        bike.speedZ = 120;
        car.WoW("OnTriggerEnter");
        car.WoW("OnTriggerExit");
        Assert.Equal(0, MissionManager.instance.score);
    }

    class Receiver : MonoBehaviour
    {
        public List<string> got = new List<string>();

        void Got(string _value)
        {
            got.Add(_value);
        }
    }

    /// <summary>
    /// Each call resets the world and builds one zone that sends to a Receiver. It adds a rigidbody
    /// named Bike and tagged Player inside the zone. Two frames give enter and stay, and moving the
    /// body to z 10 for one frame gives exit. The method returns what the receiver collected.
    /// </summary>
    List<string> Touch(SendMessager.TypeCheck _check, string _checkValue, SendMessager.TypeSend _send, SendMessager.TypeEvent _mask, bool _isTrigger = true)
    {
        Engine.Reset();
        Receiver receiver = Part<Receiver>();
        SendMessager messager = Make<SendMessager>("Zone");
        Box(messager.gameObject, new Vector3(2, 2, 2), _isTrigger);
        messager.target = receiver.gameObject;
        messager.metodeName = "Got";
        messager.sendValue = "value";
        messager.typeCheck = _check;
        messager.checkValue = _checkValue;
        messager.typeSend = _send;
        messager.typeEvent = _mask;
        Activate(messager);
        Rigidbody bike = Part<Rigidbody>();
        bike.name = "Bike";
        bike.tag = "Player";
        Box(bike.gameObject, new Vector3(1, 1, 1), false);
        Engine.Run(2);
        bike.transform.position = new Vector3(0, 0, 10);
        Engine.Run(1);
        return receiver.got;
    }

    [Fact]
    public void SendMessagerChecksTheOtherSendsItsValueAndKeepsToItsMask()
    {
        // Expected results: a name check with the enter and exit mask sends the name twice, and a
        // tag check with exit only sends the tag once. With no check and _event, each masked event
        // name arrives in the order enter, stay, exit. A solid zone with OnCollisionEnter sends
        // sendValue. A name or tag that does not match sends nothing.
        SendMessager.TypeEvent enterExit = SendMessager.TypeEvent.OnTriggerEnter | SendMessager.TypeEvent.OnTriggerExit;
        Assert.Equal(new[] { "Bike", "Bike" }, Touch(SendMessager.TypeCheck.name, "Bike", SendMessager.TypeSend.name, enterExit));
        Assert.Equal(new[] { "Player" }, Touch(SendMessager.TypeCheck.tag, "Player", SendMessager.TypeSend.tag, SendMessager.TypeEvent.OnTriggerExit));
        Assert.Equal(new[] { "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit" },
            Touch(SendMessager.TypeCheck.none, "", SendMessager.TypeSend._event, enterExit | SendMessager.TypeEvent.OnTriggerStay));
        Assert.Equal(new[] { "value" }, Touch(SendMessager.TypeCheck.none, "", SendMessager.TypeSend.none, SendMessager.TypeEvent.OnCollisionEnter, false));
        Assert.Empty(Touch(SendMessager.TypeCheck.name, "Car", SendMessager.TypeSend.name, enterExit));
        Assert.Empty(Touch(SendMessager.TypeCheck.tag, "Enemy", SendMessager.TypeSend.name, enterExit));
    }

    [Fact]
    public void RaceScreenLoadsTheLocationAndContinues()
    {
        GameProfile profile = Profile();
        LevelManager levels = Make<LevelManager>();
        levels.levels = new[] { new LevelManager.LevelInfo() };
        MissionManager mission = Make<MissionManager>();
        mission.score = 50;
        BikeController bike = Bike();
        NTMusic music = Make<NTMusic>();
        GameCanvasScript canvas = Make<GameCanvasScript>();
        canvas.skyboxes = new[] { new Material("Sky") };
        canvas.music = music;
        canvas.musics = new[] { new AudioClip(), new AudioClip() };
        canvas.loadingPopup = Part<CanvasGroup>();
        canvas.finishPanel = new GameObject("Finish");
        EndlessMap.TypeMove mode = EndlessMap.TypeMove.player;
        // The location scene is a delegate that reads the captured mode when it runs, so changing
        // mode later changes the map that the next LoadLocation builds.
        Engine.scenes[Main.sceneLocations[0]] = () =>
        {
            EndlessMap map = Make<EndlessMap>("Map");
            map.currentTypeMove = mode;
            Activate(map);
        };
        Activate(levels, mission, music, canvas);
        // The first frame resets the mission score to 0 and starts one of the canvas clips.
        Engine.Run(1);
        Assert.Equal(0, mission.score);
        Assert.True(music.audio.isPlaying);
        Assert.Contains(music.audio.clip, canvas.musics);

        // Two frames after LoadLocation, the skybox, map and bike are set up and the loading popup
        // blocks input. After 52 more frames, the popup has faded to alpha 0 and lets input
        // through.
        canvas.LoadLocation();
        Engine.Run(2);
        Assert.Same(canvas.skyboxes[0], RenderSettings.skybox);
        Assert.NotNull(EndlessMap.instance);
        // In player mode the bike follows its own transform, and its speed is reset to speedStart.
        Assert.Same(bike.transform, bike.targetMove);
        Assert.Equal(120, bike.speedZ);
        Assert.True(canvas.loadingPopup.blocksRaycasts);
        Engine.Run(52);
        Assert.Equal(0, canvas.loadingPopup.alpha);
        Assert.False(canvas.loadingPopup.blocksRaycasts);

        canvas.UnloadLocation();
        Engine.Run(52);
        // Unity's overloaded == reports a destroyed object as null. Assert.Null would check only
        // the plain reference.
        Assert.True(EndlessMap.instance == null);
        Assert.True(canvas.loadingPopup.blocksRaycasts);

        mode = EndlessMap.TypeMove.map;
        canvas.LoadLocation();
        Engine.Run(2);
        // In map mode the bike follows the map's transform instead.
        Assert.Same(EndlessMap.instance.transform, bike.targetMove);

        Time.timeScale = 0;
        bike.speedZ = 10;
        // Continue is called with time stopped and the bike slowed. It is expected to spend one
        // life, restore speed 120 and time scale 1, and hide the finish panel. With no life left,
        // it leaves life at 0.
        canvas.Continue(true);
        Assert.Equal(4, profile.life);
        Assert.Equal(120, bike.speedZ);
        Assert.Equal(1, Time.timeScale);
        Assert.False(canvas.finishPanel.activeSelf);
        profile.life = 0;
        canvas.Continue(true);
        Assert.Equal(0, profile.life);
    }
}
