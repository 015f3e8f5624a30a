/*
 * Turns the words of the attached TextMesh into a typing sequence, one key letter per word. Start
 * splits the mesh text on spaces, clears it, and reads each key from numbered child objects ("1",
 * "2", …) that hold "Text" and "BG" children. It also picks the input: a keyboard component is
 * added when the game setting asks for it, otherwise a gesture or point-cloud input is looked up
 * in the scene. Each frame Update asks that input whether the current key was typed. A match
 * appends the word and re-animates the keys, and the last match triggers the level transition and
 * the SentenceCompleted event.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class WordKeys : MonoBehaviour
{
    public delegate void OnSentenceCompletedDelegate();
    /// <summary>
    /// Raised once per sentence, because Update stops testing keys after currentKey reaches
    /// keys.Length.
    /// </summary>
    public event OnSentenceCompletedDelegate SentenceCompleted;

    public AudioClip sentenceCompletedClip;
    public AudioClip keyMatchClip;

    private TextMesh textMesh;
    private string[] words;
    private char[] keys;
    private float[] alphas;

    private int currentKey;
    private ILetterInput inputMethod;

    /// <summary>
    /// When true, the first key fades in over 0.6 s and StartedShowingLetters is left for another
    /// caller. When false, the key appears at once and Start calls it itself.
    /// </summary>
    public bool fadeFirstLetter = true;

    public int CurrentKey
    {
        get
        {
            return currentKey;
        }
    }

    /// <summary>
    /// Runs before Update increments currentKey, so currentKey still indexes the word just matched.
    /// </summary>
    private void OnKeyMatch()
    {
        // Display word
        textMesh.text += words[currentKey] + " ";

        // Animate keys
        EnableKeyMesh(currentKey, true, true, 0.6f);
        // The sound and LetterMatched only run when a next key exists. For the last key,
        // OnSentenceCompleted does the equivalent.
        if (currentKey + 1 < keys.Length)
        {
            EnableKeyMesh(currentKey + 1, false, true, 0.6f);
            
            // Play sound effect
            if (keyMatchClip != null)
            {
                audio.PlayOneShot(keyMatchClip);
            }
            inputMethod.LetterMatched(keys[currentKey], keys[currentKey + 1]);
        }
    }

    private void OnSentenceCompleted()
    {
        // Needs an object tagged MainCamera that carries a LevelTransition component.
        LevelTransition transition = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<LevelTransition>();
        transition.NextLevel();
        
        // Play sound effect
        if (sentenceCompletedClip != null)
        {
            audio.PlayOneShot(sentenceCompletedClip);
        }

        inputMethod.SentenceMatched();

        // Notify others
        if (SentenceCompleted != null)
        {
            SentenceCompleted();
        }

        // Animate keys
        AnimateKeyMeshes();
    }

    /// <summary>
    /// Key i lives in the child named i + 1, and its key is the lowercased first character of that
    /// child's Text mesh. For example, index 0 reads child "1".
    /// </summary>
    private char GetKeyText(int index)
    {
        Transform key = transform.FindChild((index + 1).ToString());
        return key.FindChild("Text").GetComponent<TextMesh>().text.ToLower()[0];
    }

    /// <summary>
    /// Alpha is 0 when not visible, 0.5 when visible but not enabled, and 1 when enabled. A time of
    /// 0 sets colors at once, otherwise iTween fades them over that time.
    /// </summary>
    private void EnableKeyMesh(int index, bool enabled, bool visible, float time = 0.6f)
    {
        Vector3 express = new Vector3(3, 3, 3);
        Vector3 blink = new Vector3(3.2f, 3.2f, 3.2f);

        Transform main = transform.FindChild((index + 1).ToString());

        var tm = main.FindChild("Text").renderer;
        var bg = main.FindChild("BG").renderer;

        if (time == 0)
        {
            tm.material.color = new Color(1, 1, 1, visible ? enabled ? 1 : 0.5f : 0);
            bg.material.color = new Color(1, 1, 1, visible ? enabled ? 1 : 0.5f : 0);
        }
        else
        {
            iTween.ColorTo(tm.gameObject, new Color(1, 1, 1, visible ? enabled ? 1 : 0.5f : 0), time);
            iTween.ColorTo(bg.gameObject, new Color(1, 1, 1, visible ? enabled ? 1 : 0.5f : 0), time);
        }

        // A pending key sits at scale 3 and pulses to 3.2 and back every 0.9 s. An enabled key
        // stops that loop and shrinks to 1 over 0.5 s.
        if (!enabled)
        {
            main.localScale = express;
            var param = new System.Collections.Hashtable();
            param.Add("scale", blink);
            param.Add("time", 0.9f);
            param.Add("looptype", iTween.LoopType.pingPong);
            param.Add("easetype", iTween.EaseType.linear);
            iTween.ScaleTo(main.gameObject, param);
        }
        else
        {
            iTween.Stop(main.gameObject);
            iTween.ScaleTo(main.gameObject, Vector3.one, 0.5f);
        }
    }

    /// <summary>
    /// Each key's scale is reset to 1 first, so the punch starts from the same size whatever tween
    /// was running.
    /// </summary>
    private void AnimateKeyMeshes()
    {
        for (int i = 0; i < keys.Length; i++)
        {
            Transform key = transform.FindChild((i + 1).ToString());
            key.localScale = Vector3.one;
            iTween.PunchScale(key.gameObject, new Vector3(1, 1, 1), 0.5f);
        }
    }

    public void StartedShowingLetters()
    {
        inputMethod.StartedShowingLetters(keys[0]);
    }


    void Start()
    {
        if (JalmeTro.GameSingleton.Instance.KEYBOARD_INPUT)
        {
            GestureLetterInput g = FindObjectOfType<GestureLetterInput>();
            if (g != null)
            {
                g.enabled = false;
            }
            
            KeyboardLetterInput keyboard = gameObject.AddComponent<KeyboardLetterInput>();
            inputMethod = keyboard;
        }
        else
        {
            inputMethod = FindObjectOfType<GestureLetterInput>();
            if (inputMethod == null)
            {
                inputMethod = FindObjectOfType<PointCloudLetterInput>();
            }
        }        

        textMesh = GetComponent<TextMesh>();
        // The word count sets the key count, so there must be a numbered child for every
        // space-separated word.
        words = textMesh.text.Split(' ');
        textMesh.text = string.Empty;
        textMesh.richText = true;

        keys = new char[words.Length];
        alphas = new float[words.Length];

        for (int i = 0; i < words.Length; i++)
        {
            alphas[i] = 0;
            keys[i] = GetKeyText(i);
            // Every key starts hidden at once, then key 0 is shown at half alpha and pulsing.
            EnableKeyMesh(i, false, false, 0f);

            if (i == 0)
            {
                EnableKeyMesh(i, false, true, fadeFirstLetter ? 0.6f : 0f);
            }
        }

        if (!fadeFirstLetter)
        {
            StartedShowingLetters();
        }
    }

    void Update()
    {
        if (currentKey < keys.Length)
        {
            bool success = inputMethod.TypedKey(keys[currentKey]);

            if (success)
            {
                OnKeyMatch();
                // The increment follows OnKeyMatch because that method reads the current index.
                currentKey++;
                if (currentKey == keys.Length)
                {
                    OnSentenceCompleted();
                }
            }
        }
    }
}
