/*
 * Drives one traffic car that colors itself, cruises along its lane and is handed back to
 * TrafficManager once it leaves a distance window around the bike. Calc moves it by Translate or
 * by setting Rigidbody velocity, and runs from Update or FixedUpdate as BikeController's
 * currentTypeUpdate selects. Update also runs a 5-second timer that calls CheckOff. Stop freezes
 * the car and queues Reset ten seconds later. Oops slows it. WoW awards score when the bike
 * overtakes it. All cars share the static colour palette.
 */
using UnityEngine;
using System.Collections.Generic;

public class CarScript : MonoBehaviour
{
    public bool changeColor;
    private Transform _transform;
    /// <summary>
    /// Shared by every car and built by the first Awake that finds it null or empty.
    /// </summary>
    public static List<Color> randomColors;

    /// <summary>
    /// Paired by index with meshRenderers: entry ii is the material slot to recolor on renderer ii.
    /// </summary>
    public int[] idColoredMaterial; 
    public MeshRenderer[] meshRenderers;
    /// <summary>
    /// Created once from the first usable slot and then reused for every renderer and every later
    /// recolor.
    /// </summary>
    private Material tempMaterial;

    public float speedZ;
    /// <summary>
    /// Cruise speed from Init, which Calc eases back toward and Reset restores.
    /// </summary>
    private float speedZStart;

    public int id = -1;
    public int currentLine = -1;
    private Vector3 tempMoveVector = Vector3.zero;
    private Rigidbody rbBody;

    private float gas = 30;
    private float brake = 30;
    private float tempVertical;

    private float tempHorizontal;
    private float timerOffCur;
    private float timerOffMax = 5f;

    private bool timerOff;

    private bool canScore = true;
    private bool isWoW;//вылетил вперед
    private bool isOops;//начал тормозить

    private bool moveToNewLine;
    private float moveToNewLinePosX = -1000;
    private int dir;

    public enum TypeMove { transform, rigidbody }
    public TypeMove currentTypeMove;

    public bool canMove;

    private void Awake()
    {
        _transform = transform;
        rbBody = GetComponent<Rigidbody>();

        // Random.Range with ints excludes its upper bound, so the palette gets 20 to 39 opaque
        // colors.
        if (randomColors == null || randomColors.Count == 0)
        {
            randomColors = new List<Color>();
            int c = Random.Range(20, 40);
            for (int i = 0; i < c; i++)
            {
                randomColors.Add(new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f), 1));
            }

        }

        ChangeColor(randomColors[Random.Range(0, randomColors.Count)]);
    }
    public void Init(float _speed, int _currentLine)
    {
        // For example, speed 60 gives gas 20 and a name suffix of " (60)".
        gas = _speed / 3f;
        speedZ = _speed;
        speedZStart = _speed;
        this.name += string.Format(" ({0})", _speed);

        tempVertical = 1f;

        timerOff = true;
        canScore = true;
        currentLine = _currentLine;
    }
    void Start()
    {
    }
    void Update()
    {
        // Nothing runs while the game is paused or after Stop has set speedZ to 0.
        if (Time.timeScale > 0 && speedZ > 0)
        {
            if (timerOff)
            {
                // Time accumulates to 5 seconds, then resets and checks distance, so off-screen
                // checks happen about every 5 seconds.
                if (timerOffCur < timerOffMax)
                {
                    timerOffCur += Time.deltaTime;
                }
                else
                {
                    timerOffCur = 0;
                    CheckOff();
                }
            }

            if (BikeController.instance.currentTypeUpdate == BikeController.TypeUpdate.Update)
            {
                Calc();
            }
        }
    }
    void FixedUpdate()
    {
        if (Time.timeScale > 0 && speedZ > 0 && BikeController.instance.currentTypeUpdate == BikeController.TypeUpdate.FixedUpdate)
        {
            Calc();
        }
    }
    void Calc()
    {
        if (canMove)
        {
            if (currentTypeMove == TypeMove.transform)
            {
                // Moves speedZ × 0.01 along local z per call, so speed 60 moves 0.6 units; the
                // sign comes from the yaw angle.
                tempMoveVector.z = (_transform.localEulerAngles.y < 0f ? 1 : -1) * speedZ * 0.01f;
                _transform.Translate(tempMoveVector);
            }
            else
            {
                // After Oops lowers speedZ, it is interpolated back up using BikeController's
                // GetDelta as the factor.
                if (speedZ < speedZStart)
                {
                    speedZ = Mathf.Lerp(speedZ, speedZStart, BikeController.instance.GetDelta());
                }
                // Speed is scaled by a third and set against the forward z. Speed 60 facing +z
                // gives velocity z = -20; facing -z gives +20.
                tempMoveVector.z = speedZ / 3f * -rbBody.transform.forward.z;

                // Only x and z of tempMoveVector are ever assigned, so vertical velocity is set to
                // 0 on each call.
                rbBody.velocity = tempMoveVector;
            }
        }
    }

    public void Reset()
    {
        canMove = true;
        speedZ = speedZStart;
        rbBody.isKinematic = false;
    }

    public void Stop()
    {
        canMove = false;
        speedZ = 0;
        // Kinematic takes the body out of physics while frozen; Reset turns it back off.
        rbBody.isKinematic = true;
        // The car freezes for 10 seconds, then Reset brings back physics, movement and its cruise
        // speed.
        Invoke("Reset", 10);
    }

    void MoveToLine()
    {
        // Works only while slowed by Oops and below cruise speed. Lanes pair 0↔1 and 2↔3, with dir
        // +1 toward the higher index.
        if (isOops && speedZ!=speedZStart)
        {
            if (!moveToNewLine)
            {
                if (!_transform.position.x.Equals(moveToNewLinePosX))
                {
                    Debug.Log("задалась точка");

                    if (currentLine == 0)
                    {
                        moveToNewLinePosX = TrafficManager.instance.LinesT[1].position.x;
                        dir = 1;
                    }
                    else if (currentLine == 1)
                    {
                        moveToNewLinePosX = TrafficManager.instance.LinesT[0].position.x;
                        dir = -1;
                    }
                    else if (currentLine == 2)
                    {
                        moveToNewLinePosX = TrafficManager.instance.LinesT[3].position.x;
                        dir = 1;
                    }
                    else if (currentLine == 3)
                    {
                        moveToNewLinePosX = TrafficManager.instance.LinesT[2].position.x;
                        dir = -1;
                    }
                    else
                    {
                        return;
                    }

                    moveToNewLine = true;
                    Debug.Log(string.Format("текущая позиция {0} | новая позиция {1}", transform.position.x + (dir * tempMoveVector.x), moveToNewLinePosX));
                }
            }
            if (!moveToNewLine)
            {
                if (_transform.position.x.Equals(moveToNewLinePosX))
                {
                    Debug.Log("уиииии");
                    speedZ++;
                }
            }
            if (moveToNewLine)
            {
                // The x step is the interpolated move toward the target lane minus the current x,
                // clamped to 0–0.01 per call.
                tempMoveVector.x = Mathf.Clamp(Mathf.Lerp(_transform.position.x + (dir * tempMoveVector.x), moveToNewLinePosX, BikeController.instance.GetDelta()) - _transform.position.x, 0f, 0.01f);

                if (tempMoveVector.x.Equals(moveToNewLinePosX))
                {
                    moveToNewLine = false;
                }
            }
        }
        else if(isOops && speedZ>=speedZStart/2)
        {
            isOops = false;
            speedZ = speedZStart;
        }
    }
    void CheckOff()
    {
        if (gameObject.activeSelf)
        {
            // The car goes back to TrafficManager once it is more than distanceOffTo ahead of the
            // bike or more than distanceOffBack behind it.
            if (_transform.position.z > BikeController.instance.transform.position.z + TrafficManager.instance.distanceOffTo || _transform.position.z < BikeController.instance.transform.position.z - TrafficManager.instance.distanceOffBack)
            {
                TrafficManager.instance.CarOff(this);
            }
        }
    }

    public void ChangeColor()
    {
        ChangeColor(randomColors[Random.Range(0, randomColors.Count)]);
    }

    public void ChangeColor(Color _newColor)
    {
        // Recoloring is skipped when either array is empty. Each renderer ii reads
        // idColoredMaterial[ii], so that array needs at least as many entries as there are
        // renderers.
        if (idColoredMaterial.Length > 0 && meshRenderers.Length > 0)
        {
            for (int ii = 0; ii < meshRenderers.Length; ii++)
            {
                if (tempMaterial == null && meshRenderers[ii].materials[idColoredMaterial[ii]] != null)
                {
                    tempMaterial = new Material(meshRenderers[ii].materials[idColoredMaterial[ii]]);
                }

                if (tempMaterial != null)
                {
                    tempMaterial.color = _newColor;

                    meshRenderers[ii].materials[idColoredMaterial[ii]] = tempMaterial;
                    meshRenderers[ii].materials[idColoredMaterial[ii]].color = _newColor;
                }
            }
        }
    }


    public void Oops(string _value)
    {
        // A slowdown cannot begin during a lane change. Once slowed, every call takes 1 off
        // speedZ.
        if (!isOops && !moveToNewLine)
        {
            isOops = true;            
        }

        if (isOops)
        {
            speedZ--;
        }
    }
    public void WoW(string _value)
    {
        if (canScore)
        {
            // Enum.Parse throws if _value is not the name of a TypeEvent member.
            SendMessager.TypeEvent _typeEvent = (SendMessager.TypeEvent)System.Enum.Parse(typeof(SendMessager.TypeEvent), _value);

            switch (_typeEvent)
            {
                case SendMessager.TypeEvent.OnTriggerEnter:

                    if (!isWoW)
                    {
                        // Arms the bonus only when the car is ahead of the bike, so entering from
                        // behind counts as the start of an overtake.
                        if (BikeController.instance.transform.position.z < transform.position.z)
                        {
                            isWoW = true;
                        }
                    }

                    break;
                case SendMessager.TypeEvent.OnTriggerExit:

                    if (isWoW)
                    {
                        // Scores only if the bike is ahead on exit and both are above 40. Bike 45
                        // and car 50 give +100; a car at 35 gives nothing but still disarms.
                        if (BikeController.instance.transform.position.z > transform.position.z && BikeController.instance.speedZ > 40 && speedZ>40)
                        {
                            MissionManager.instance.AddScore(100);

                            // Each car gives the overtaking bonus only once a spawn.
                            canScore = false;
                        }
                        isWoW = false;
                    }

                    break;
                case SendMessager.TypeEvent.OnTriggerStay:
                    break;
                case SendMessager.TypeEvent.OnCollisionEnter:
                    break;
                case SendMessager.TypeEvent.OnCollisionExit:
                    break;
                case SendMessager.TypeEvent.OnCollisionStay:
                    break;
                default:
                    break;
            }
        }
    }
}
