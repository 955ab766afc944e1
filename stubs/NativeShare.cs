// Stand-in for the NativeShare plug-in (the phone's share sheet): there is no share sheet here,
// so sharing logs the text and the screenshot's file name.
using UnityEngine;

public class NativeShare : MonoBehaviour
{
    public void ShareScreenshotWithText(string text, string fileName)
    {
        Debug.Log("Share: \"" + text + "\" with screenshot " + fileName);
    }
}
