using UnityEngine;

/// <summary>
/// The garage: the selected bike's stats and their upgrades.
/// </summary>
public class GarageScript : MonoBehaviour
{
    #region Get reference to the GarageScript Instance
    private static GarageScript _instance;
    public static GarageScript instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<GarageScript>();
            }
            return _instance;
        }
    }
    #endregion

    void Start()
    {
        // Shows the selected bike in every stat panel.
        BikeStatParam[] stats = FindObjectsOfType<BikeStatParam>();
        for (int i = 0; i < stats.Length; i++)
        {
            stats[i].Init(GetBikeInfo());
        }
    }

    public BikeStats GetBikeInfo()
    {
        return new BikeStats(GameProfile.instance.selectedBike);
    }

    /// <summary>
    /// Raises gas, control or brake (0, 1, 2, as in BikeStatParam) by _count, no higher than its
    /// maximum, and saves the bike.
    /// </summary>
    public void Add(int _idParam, int _count)
    {
        BikeStats bike = GetBikeInfo();
        switch (_idParam)
        {
            case 0:
                bike.gas = Mathf.Min(bike.gas + _count, bike.gasMax);
                break;
            case 1:
                bike.control = Mathf.Min(bike.control + _count, bike.controlMax);
                break;
            case 2:
                bike.brake = Mathf.Min(bike.brake + _count, bike.brakeMax);
                break;
            default:
                break;
        }
        bike.Save();
    }
}
