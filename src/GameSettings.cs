/*
 * Copies the inspector fields into static copies on Awake so other code can read them without a
 * reference. The payment type then decides ads: free forces ads on and paid forces them off in
 * both copies, while innap keeps whatever UseAds held.
 */
using UnityEngine;

public class GameSettings : MonoBehaviour {

    public static bool unlock = false;
    public enum TypePayment
    {
        free,
        paid,
        innap
    }
    public static bool useAds;
    public static TypePayment currentPayment; //0-Free, 1-Paid, 2-Innapp

    public bool Unlock = false;
    public bool UseAds;
    public TypePayment CurrentPayment;

    void Awake() 
    {
        if (Unlock != unlock)
            unlock = Unlock;
        if (CurrentPayment != currentPayment)
            currentPayment = CurrentPayment;
        if (UseAds != useAds)
            useAds = UseAds;
        switch (currentPayment)
        {
            case TypePayment.free:
                useAds = UseAds = true;
                break;
            case TypePayment.paid:
                useAds = UseAds = false;
                break;
            case TypePayment.innap:
                break;
        }
    }
}
