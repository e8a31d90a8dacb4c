/*
 * Captures Unity log messages while enabled and shows the last maxLines entries in a Text,
 * refreshed every 0.3 s. HandleLog queues each message with its type, adds the stack trace for
 * exceptions and drops the oldest lines past maxLines. It then rebuilds the shared string, cutting
 * each line to about 50 characters.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class MyLog : MonoBehaviour
{
    static string myLog;
    Vector2 scrollPos;

    static Queue myLogQueue = new Queue();

    public UnityEngine.UI.Text textft;

    /// boolean to set whether to show warnings
    public bool includeWarnings = false;

    public string output = "";
    public string stack = "";

    private bool hidden = true;

    public int maxLines = 30;

    void OnEnable()
    {
        Application.RegisterLogCallback(HandleLog); // we need to listen for logs
        hide(false);
    }

    void Start()
    {
        StartCoroutine("SetText");
    }

    private System.Collections.IEnumerator SetText()
    {
        while (true)
        {
        yield return new WaitForSeconds(0.3f);
		    textft.text = myLog;
		}
    }

    void OnDisable()
    {
        Application.RegisterLogCallback(null); // unsubscribe to avoid duplicate logging!
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        output = logString;
        stack = stackTrace;

        string newString = "\n [" + type + "] : " + output;
        myLogQueue.Enqueue(newString);
        if (type == LogType.Exception)
        {
            //for clarity in the exception
            newString = "\n" + stackTrace;
            myLogQueue.Enqueue(newString);
        }

        // An exception's stack trace is queued as its own entry, so each exception uses two of the
        // maxLines slots.
        while (myLogQueue.Count > maxLines)
        {
            myLogQueue.Dequeue();
        }

        myLog = "";
        foreach (string log in myLogQueue)
        {
            myLog += (MyLog.TruncateAtWord(log, 50) + "\n");
        }
    }

    public static string TruncateAtWord(string input, int length)
    {
        if (input == null || input.Length < length)
            return input;
        // Cuts at the last space up to length, or at length when there is none, then appends an
        // ellipsis. "hello world again" with length 8 gives "hello...".
        int iNextSpace = input.LastIndexOf(" ", length);
        return string.Format("{0}...", input.Substring(0, (iNextSpace > 0) ? iNextSpace : length).Trim());
    }

    public void hide(bool shouldHide)
    {
        hidden = shouldHide;
    }

}
