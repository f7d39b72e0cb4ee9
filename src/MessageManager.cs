/*
 * Shows one line of coloured text on the battle canvas. The static Instance refers to whichever
 * manager woke last. Every new Message replaces the current text and restarts the hide timer.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-battle message line: each message shows for showSeconds, replacing the one before.
/// </summary>
public class MessageManager : MonoBehaviour
{
    public static MessageManager Instance;

    public static Color redColor = Color.red;
    public static Color greenColor = Color.green;
    public static Color yellowColor = Color.yellow;

    public Text textMessage;
    public float showSeconds = 3f;

    void Awake()
    {
        Instance = this;
        textMessage.enabled = false;
    }

    public void Message(string content, Color color)
    {
        textMessage.text = content;
        textMessage.color = color;
        textMessage.enabled = true;
        // The pending hide is cancelled so that an earlier message's timer cannot cut a newer one
        // short. With messages at 0 s and 2 s and showSeconds of 3, the text hides at 5 s, not at
        // 3 s.
        CancelInvoke("HideMessage");
        Invoke("HideMessage", showSeconds);
    }

    void HideMessage()
    {
        textMessage.enabled = false;
    }
}
