/// <summary>
/// A way of answering the keys of a WordKeys sentence: keyboard, gestures or point clouds. WordKeys
/// tells it which letter is wanted and asks each frame whether it was given.
/// </summary>
public interface ILetterInput
{
    void StartedShowingLetters(char letter);

    void LetterMatched(char prevLetter, char nextLetter);

    void SentenceMatched();

    bool TypedKey(char keyToType);
}
