/*
 * Counts down a power-up bar and, when it runs out, ends that effect on the player. The fill drops
 * by reduceRate per second, so a full bar at 0.25 lasts 4 seconds. When it empties, a life bar
 * kills the player, a magnet bar hides the magnet range and a shield bar removes the shield. The
 * bar then refills to full and hides itself, so its next activation starts from full.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerupUIController : MonoBehaviour
{
    public PowerupType currentPowerup;
    public float remainingTime = 1;
    public float reduceRate = 0.25f;
    public Image remainingAmount;

    PlayerController player;

    public enum PowerupType
    {
        LIFE_UI, MAGNET_UI, SHIELD_UI, WINGSUIT_UI
    }

    private void Start()
    {
        player = FindObjectOfType<PlayerController>();
    }

    private void Update()
    {
        remainingAmount.fillAmount -= reduceRate * Time.deltaTime;
        if (remainingAmount.fillAmount <= 0)
        {
            switch (currentPowerup)
            {
                case PowerupType.LIFE_UI:
                    player.PlayerDeath("Low Body Temperature!");
                    break;
                case PowerupType.MAGNET_UI:
                    player.magnetRange.SetActive(false);
                    break;
                case PowerupType.SHIELD_UI:
                    player.DisableShield();
                    break;
                case PowerupType.WINGSUIT_UI:
                    break;
                default:
                    break;
            }
            remainingAmount.fillAmount = 1;
            gameObject.SetActive(false);
        }
    }
}
