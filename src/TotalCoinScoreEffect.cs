/*
 * Replays a typing effect on a coin total label at random intervals. The text read at Start is
 * cleared and written back one character at a time over totalTime, and the animator's wabble flag
 * is cleared while typing and set once the text is complete.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TotalCoinScoreEffect : MonoBehaviour
{
    public Text totalCoinsView;
    public float totalTime = 0.4f;
    private float lastUpdate;
    private float replayDelay;
    List<char> chars = new List<char>();
    private int index;
    private float timePerChar;
    private bool animationOngoing;
    Animator animator;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        char character;
        string text = totalCoinsView.text;
        for (int i = 0; i < text.Length; i++)
        {
            character = text[i];
            chars.Add(character);
        }

        // With the default 0.4 s and a four-character text, each character appears 0.1 s after the
        // one before.
        timePerChar = totalTime / chars.Count;
        replayDelay = Random.Range(10, 15);
    }
    // Update is called once per frame
    void Update()
    {
        // The int overload gives 10–14 seconds, drawn again at each replay.
        if(Time.time - lastUpdate >= replayDelay && !animationOngoing)
        {
            totalCoinsView.text = System.String.Empty;
            animationOngoing = true;
            StartCoroutine(AnimateNumbers());
            lastUpdate = Time.time;
            replayDelay = Random.Range(10, 15);
        }
    }

    private IEnumerator AnimateNumbers()
    {
        if (index == chars.Count)
        {
 
            animator.SetBool("wabble", true);
            index = 0;
            animationOngoing = false;
            yield return null;
        }
        else
        {
            animator.SetBool("wabble", false);
            yield return new WaitForSeconds(timePerChar);
            totalCoinsView.text += chars[index];
            index++;
            // Each character starts a new coroutine for the next one rather than looping; index
            // and animationOngoing carry the state between them, and animationOngoing stops Update
            // from starting a second chain.
            StartCoroutine(AnimateNumbers());
        }
        yield return null;
    }
}
