using UnityEngine;

/// <summary>
/// Types a label out at charsPerSecond on real time, so pause by timeScale does not stop it.
/// </summary>
[RequireComponent(typeof(UILabel))]
public class TypewriterWithColor : MonoBehaviour
{
    public int charsPerSecond = 40;

    private UILabel label;
    private string text;
    private int strCounter;
    private float nextChar;

    /// <summary>
    /// Static, so it reflects whichever label wrote last; the manager checks it to tell
    /// complete-text from next-step.
    /// </summary>
    public static bool isWriting { get; private set; }

    void Awake()
    {
        isWriting = false;
        label = GetComponent<UILabel>();
    }

    private void Show(string text)
    {
        this.text = text;
        strCounter = 0;
        nextChar = 0;
        isWriting = true;
    }

    private void ShowAllText()
    {
        label.text = text;
        isWriting = false;
    }

    private void Update()
    {
        if (isWriting)
        {
            if (strCounter < text.Length)
            {
                if (nextChar <= Time.realtimeSinceStartup)
                {
                    // At least 1, so the delay stays finite.
                    charsPerSecond = Mathf.Max(1, charsPerSecond);
                    float delay = 1f / charsPerSecond;

                    char ch = text[strCounter];

                    // Pause after punctuation is four times longer: at 40 chars per second, 0.1
                    // seconds.
                    if (ch == '.' || ch == '\n' || ch == '!' || ch == '?')
                    {
                        delay *= 4;
                    }

                    // Jumps over a whole [tag] so it is revealed in one step with the next
                    // character; an unclosed tag runs past the end and throws.
                    if (ch == '[')
                    {
                        while (true)
                        {
                            strCounter++;
                            if (text[strCounter] == ']')
                            {
                                break;
                            }
                        }
                    }

                    nextChar = Time.realtimeSinceStartup + delay;
                    label.text = text.Substring(0, ++strCounter);
                }
            }
            else
            {
                isWriting = false;
            }
        }
    }
}
