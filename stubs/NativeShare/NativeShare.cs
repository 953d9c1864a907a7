// Stand-in for the NativeShare plugin (not its code): there is no share sheet, so Share only prints the text.
using UnityEngine;

public class NativeShare
{
    private string text = "";

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share()
    {
        Debug.Log("[NativeShare stand-in] Share: " + text);
    }
}
