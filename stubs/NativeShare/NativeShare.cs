// Stands in for the NativeShare plugin (the device's share sheet): Share prints what it would
// share.
using System.Collections.Generic;
using UnityEngine;

public class NativeShare
{
    readonly List<string> files = new List<string>();
    string subject = "";
    string text = "";

    public NativeShare AddFile(string filePath)
    {
        files.Add(filePath);
        return this;
    }

    public NativeShare SetSubject(string subject)
    {
        this.subject = subject;
        return this;
    }

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share()
    {
        Debug.Log("Share: subject \"" + subject + "\", text \"" + text + "\", files: " + string.Join(", ", files));
    }
}
