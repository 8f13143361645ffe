// Stand-in for the Standard Assets' image-effect base, part of the renderer: an empty behaviour.
namespace UnityStandardAssets.ImageEffects
{
    public class PostEffectsBase : UnityEngine.MonoBehaviour
    {
    }
}
