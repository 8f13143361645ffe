/*
 * Shows one bike stat as a "value/" label, a max label and a slider, and buys upgrades for that
 * stat. Init(BikeStats) picks the gas, control or brake pair by id and passes it to Init(int, int,
 * int), which fills the texts and slider. Add prices the matching shop item at its current upgrade
 * level and lets Shop approve it. On approval it deducts money, tells GarageScript to raise the
 * stat, then redraws from the garage's bike info. Start fills random demo values when id is still
 * -1.
 */
using UnityEngine;
using UnityEngine.UI;

public class BikeStatParam : MonoBehaviour
{
    public Slider slider;
    public Text textName;
    public Text textCount;
    public Text textCountMax;

    public int countAdd = 5;
    public int id = -1;
    string[] names = new string[] { "POWER", "CONTROL", "BRACKING" };

    void Start()
    {
        // An id of -1 means no stat was assigned, so the slider is filled with random demo values
        // and no name.
        if (id == -1)
        {
            int max = Random.Range(50, 100);
            Init(id, Random.Range(0, max), max);
        }
    }

    public void Init(BikeStats _bikeInfo)
    {
        int v = 0;
        // Any id other than 0–2 falls through with 0 and this default, so id -1 shows 0/75.
        int vMax = 75;
        switch (id)
        {
            case 0:
                v = (int)_bikeInfo.gas;
                vMax = (int)_bikeInfo.gasMax;
                break;
            case 1:
                v = (int)_bikeInfo.control;
                vMax = (int)_bikeInfo.controlMax;
                break;
            case 2:
                v = (int)_bikeInfo.brake;
                vMax = (int)_bikeInfo.brakeMax;
                break;
            default:
                break;
        }
        Init(id, v, vMax);
    }
    public void Init(int _id, int _value, int _valueMax)
    {
        // _id 0, 1 or 2 indexes names; -1, no stat, leaves the name empty.
        id = _id;

        textName.text = id == -1 ? string.Empty : names[id];
        textCount.text = string.Format("{0}/", _value);
        textCountMax.text = _valueMax.ToString();

        // The max is set before the value because Slider clamps value to its range; a value of 90
        // would be cut to an old max of 75.
        slider.maxValue = _valueMax;
        slider.value = _value;
    }

    public void Add(int _idParam)
    {
        Add(_idParam, countAdd);
    }
    public void Add(int _idParam, int _count)
    {
        // Index order matches names and the switch in Init: 0 gas, 1 control, 2 brake.
        string[] _idsName = new string[] { "up_gas", "up_control", "up_brake" };
        GameProfile.ShopItem itemParamsGarage = GameProfile.instance.GetItemInfo(_idsName[_idParam]);

        Shop.instance.panelBuy_item = itemParamsGarage.name;

        // cost holds one price per upgrade level, indexed by the item's current level.
        int price = itemParamsGarage.cost[itemParamsGarage.upgradeCurrent];
        bool buy = Shop.instance.CheckBuy(price);

        if (buy)
        {
            GameProfile.money -= price;
            Shop.instance.BuyOk();

            GarageScript.instance.Add(_idParam, _count);
            Init(GarageScript.instance.GetBikeInfo());
        }
    }
}
