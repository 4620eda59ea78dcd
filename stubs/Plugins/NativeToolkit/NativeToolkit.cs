// Stands in for the Native Toolkit plug-in (device camera and photo gallery). This machine has
// neither: taking a shot or picking an image answers at once with no image ("Cancelled").
using System;
using UnityEngine;

public static class NativeToolkit
{
    public static event Action<Texture2D, string> OnCameraShotComplete;
    public static event Action<Texture2D, string> OnImagePicked;

    public static void TakeCameraShot()
    {
        if (OnCameraShotComplete != null)
            OnCameraShotComplete(null, "Cancelled");
    }

    public static void PickImage()
    {
        if (OnImagePicked != null)
            OnImagePicked(null, "Cancelled");
    }
}
