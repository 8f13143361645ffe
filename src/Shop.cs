using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The buy window: shows an item's price and buys it with the profile's money.
/// </summary>
public class Shop : MonoBehaviour
{
    public GameObject panelBuy;
    public Text panelBuy_price;

    [HideInInspector]
    public string panelBuy_item;
    private int panelBuy_cost;

    #region Get reference to the Shop Instance
    private static Shop _instance;
    public static Shop instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<Shop>();
            }
            return _instance;
        }
    }
    #endregion

    public void ShowBuy(string _item, int _price)
    {
        panelBuy_item = _item;
        panelBuy_cost = _price;
        panelBuy_price.text = _price.ToString();
        panelBuy.SetActive(true);
    }

    /// <summary>
    /// The window's buy button.
    /// </summary>
    public void Buy()
    {
        if (CheckBuy(panelBuy_cost))
        {
            GameProfile.money -= panelBuy_cost;
            BuyOk();
        }
    }

    public bool CheckBuy(int _price)
    {
        return GameProfile.money >= _price;
    }

    /// <summary>
    /// Unlocks panelBuy_item and takes it one upgrade up, saves it, closes the window and refreshes
    /// every shop button.
    /// </summary>
    public void BuyOk()
    {
        GameProfile.ShopItem item = GameProfile.instance.GetItemInfo(panelBuy_item);
        item.unlock = true;
        // No further than upgradeCount + 1, as the money path of ShopButton.
        if (item.upgradeCurrent < item.upgradeCount + 1)
        {
            item.upgradeCurrent++;
        }
        GameProfile.instance.SetItemInfo(item);

        panelBuy.SetActive(false);

        ShopButton[] buttons = FindObjectsOfType<ShopButton>();
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].Refresh();
        }
    }
}
