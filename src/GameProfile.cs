using UnityEngine;

/// <summary>
/// The saved profile, kept in PlayerPrefs: money, lives, the selected bike, reward cooldowns, bike
/// params and shop items. Item prices come from the inspector.
/// </summary>
public class GameProfile : MonoBehaviour
{
    [System.Serializable]
    public struct ShopItem
    {
        public string name;
        // Price of each upgrade level, indexed by upgradeCurrent.
        public int[] cost;
        public int upgradeCount;
        public int upgradeCurrent;
        public bool unlock;
    }

    public ShopItem[] items;
    public int lifeMax = 5;
    public float rewardMoneyTimeCooldown = 300f;
    public float rewardLifeTimeCooldown = 600f;

    #region Get reference to the GameProfile Instance
    private static GameProfile _instance;
    public static GameProfile instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<GameProfile>();
            }
            return _instance;
        }
    }
    #endregion

    public static int money
    {
        get { return PlayerPrefs.GetInt("money", 0); }
        set { PlayerPrefs.SetInt("money", value); }
    }

    /// <summary>
    /// lifeMax until a count is saved.
    /// </summary>
    public int life
    {
        get { return PlayerPrefs.GetInt("life", lifeMax); }
        set { PlayerPrefs.SetInt("life", value); }
    }

    public int selectedBike
    {
        get { return PlayerPrefs.GetInt("selected_bike", 0); }
        set { PlayerPrefs.SetInt("selected_bike", value); }
    }

    public float rewardMoneyTimeCur
    {
        get { return PlayerPrefs.GetFloat("reward_money_time", 0f); }
        set { PlayerPrefs.SetFloat("reward_money_time", value); }
    }

    public float rewardLifeTimeCur
    {
        get { return PlayerPrefs.GetFloat("reward_life_time", 0f); }
        set { PlayerPrefs.SetFloat("reward_life_time", value); }
    }

    /// <summary>
    /// Kept under keys like the colour keys in BikeStats, e.g. bike_1_gas.
    /// </summary>
    public float GetBikeParam(int _idBike, string _param, float _default)
    {
        return PlayerPrefs.GetFloat("bike_" + _idBike + "_" + _param, _default);
    }

    public void SetBikeParam(int _idBike, string _param, float _value)
    {
        PlayerPrefs.SetFloat("bike_" + _idBike + "_" + _param, _value);
    }

    /// <summary>
    /// The item of that name from items, with its saved unlock and upgrade level over the
    /// inspector's.
    /// </summary>
    public ShopItem GetItemInfo(string _name)
    {
        ShopItem item = new ShopItem();
        for (int i = 0; i < items.Length; i++)
        {
            if (items[i].name == _name)
            {
                item = items[i];
            }
        }
        item.unlock = PlayerPrefs.GetInt("item_" + _name + "_unlock", item.unlock ? 1 : 0) == 1;
        item.upgradeCurrent = PlayerPrefs.GetInt("item_" + _name + "_upgrade", item.upgradeCurrent);
        return item;
    }

    public void SetItemInfo(ShopItem _item)
    {
        PlayerPrefs.SetInt("item_" + _item.name + "_unlock", _item.unlock ? 1 : 0);
        PlayerPrefs.SetInt("item_" + _item.name + "_upgrade", _item.upgradeCurrent);
    }
}
