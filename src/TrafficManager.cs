/*
 * Spawns traffic cars ahead of the bike on four lanes and pools them for reuse. Update runs a
 * timer whose length is recomputed every frame from trafficScale and the bike's speed. When the
 * timer runs out, Spawn places up to four cars at spots a physics box check finds empty. GetCar
 * reuses an inactive pooled car or instantiates one, and CarOff returns a car to the pool. Init
 * must run first because it creates both lists.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrafficManager : MonoBehaviour
{
    public GameObject[] carPrefabs;
    private List<CarScript> carEnabled;
    private List<CarScript> carDisabled;
    public bool oneDirection = true;
    public float trafficScale;
    public float distanceOffTo = 600f;
    public float distanceOffBack = 200f;
    private float[] distanceSpawnOD = new float[] { 300, 300, 300, 300 };
    private float[] distanceSpawn = new float[] { 400, 400, 300, 300 };
    public float timeSpawnMax = 1f;
    public float timeSpawnCur = 0f;
    public Vector2 randomSpeed = new Vector2(50, 70);
    private int maxCars = 20;
    public Transform[] LinesT;
    public Vector3[] linesV;
    public bool timerSpawn = false;

    #region Get reference to the TrafficManager Instance
    /// <summary>
    /// Cached after the first lookup; FindObjectOfType runs again only while nothing is cached or
    /// the cached object was destroyed.
    /// </summary>
    private static TrafficManager _instance;
    public static TrafficManager instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = GameObject.FindObjectOfType<TrafficManager>();
            }
            return _instance;
        }
    }
    #endregion

    void Start()
    {
        Init(oneDirection, randomSpeed, trafficScale);
    }

    public void Init(bool _oneDirection, Vector2 _randomSpeed, float _trafficScale)
    {
        carDisabled = new List<CarScript>();
        carEnabled = new List<CarScript>();
        oneDirection = _oneDirection;
        randomSpeed = _randomSpeed;
        trafficScale = _trafficScale;
        Debug.Log(string.Format("Traffic Scale = {0}", _trafficScale));
        // Starting interval only, since Update overwrites it each frame; trafficScale 2 gives 10 -
        // 6 = 4 seconds.
        timeSpawnMax = Mathf.Clamp(10 - trafficScale * 3, 1, 10);
        Debug.Log("TimeSpawn " + timeSpawnMax);
    }

    // Update is called once per frame
    void Update()
    {
        if (EndlessMap.instance && !timerSpawn)
        {
            timerSpawn = true;
        }
        // The speed term is speedZ/100 clamped to 40–300, so with trafficScale 1 the quotient is
        // at most 10/80, clamps to 1, and the interval is 2 seconds; only trafficScale below 0.125
        // lengthens it, and 0 divides to infinity, giving 10 + 1 = 11.
        timeSpawnMax = Mathf.Clamp(10 / (trafficScale * Mathf.Clamp(BikeController.instance.speedZ / 100, 40, 300) * 2), 1, 10) + 1f;
        if (Time.timeScale>0 &&timerSpawn)
        {
            if (timeSpawnCur < timeSpawnMax)
            {
                // Adds the frame's time, so the wait is counted in seconds.
                timeSpawnCur += Time.deltaTime;
            }
            else
            {
                timeSpawnCur = 0;
                Spawn();
            }
        }
    }

    private int currentLine = 0;
    private int countCar;
    private Vector3 tempSpawnPos;
    private Vector3 tempPos;
    public void Spawn()
    {
        currentLine = 0;
        
        // Integer Random.Range excludes its max, so this makes 1 to 4 attempts and the lane is 0
        // to 3.
        countCar = Random.Range(1, 5);
        for (int i = 0; i < countCar; i++)
        {
            currentLine = Random.Range(0, 4);
            counter = 0;
            tempSpawnPos = GetNewPos(currentLine);
            if (tempSpawnPos != Vector3.zero)
            {
                if (CheckCount())
                {
                    // Lanes 2 and 3 pass true, which in two-way mode gives them quaTo while lanes
                    // 0 and 1 get quaBack.
                    CarScript _car = GetCar(Random.Range(0, carPrefabs.Length), tempSpawnPos, GetRotation(currentLine>1));
                    // Widens randomSpeed by 10 on each side, so the default (50, 70) yields 40 to
                    // 80.
                    _car.Init(Random.Range(randomSpeed.x-10, randomSpeed.y+10), currentLine);
                }
            }
        }
    }

    private int counter = 0;

    bool CheckCount()
    {
        if (carEnabled.Count < maxCars)
            return true;
        return false;
    }

    CarScript GetCar(int _id, Vector3 _pos, Quaternion _qua)
    {
        CarScript _car = null;
        if (carDisabled.Count > 0)
        {
            foreach (var item in carDisabled)
            {
                if (!item.gameObject.activeSelf && item.id == _id)
                {
                    item.gameObject.transform.position = _pos;
                    item.gameObject.transform.rotation = _qua;
                    _car = item;
                    item.ChangeColor();
                    item.gameObject.SetActive(true);
                    // Removing inside the foreach works only because break follows; another
                    // iteration would throw on the modified list.
                    carDisabled.Remove(item);
                    break;
                }
            }
        }
        if (_car == null)
        {
            // With no match in the pool, a new car is made and parented under the map's
            // carsParent, which needs EndlessMap.instance.
            _car = (Instantiate(carPrefabs[_id], _pos, _qua)).GetComponent<CarScript>();
            _car.gameObject.transform.parent = EndlessMap.instance.carsParent;
        }
        carEnabled.Add(_car);
        return _car ? _car.GetComponent<CarScript>() : null;
    }
    private Vector3 spawnOffset = new Vector3(0, 2, -10);

    private Vector3 spawnSize = new Vector3(2, 1, 20);

    Vector3 GetNewPos(int _currentLine)
    {
        // Lane x is jittered by ±0.5, and z is the lane's distance ahead of the bike ±10.
        tempPos.x = LinesT[_currentLine].position.x + Random.Range(-0.5f,0.5f);
        tempPos.y = LinesT[_currentLine].position.y;
        if (oneDirection)
            tempPos.z = BikeController.instance.transform.position.z + distanceSpawnOD[_currentLine] + Random.Range(-10f, 10f);
        else
            tempPos.z = BikeController.instance.transform.position.z + distanceSpawn[_currentLine] + Random.Range(-10f, 10f);
        // The box is centred 2 up and 10 back with half-extents (2, 1, 20), so it covers z from 30
        // behind to 10 ahead of the spot.
        if (!Physics.CheckBox(tempPos + spawnOffset, spawnSize))
        {
            return tempPos;
        }
        return Vector3.zero;
    }
    Vector3 GetNewPos(int _currentLine, Vector3 _posStart, Vector3 _posEnd)
    {
        tempPos = new Vector3(LinesT[_currentLine].position.x + Random.Range(-0.3f, 0.3f), LinesT[_currentLine].position.y, Random.Range((int)_posStart.z, (int)_posEnd.z));
        if (!Physics.CheckBox(tempPos + new Vector3(0, 5, 0), new Vector3(2, 1, 10), Quaternion.identity, 0))
        {
            return tempPos;
        }

        if (counter < 3)
        {
            tempPos = GetNewPos(_currentLine, _posStart, _posEnd);
            return tempPos;
        }

        return Vector3.zero;
    }

    private Quaternion quaTo = new Quaternion(0, 180, 0, 0);
    private Quaternion quaBack = Quaternion.identity;
    Quaternion GetRotation(bool _direction)
    {
        if (oneDirection)
        {
            return quaTo;
        }
        else
        {
            return _direction ? quaTo : quaBack;
        }
    }

    public void CarOff(CarScript _car)
    {
        // Cars not in carEnabled are ignored, so a repeated call cannot add a car to the pool
        // twice.
        if (carEnabled.Contains(_car))
        {
            _car.gameObject.SetActive(false);
            carEnabled.Remove(_car);
            carDisabled.Add(_car);
        }
    }
}
