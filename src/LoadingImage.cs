/*
 * Each frame, copies the public value into the photo material's _Blur shader property, but only
 * while a photo is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingImage : MonoBehaviour
{
    public Image photo;
    public float value = 0f;
    public void Update()
    {
        if (photo != null)
        {
            photo.material.SetFloat("_Blur", value);
        }
    }
}
