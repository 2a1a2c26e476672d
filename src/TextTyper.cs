/*
 * Writes a message into a UI Text one character at a time. Each character waits letterPause
 * seconds, or one fixed-update step when letterPause is zero or less. PauseTyping toggles a flag
 * that holds the loop between characters.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TextTyper : MonoBehaviour
{
    private bool _isPaused;

    public float letterPause;
    [SerializeField] private bool _allAtOnce = false;

    

    public IEnumerator TypeText(Text textElement, string message = null)
    {
        if (message == null)
        {
            message = textElement.text;
        }
        textElement.text = string.Empty;

        // Even when the whole message is shown at once, the loop below still waits per character,
        // so the coroutine lasts just as long: 20 characters at 0.05 s take about one second.
        if (_allAtOnce)
        {
            textElement.text = message;
        }

        foreach (char letter in message.ToCharArray())
        {
            while (_isPaused)
            {
                yield return null;
            }

            if (!_allAtOnce)
            {
                textElement.text += letter;

            }


            if (letterPause > 0)
            { yield return new WaitForSeconds(letterPause); }
            else
            { yield return new WaitForFixedUpdate(); }
        }
    }

    public void PauseTyping()
    {
        _isPaused = !_isPaused;
    }
}
