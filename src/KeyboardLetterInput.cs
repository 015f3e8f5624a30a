/*
 * Keyboard letter input: every callback does nothing, and a letter counts as typed on the frame
 * its key goes down.
 */
using UnityEngine;

public class KeyboardLetterInput : MonoBehaviour, ILetterInput
{
    public void StartedShowingLetters(char letter)
    {
    }

    public void LetterMatched(char letter, char nextLetter)
    {
    }

    public void SentenceMatched()
    {
    }

    public bool TypedKey(char keyToType)
    {
        return Input.GetKeyDown(keyToType.ToString());
    }
}
