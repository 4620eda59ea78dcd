// Stands in for the Native Toolkit plug-in (device camera and photo gallery). This machine has no
// camera: a shot answers at once with no image ("Cancelled"). Its gallery is the picture file the
// setting ZENTEDEX_GALLERY_IMAGE names; without one, picking answers no image either.
using System;
using System.IO;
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
        if (OnImagePicked == null)
            return;
        string path = Environment.GetEnvironmentVariable("ZENTEDEX_GALLERY_IMAGE");
        Texture2D picture = new Texture2D(2, 2);
        if (string.IsNullOrEmpty(path) || !File.Exists(path) || !picture.LoadImage(File.ReadAllBytes(path)))
            OnImagePicked(null, "Cancelled");
        else
            OnImagePicked(picture, path);
    }
}
