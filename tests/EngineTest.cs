using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty world and builds its scene as a scene file would: objects
/// inactive while their fields are set, then active.
/// </summary>
public abstract class EngineTest
{
    protected EngineTest()
    {
        // As at a new start of the game, no music is playing.
        if (NTMusic.instance)
        {
            NTMusic.instance.Stop();
        }
        Engine.Reset();
    }

    protected static T Make<T>(string _name = "Object") where T : Component
    {
        GameObject go = new GameObject(_name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>A part that runs nothing of its own, such as a label.</summary>
    protected static T Part<T>() where T : Component
    {
        return new GameObject(typeof(T).Name).AddComponent<T>();
    }

    protected static void Activate(params Component[] _parts)
    {
        foreach (Component part in _parts)
        {
            part.gameObject.SetActive(true);
        }
    }

    protected static void Click(Selectable _selectable)
    {
        ((IPointerClickHandler)_selectable).OnPointerClick(new PointerEventData());
    }

    protected static GameProfile Profile(params GameProfile.ShopItem[] _items)
    {
        GameProfile profile = Make<GameProfile>("GameProfile");
        profile.items = _items;
        Activate(profile);
        return profile;
    }

    protected static GameProfile.ShopItem Item(string _name, int _upgradeCount, params int[] _cost)
    {
        return new GameProfile.ShopItem { name = _name, upgradeCount = _upgradeCount, cost = _cost };
    }
}
