using UnityEngine;

/// <summary>
/// The road of a location scene: either the player rides along it, or it moves back under the
/// player. Traffic cars are parented to carsParent.
/// </summary>
public class EndlessMap : MonoBehaviour
{
    public enum TypeMove { player, map }
    public TypeMove currentTypeMove;

    public Transform carsParent;

    #region Get reference to the EndlessMap Instance
    private static EndlessMap _instance;
    /// <summary>
    /// Stays null while no location scene is loaded.
    /// </summary>
    public static EndlessMap instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<EndlessMap>();
            }
            return _instance;
        }
    }
    #endregion
}
