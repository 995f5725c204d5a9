/*
 * Shows one tutorial page at a time. Enabling the object resets it to the first page. NextItem and
 * PreviousItem step one page forward or back, playing the click sound if sound effects are on,
 * then activate only the current page.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
    public GameObject[] tutorialItems;
    private int currentTutItem = 0;

    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void OnEnable()
    {
        currentTutItem = 0;
        // Page i is active only when i equals the current index, so exactly one page shows if the
        // array is not empty.
        for (int i = 0; i < tutorialItems.Length; i++)
        {
            if (currentTutItem == i)
            {
                tutorialItems[i].SetActive(true);
            }
            else
            {
                tutorialItems[i].SetActive(false);
            }
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
    public void NextItem()
    {
        // On the last page the index and the sound are left alone, yet the page activation below
        // still runs.
        if (currentTutItem != tutorialItems.Length - 1)
        {
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click);
            }
            currentTutItem++;
        }
        if(currentTutItem <= tutorialItems.Length - 1)
        {
            for (int i = 0; i < tutorialItems.Length; i++)
            {
                if(currentTutItem == i)
                {
                    tutorialItems[i].SetActive(true);
                }
                else
                {
                    tutorialItems[i].SetActive(false);
                }
            }
        }
    }

    public void PreviousItem()
    {
        // Mirrors NextItem: on the first page nothing moves and no click plays, so the index never
        // goes below 0.
        if (currentTutItem != 0)
        {
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.click);
            }
            currentTutItem--;
        }
        if (currentTutItem >= 0)
        {
            for (int i = 0; i < tutorialItems.Length; i++)
            {
                if (currentTutItem == i)
                {
                    tutorialItems[i].SetActive(true);
                }
                else
                {
                    tutorialItems[i].SetActive(false);
                }
            }
        }
    }
}
