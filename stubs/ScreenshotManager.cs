// Stand-in for the screenshot plug-in (not the plug-in): the engine stand-in draws nothing, so the
// picture it saves is blank, at the screen's size.
using System;
using System.Collections;
using System.IO;
using StbImageWriteSharp;
using UnityEngine;

public static class ScreenshotManager
{
    /// <summary>Once the frame is drawn, saves the screen as persistentDataPath/albumName/fileName_time.png.</summary>
    public static IEnumerator Save(string fileName, string albumName, bool callback)
    {
        yield return new WaitForEndOfFrame();
        string folder = Path.Combine(Application.persistentDataPath, albumName);
        Directory.CreateDirectory(folder);
        string path = Path.Combine(folder, fileName + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmssfff") + ".png");
        using (var file = File.Create(path))
            new ImageWriter().WritePng(new byte[Screen.width * Screen.height * 4], Screen.width, Screen.height, ColorComponents.RedGreenBlueAlpha, file);
        Debug.Log("Screenshot saved: " + path);
    }
}
