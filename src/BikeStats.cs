/*
 * Loads, holds and saves one bike's tuning stats and body colour. Each stat is read from
 * GameProfile under the bike id and the TypeParam member's name, falling back to the bike's row of
 * DefaultValue. Colours are kept in PlayerPrefs instead. Save writes back only gas, control and
 * brake, so the three Max values always come from the profile or the defaults.
 */
using UnityEngine;

public struct BikeStats
{
    public int id;
    public float gas;
    public float gasMax;
    public float brake;
    public float brakeMax;
    public float control;
    public float controlMax;

    /// <summary>
    /// The member names double as profile keys, so renaming one changes where its value is stored.
    /// </summary>
    public enum TypeParam
    {
        gas,
        gasMax,
        control,
        controlMax,
        brake,
        brakeMax
    }

    /// <summary>
    /// One row per bike id and one column per TypeParam, in the order mapped by GetDefault; for
    /// example, bike 1's control default is DefaultValue[1, 2] = 60.
    /// </summary>
    public static float[,] DefaultValue = new float[3, 6] {
        {10f,35f,50f,60f,10f,35f},
        {40f,65f,60f,70f,50f,75f},
        {70f,95f,70f,80f,75f,100f}
    };

    public static Color32[] DefaultColors = new Color32[]{
        new Color32(128,003,121,255),
        new Color32(140,000,000,255),
        new Color32(200,175,000,255)
    };

    public BikeStats(int _idBike)
    {
        id = _idBike;
        // The default is evaluated before the profile is asked, so an id other than 0, 1 or 2
        // throws IndexOutOfRangeException even when the profile already holds a value.
        gas = GameProfile.instance.GetBikeParam(_idBike, TypeParam.gas.ToString(), GetDefault(_idBike, TypeParam.gas));
        gasMax = GameProfile.instance.GetBikeParam(_idBike, TypeParam.gasMax.ToString(), GetDefault(_idBike, TypeParam.gasMax));
        control = GameProfile.instance.GetBikeParam(_idBike, TypeParam.control.ToString(), GetDefault(_idBike, TypeParam.control));
        controlMax = GameProfile.instance.GetBikeParam(_idBike, TypeParam.controlMax.ToString(), GetDefault(_idBike, TypeParam.controlMax));
        brake = GameProfile.instance.GetBikeParam(_idBike, TypeParam.brake.ToString(), GetDefault(_idBike, TypeParam.brake));
        brakeMax = GameProfile.instance.GetBikeParam(_idBike, TypeParam.brakeMax.ToString(), GetDefault(_idBike, TypeParam.brakeMax));
    }

    public BikeStats(int _idBike, float _gas, float _gasMax, float _control, float _controlMax, float _brake, float _brakeMax)
    {
        id = _idBike;
        gas = _gas;
        gasMax = _gasMax;
        control = _control;
        controlMax = _controlMax;
        brake = _brake;
        brakeMax = _brakeMax;
    }

    public void Save()
    {
        SetBikeStats(id, gas, control, brake);
    }

    public static void SetBikeStats(int _idBike, float _gas, float _control, float _brake)
    {
        GameProfile.instance.SetBikeParam(_idBike, TypeParam.gas.ToString(), _gas);
        GameProfile.instance.SetBikeParam(_idBike, TypeParam.control.ToString(), _control);
        GameProfile.instance.SetBikeParam(_idBike, TypeParam.brake.ToString(), _brake);
    }

    /// <summary>
    /// Maps the parameter to its column, with any unlisted value falling to column 0. For example,
    /// GetDefault(2, brakeMax) reads column 5 and returns 100.
    /// </summary>
    public static float GetDefault(int _idBike, TypeParam _param)
    {
        int iParam = 0;
        switch (_param)
        {
            case TypeParam.gas: iParam = 0; break;
            case TypeParam.gasMax: iParam = 1; break;
            case TypeParam.control: iParam = 2; break;
            case TypeParam.controlMax: iParam = 3; break;
            case TypeParam.brake: iParam = 4; break;
            case TypeParam.brakeMax: iParam = 5; break;
            default:
                break;
        }
        return DefaultValue[_idBike, iParam];
    }

    public static Color GetColor(int _id)
    {
        // Ids past the end of DefaultColors default to gray, and alpha is never read back, so it
        // stays 1.
        Color32 _color = Color.gray;
        Color32 defColor = _id < DefaultColors.Length ? DefaultColors[_id] : _color;

        Color temp = Color.gray;

        temp.r = PlayerPrefs.GetFloat("bike_" + _id + "_r", ((Color)defColor).r);
        temp.g = PlayerPrefs.GetFloat("bike_" + _id + "_g", ((Color)defColor).g);
        temp.b = PlayerPrefs.GetFloat("bike_" + _id + "_b", ((Color)defColor).b);

        // Passing through Color32 clamps each channel to 0..1 and rounds it to a 1/255 step, so a
        // stored default of 128 comes back as about 0.502.
        _color = temp;

        return _color;
    }

    public static void SetColor(int _id, Color _color)
    {
        PlayerPrefs.SetFloat("bike_" + _id + "_r", _color.r);
        PlayerPrefs.SetFloat("bike_" + _id + "_g", _color.g);
        PlayerPrefs.SetFloat("bike_" + _id + "_b", _color.b);
    }
}
