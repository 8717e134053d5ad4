// Stand-in for the UnityAndroidExtras plug-in: the phone's toasts and alerts are printed.
using System;

public class UnityAndroidExtras
{
    public static readonly UnityAndroidExtras instance = new UnityAndroidExtras();

    public void makeToast(string text, int duration) { Console.WriteLine("[phone] toast: " + text); }

    public void alert(string message, string button) { Console.WriteLine("[phone] alert: " + message + " [" + button + "]"); }
}
