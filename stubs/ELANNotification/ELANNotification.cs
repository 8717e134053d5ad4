// Stand-in for the ELAN local-notifications plug-in: what the phone would schedule or cancel is
// printed.
using System;

public class ELANNotification
{
    public string fullClassName;
    public string message;
    public string title;
    public int repetition;
    public int delay;
    public bool useSound;
    public string soundName;
    public bool useVibration;
    public int ID;

    public void send()
    {
        Console.WriteLine("[phone] notification " + ID + " scheduled in " + delay + " s" + (repetition > 0 ? ", repeating every " + repetition + " s" : "") + ": " + title + " " + message);
    }

    public void cancel() { ELANManager.CancelLocalNotification(ID); }
}

public static class ELANManager
{
    public static void CancelLocalNotification(int id) { Console.WriteLine("[phone] notification " + id + " cancelled"); }

    public static void CancelAllNotifications() { Console.WriteLine("[phone] all notifications cancelled"); }

    public static void CancelRepeatingNotification() { Console.WriteLine("[phone] repeating notification cancelled"); }
}
