/*
 * Copies the material's colour onto the UI image on Awake, in edit mode as well.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class MaterialColorToImage : MonoBehaviour 
{
    public Image image;
    public Material material;

    void Awake()
    {
        image.color = material.color;
    }
}
