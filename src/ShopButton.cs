/*
 * Binds a UI button to a shop item stored in GameProfile. Refresh reads the item, updates the
 * cost, count and lock visuals, makes the button interactable only when its prerequisite item is
 * unlocked, and rewires onClick. An unlocked item's click fires eventUnlock, selects and
 * refreshes; a locked item's click either opens the shop's buy window or buys it directly.
 * Unlocking one item refreshes the button of the item it makes available, and Select swaps sprites
 * across a group of buttons.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ShopButton : MonoBehaviour
{

    public bool useWindowBuy = true;

	public bool isUnlock;
	public bool isConsumable;
    public bool isUpgradable;
	public string itemName;
	public string avalibleItemName;
	public string lockItemName;
	public int count;
	public Text itemCost;
	public Image itemLock;
	public Text itemCount;

	public Button.ButtonClickedEvent eventUnlock;
	private UnityAction eventUnlockFull;

    [Space(20)]
    public bool changeImage;

    public Sprite spriteOn;
    public Sprite spriteOff;
    public ShopButton[] buttonsOff;

    Image image;
    Button button;

    GameObject parentCost;

    public string ItemName
    {
        get
        {
            // Names containing "up" get the selected bike appended, so "speed_up" with bike 2
            // becomes "speed_up_2" and each bike has its own upgrade record.
            if (itemName.Contains("up"))
            {
                return string.Format("{0}_{1}", itemName, GameProfile.instance.selectedBike);
            }
            else
            {
                return itemName;
            }
        }
    }
	// Use this for initialization
	void Awake()
	{

        Refresh();
	}	

	public  void Refresh()
	{
		if (itemName != string.Empty)
		{
			// Components are cached on the first call because Refresh runs again after clicks and
			// from other buttons.
			if (image == null)
			image = GetComponent<Image>();  

            if (button == null)
                button = GetComponent<Button>();

            if (parentCost == null)
            {
                // The cost group is the parent of the itemCost text, so itemCost must be assigned
                // by the time this runs.
                parentCost = itemCost.gameObject.transform.parent.gameObject;
            }


            GameProfile.ShopItem item = GameProfile.instance.GetItemInfo(ItemName);
			// isUnlock forces the item unlocked and saves it on every Refresh.
			if (isUnlock)
			{
				item.unlock = true;
                GameProfile.instance.SetItemInfo(item);

			}
            if (itemCost)
            {
                // With costs {100, 250}, upgradeCurrent 1 shows "250", 2 shows "MAX", and a cost
                // of 0 shows "FREE".
                itemCost.text = item.upgradeCurrent < item.cost.Length ? item.cost[item.upgradeCurrent] + "" : "MAX";
                if (item.upgradeCurrent < item.cost.Length && item.cost[item.upgradeCurrent] == 0)
                {
                    itemCost.text = "FREE";
                }

                if (item.upgradeCurrent - 1 == item.upgradeCount)
                {
                    parentCost.SetActive(!item.unlock);
                }
            }
            if (itemCount)
            {
                itemCount.text = string.Format("+{0}",count);
            }

            // Once this item is unlocked, the button for the item it makes available is refreshed
            // so it re-checks its own lockItemName.
            if (avalibleItemName != string.Empty &&  item.unlock)
            {
                ShopButton butAvalibleItem = GetShopButtonByName(avalibleItemName);
                if (butAvalibleItem)
                {
                    butAvalibleItem.Refresh();
                }
            }
		
            if (lockItemName != string.Empty)
			{
				
				// The item named by lockItemName must be unlocked before this button becomes
				// interactable.
				if (!GameProfile.instance.GetItemInfo(lockItemName).unlock)
				{
                    if (!isUpgradable)
                    {
                        parentCost.SetActive(false);
                    }
					button.interactable = false;
				}
				else
				{
                    if (!isUpgradable && !item.unlock)
                    {
                        parentCost.SetActive(true);
                    }
					button.interactable = true;
				}
			}

			if (itemLock)
			{
				itemLock.enabled = !item.unlock;
			}

			// Old listeners are removed first so repeated Refresh calls do not stack click
			// handlers.
			button.onClick.RemoveAllListeners();

			// Fires the inspector event, marks this button selected, then refreshes visuals and
			// listeners.
			eventUnlockFull = delegate
			{
				eventUnlock.Invoke();
				Select();
				Refresh();
			};

			if (item.unlock)
			{
                if (useWindowBuy)
                {
                    if (item.upgradeCurrent == item.upgradeCount || item.unlock)
                    {
                        // Inside this branch item.unlock is true, so the cost group is always
                        // hidden when useWindowBuy is set.
                        parentCost.SetActive(false);
                    }
                       
                }
            
                button.onClick.AddListener(eventUnlockFull);
			}
			else
            {
                button.onClick.AddListener(() =>
                {
                    // With useWindowBuy, the purchase is left to the shop's buy window, given
                    // ItemName and the current cost.
                    if (useWindowBuy)
                    {
                        Shop.instance.ShowBuy(ItemName,item.cost[item.upgradeCurrent]);
                    }
                    else
                    {
                        // The direct purchase needs the shop to approve the cost, then deducts
                        // money, plays the buy sound, fires eventUnlock and raises upgradeCurrent
                        // while it is at most upgradeCount.
                        if (!item.unlock && Shop.instance.CheckBuy(item.cost[item.upgradeCurrent]))
                        {
                            GameProfile.money -= item.cost[item.upgradeCurrent];
                            NTSound.GetSound("SndBuy").PlayOneShot();
                            eventUnlock.Invoke();
                            if (item.upgradeCurrent < item.upgradeCount + 1)
                            {
                                item.upgradeCurrent++;
                                GameProfile.instance.SetItemInfo(item);
                            }
                            Select();
                        }

                        // Refresh runs whether or not the purchase went through, updating texts
                        // and rebinding listeners.
                        Refresh();
                    }
                });
			}

            // Upgradable items also become non-interactable once upgradeCurrent reaches
            // upgradeCount.
            if (isUpgradable && item.upgradeCurrent >= item.upgradeCount)
            {
                button.interactable = false;
            }
		}
		else
		{
			Debug.Log(string.Format("У кнопки магазина {0} не указано имя предмета",name));
		}
	}

	/// <summary>
	/// Returns the first ShopButton on an active object whose raw itemName, not the bike-suffixed
	/// ItemName, matches; returns null when none match.
	/// </summary>
	public static ShopButton GetShopButtonByName(string _name)
	{
		ShopButton button;
		ShopButton[] buttons = FindObjectsOfType<ShopButton>();

		for (int i = 0; i < buttons.Length; i++)
		{
			button = buttons[i];
			if (button.itemName == _name)
			{
				return button;
			}
		}
		return null;
	}

    /// <summary>
    /// Each button in buttonsOff gets the on sprite only if it is this one, then this button is set
    /// on, so it works whether or not this button is in the list.
    /// </summary>
    public void Select()
    {
        if (changeImage)
        {
            for (int i = 0; i < buttonsOff.Length; i++)
            {
                buttonsOff[i].SetImageToButton(buttonsOff[i] == this);
            }
            SetImageToButton(true);
        }
    }

    public void SetImageToButton(bool what)
    {
        image.sprite = what ? spriteOn : spriteOff;
    }
}
