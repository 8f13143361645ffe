using UnityEngine;

/// <summary>
/// The player's bike: rides its targetMove forward at speedZ, or moves the map back when the map is
/// the target, and counts the distance ridden.
/// </summary>
public class BikeController : MonoBehaviour
{
    public enum TypeUpdate { Update, FixedUpdate }
    public TypeUpdate currentTypeUpdate;

    public float speedStart = 90f;
    public float speedZ;

    public Transform targetMove;
    public bool canDistance;
    public float distance;

    #region Get reference to the BikeController Instance
    private static BikeController _instance;
    public static BikeController instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<BikeController>();
            }
            return _instance;
        }
    }
    #endregion

    /// <summary>
    /// Starts a run at the start speed.
    /// </summary>
    public void Init()
    {
        speedZ = speedStart;
        distance = 0;
    }

    /// <summary>
    /// Puts the start speed back after a crash.
    /// </summary>
    public void Reset()
    {
        speedZ = speedStart;
    }

    public float GetDelta()
    {
        return currentTypeUpdate == TypeUpdate.Update ? Time.deltaTime : Time.fixedDeltaTime;
    }

    void Update()
    {
        if (currentTypeUpdate == TypeUpdate.Update)
        {
            Move();
        }
    }

    void FixedUpdate()
    {
        if (currentTypeUpdate == TypeUpdate.FixedUpdate)
        {
            Move();
        }
    }

    void Move()
    {
        if (targetMove)
        {
            // A third of speedZ per second, the scale of the traffic's rigidbody mode.
            float step = speedZ / 3f * GetDelta();
            targetMove.position += Vector3.forward * (targetMove == transform ? step : -step);
            if (canDistance)
            {
                distance += step;
            }
        }
    }
}
