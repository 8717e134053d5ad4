// Stand-in for the KTAlertView native alert: the alert shows as buttons named by their titles,
// cancel first; pressing one reports the alert's tag and the button's index, then closes it.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class KTAlertView : MonoBehaviour
{
    static KTAlertView instance;

    public event Action<int, int> AlertViewReturned;

    public static KTAlertView sharedInstance
    {
        get
        {
            if (!instance) instance = new GameObject("KTAlertView").AddComponent<KTAlertView>();
            return instance;
        }
    }

    public void ShowAlertViewCS(string title, string message, string cancelButton, string[] otherButtons, int tag)
    {
        Console.WriteLine("[phone] alert \"" + title + "\": " + message);
        var alert = new GameObject(title);
        alert.transform.SetParent(transform);
        string[] titles = new[] { cancelButton }.Concat(otherButtons).ToArray();
        for (int i = 0; i < titles.Length; i++)
        {
            int index = i;
            var button = new GameObject(titles[i]);
            button.transform.SetParent(alert.transform);
            button.AddComponent<Button>().onClick.AddListener(() =>
            {
                Destroy(alert);
                AlertViewReturned?.Invoke(tag, index);
            });
        }
    }
}
