using UnityEngine;

public class ButtonRandomAnimation : MonoBehaviour
{
    private Animator animator;
    private bool switcher;
    public int minRange = 4;
    public int maxRange = 8;
    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        // Integer Random.Range excludes the max, so the delay is minRange to maxRange-1 whole
        // seconds (4 to 7 by default).
        Invoke("AnimateObject", Random.Range(minRange, maxRange));
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void AnimateObject()
    {
        // Writes the opposite of switcher and then flips it, so "animate" alternates true, false,
        // true on successive calls.
        animator.SetBool("animate", !switcher);
        Invoke("AnimateObject", Random.Range(minRange, maxRange));
        switcher = !switcher;
    }
}
