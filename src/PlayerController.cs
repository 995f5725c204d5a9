/*
 * Runs a side-scrolling skiing player by keeping its state in currentPlayerState. Collisions,
 * triggers and mouse input change that state, and PlayerActions turns it into velocity on each
 * physics step. Update reads input through GameInput, which starts jumps and spins the sprite
 * while the button is held. Update also eases the sprite back upright and, after a pit death,
 * slides the body toward a respawn point once the game resumes. A ground touch ends a jump
 * upright, or as a crash if the sprite angle lies between deathAngleStart and deathAngleEnd.
 * Triggers grant power-ups, refill life or start deaths through GameManager, and
 * PowerupUIController timers call back through PlayerDeath, DisableShield and magnetRange.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerController : MonoBehaviour
{
    public float runningSpeed = 10;
    /// <summary>
    /// Reset to zero whenever the mouse button is released.
    /// </summary>
    public float runningSpeedIncrement;
    public float boostRunningSpeed = 25;
    public float jumpSpeed = 5;

    public Rigidbody2D _rigidbody;
    public GameObject playerSprites;

    public bool hasShield;
    /// <summary>
    /// Sprite z angles in degrees from deathAngleStart to deathAngleEnd inclusive count as upside
    /// down. With 30 and 330, a landing at 20 or 340 degrees survives, but one at 90 or 180
    /// crashes; touching a Wire in that range passes through it.
    /// </summary>
    public float deathAngleStart = 30;
    public float deathAngleEnd = 330;
    bool canFlip;
    /// <summary>
    /// Holds the absolute z angle written to the sprite while the button is held in the air, not a
    /// rate. It grows by 5 after each write and returns to 0 on landing, so the first held frame
    /// sets 0 and the thirteenth sets 60.
    /// </summary>
    public float playerRotationSpeed = 5;
    /// <summary>
    /// Set on mouse release and cleared on jump start and landing; while it is true, each Update
    /// eases the sprite and skateboard toward upright.
    /// </summary>
    bool repositionPlayer;
    public List<ParticleSystem> trailParticles = new List<ParticleSystem>();
    /// <summary>
    /// Emission per second that EnableParticle restores; DisableParticle sets emission to 0
    /// instead.
    /// </summary>
    int trailParticleEmissionRate = 100;
    bool hasSpeedBoost;
    /// <summary>
    /// Set by entering an IceUnit trigger without a boost. While it holds and no boost is active,
    /// touched Ground pieces briefly stop being solid.
    /// </summary>
    bool hasEnteredCave;
    bool isGrounded;

    public GameObject skateBoard;

    public GameObject trailParticle;
    public GameObject flipCompletionTextEffect;
    public GameObject flipCompletionImageEffect;
    public GameObject magnetRange;
    public GameObject magnetUI;
    public GameObject shieldUI;
    public GameObject shieldImage;
    public GameObject lifeUI;

    /// <summary>
    /// Limits FlipCompletion to one call while the held spin angle is below 30; the flag clears
    /// again once the angle reaches 30.
    /// </summary>
    bool flipCompletionScoreUpdated;

    public PlayerStates currentPlayerState = PlayerStates.PLAYER_RUNNING;

    /// <summary>
    /// While true, Update calls DeathPitActions to move the body toward deathPitRespawnPosition.
    /// </summary>
    public bool deathPitRespawn;
    /// <summary>
    /// The world position of the pit trigger's first child, or a point two units right and three up
    /// of the player for a broken-platform death.
    /// </summary>
    Vector2 deathPitRespawnPosition;

    /// <summary>
    /// Captured in Awake before any boost, so that CaveDisabler can put runningSpeed back.
    /// </summary>
    float initialRunningSpeed;

    public Animator animator;
    public Animator boyAnimator;
    public Animator girlAnimator;
    public Animator thinMan3Animator;
    public Animator slimMan3Animator;
    public Animator fatGirlAnimator;
    public Animator slimGirlAnimator;

    public GameObject crashParticle;

    /// <summary>
    /// Stores the starting speed, then fills trailParticles so later calls to EnableParticle and
    /// DisableParticle reach both the trail and its first child.
    /// </summary>
    private void Awake()
    {
        initialRunningSpeed = runningSpeed;
        _rigidbody = GetComponent<Rigidbody2D>();
        GetAllTrailParticles();
    }

    /// <summary>
    /// GameInput runs first, so a press or release in this frame has already set repositionPlayer
    /// before the easing check.
    /// </summary>
    private void Update()
    {
        GameInput();

        if (repositionPlayer)
        {
            PlayerReposition();
        }

        if(deathPitRespawn)
        {
            DeathPitActions();
        }
    }

    /// <summary>
    /// Velocity is written on the physics step so it stays in step with the Rigidbody2D.
    /// </summary>
    private void FixedUpdate()
    {
        PlayerActions();
    }

    /// <summary>
    /// Ground, Wire and Rock are each tested by independent checks in order, so one Ground contact
    /// can pass through several of the blocks below.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Ground")
        {
            isGrounded = true;
        }

        if (collision.gameObject.tag == "Ground" && currentPlayerState == PlayerStates.PLAYER_RUNNING)
        {
            AnimationSetBool(false, true, false, false, false);
        }

        // An idle landing shows the idle pose unless the crash bool is already set, so the crash
        // pose from a Killer pit is kept.
        if(collision.gameObject.tag == "Ground" && currentPlayerState == PlayerStates.PLAYER_IDLE && !animator.GetBool("crash"))
        {
            AnimationSetBool(true, false, false, false, false); 
        }

        // Any Ground touch outside idle counts as a landing. For example, z = 90 lies within
        // 30..330, so the player crashes with "Bad Landing!", crash particles show for 1 second
        // and the avatar's ouch sound plays. At z = 10 or 350 the sprite is only straightened. In
        // both cases the spin counter resets to 0 and easing stops.
        if (collision.gameObject.tag == "Ground" && currentPlayerState != PlayerStates.PLAYER_IDLE)
        {
            currentPlayerState = PlayerStates.PLAYER_RUNNING;
            if (playerSprites.transform.rotation.eulerAngles.z >= deathAngleStart && playerSprites.transform.rotation.eulerAngles.z <= deathAngleEnd)
            {
                currentPlayerState = PlayerStates.PLAYER_IDLE;
                GameManager.instance.DeathInitiation("Bad Landing!");
                crashParticle.SetActive(true);
                Invoke(nameof(CrashParticleDisable), 1);
                if (AudioManager.instance.audioData.isSFXOn)
                {
                    switch (GameDataManager.instance.gameData.currentAvatar)
                    {
                        case Avatars.REGULAR_BOY:
                        case Avatars.THIN_MAN_3:
                        case Avatars.SLIM_MAN_3:
                            AudioManager.instance.PlaySFX(AudioManager.instance.ouch);
                            break;
                        case Avatars.REGULAR_GIRL:
                        case Avatars.FAT_GIRL:
                        case Avatars.SLIM_GIRL:
                            AudioManager.instance.PlaySFX(AudioManager.instance.ouch_female);
                            break;
                        default: break;
                    }
                }
                playerSprites.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            else
            {
                playerSprites.transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            playerRotationSpeed = 0;
            repositionPlayer = false;
            // The trail and ski sound resume only while GameManager reports CONTINUE_PLAYING, so a
            // landing after death leaves them off.
            if (GameManager.currentGameState == GameStates.CONTINUE_PLAYING)
            {
                EnableParticle();
            }
        }

        // Inside a cave without a boost, any Ground whose first child is not tagged
        // DontIgnoreCollision stops colliding with both player colliders. AcknowledgeCollision
        // restores it after 0.5 s. The Ground object needs at least one child.
        if(collision.gameObject.tag == "Ground" && hasEnteredCave && !hasSpeedBoost)
        {
            if(collision.gameObject.transform.GetChild(0).gameObject.tag != "DontIgnoreCollision")
            {
                IgnoreCollision(collision, true);
                StartCoroutine(AcknowledgeCollision(collision));
            }
        }

        // On a Wire, an upside-down sprite passes through it; otherwise the player rides the wire
        // in the running pose.
        if(collision.gameObject.tag == "Wire")
        {
            if (playerSprites.transform.rotation.eulerAngles.z >= deathAngleStart && playerSprites.transform.rotation.eulerAngles.z <= deathAngleEnd)
            {
                IgnoreCollision(collision, true);
            }
            else
            {
                currentPlayerState = PlayerStates.PLAYER_RUNNING;
                AnimationSetBool(false, true, false, false, false);
            }
        }

        // Without a shield, a Rock kills a running player and breaks. A player in the air is
        // instead knocked by an impulse of (20, 20) and survives. An idle player is unaffected.
        // With a shield, the rock only breaks.
        if (collision.gameObject.tag == "Rock" && hasShield == false)
        {
            if (currentPlayerState == PlayerStates.PLAYER_RUNNING)
            {
                currentPlayerState = PlayerStates.PLAYER_IDLE;
                GameManager.instance.DeathInitiation("Avoid Rocks!");
                if (AudioManager.instance.audioData.isSFXOn)
                {
                    AudioManager.instance.PlaySFX(AudioManager.instance.crashLanding);
                }
                collision.gameObject.GetComponent<RockDestructor>().BreakRocks();
            }
            else if (currentPlayerState == PlayerStates.PLAYER_JUMPING_ON_AIR)
            {
                _rigidbody.AddForce(Vector2.one * 20, ForceMode2D.Impulse);
            }
        }
        else if (collision.gameObject.tag == "Rock" && hasShield == true)
        {
            collision.gameObject.GetComponent<RockDestructor>().BreakRocks();
        }
    }

    /// <summary>
    /// While boosted, leaving an IceUnit makes it fall, with gravityScale set to 10, and plays the
    /// break sound at 0.4 volume.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (hasSpeedBoost && collision.gameObject.tag == "IceUnit")
        {
            collision.gameObject.GetComponent<Rigidbody2D>().gravityScale = 10;
            if (AudioManager.instance.audioData.isSFXOn)
            {
                AudioManager.instance.PlaySFX(AudioManager.instance.iceBreaking, 0.4f);
            }
        }
    }

    /// <summary>
    /// TrailDisabler acts in every state. Every other tag inside the guard below is ignored once
    /// the player is idle, so pickups and hazards do nothing after death.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "TrailDisabler")
        {
            DisableParticle();
        }

        if (currentPlayerState != PlayerStates.PLAYER_IDLE)
        {
            #region POWER-UPS
            #region MAGNET
            // If the magnet timer bar is already showing, it is refilled to full; otherwise
            // activating it starts a countdown from the full bar that its previous expiry left
            // behind.
            if (collision.gameObject.tag == "Magnet")
            {
                Destroy(collision.gameObject);
                magnetRange.SetActive(true);
                if (magnetUI.activeInHierarchy)
                {
                    magnetUI.GetComponent<PowerupUIController>().remainingAmount.fillAmount = 1;
                }
                else
                {
                    magnetUI.SetActive(true);
                }
            }
            #endregion
            #region SHIELD
            // The shield pickup sets hasShield, which Rock, Fire and IceSpikeDeath check, and
            // shows the shield image until the shield timer calls DisableShield.
            if (collision.gameObject.tag == "Shield")
            {
                hasShield = true;
                Destroy(collision.gameObject);
                shieldImage.SetActive(true);
                if (shieldUI.activeInHierarchy)
                {
                    shieldUI.GetComponent<PowerupUIController>().remainingAmount.fillAmount = 1;
                }
                else
                {
                    shieldUI.SetActive(true);
                }

                if (AudioManager.instance.audioData.isSFXOn)
                {
                    switch (GameDataManager.instance.gameData.currentAvatar)
                    {
                        case Avatars.REGULAR_BOY:
                        case Avatars.THIN_MAN_3:
                        case Avatars.SLIM_MAN_3:
                            AudioManager.instance.PlaySFX(AudioManager.instance.shield);
                            break;
                        case Avatars.REGULAR_GIRL:
                        case Avatars.FAT_GIRL:
                        case Avatars.SLIM_GIRL:
                            AudioManager.instance.PlaySFX(AudioManager.instance.shield_female);
                            break;
                        default: break;
                    }
                }
            }
            #endregion
            #region LIFE
            // Each food tag refills the life timer through LifeGained and plays the male or female
            // sound for the current avatar. Because of the else-if chain, one trigger matches at
            // most one food.
            if (collision.gameObject.tag == "WarmClothes" || collision.gameObject.tag == "SkiHat")
            {
                LifeGained(collision, "Feeling Warm !!");
                if (AudioManager.instance.audioData.isSFXOn)
                {
                    switch (GameDataManager.instance.gameData.currentAvatar)
                    {
                        case Avatars.REGULAR_BOY:
                        case Avatars.THIN_MAN_3:
                        case Avatars.SLIM_MAN_3:
                            AudioManager.instance.PlaySFX(AudioManager.instance.warm);
                            break;
                        case Avatars.REGULAR_GIRL:
                        case Avatars.FAT_GIRL:
                        case Avatars.SLIM_GIRL:
                            AudioManager.instance.PlaySFX(AudioManager.instance.warm_female);
                            break;
                        default: break;
                    }
                }
            }
            else if (collision.gameObject.tag == "Lemon")
            {
                LifeGained(collision, "Citrused !!");
                if (AudioManager.instance.audioData.isSFXOn)
                {
                    switch (GameDataManager.instance.gameData.currentAvatar)
                    {
                        case Avatars.REGULAR_BOY:
                        case Avatars.THIN_MAN_3:
                        case Avatars.SLIM_MAN_3:
                            AudioManager.instance.PlaySFX(AudioManager.instance.citrus);
                            break;
                        case Avatars.REGULAR_GIRL:
                        case Avatars.FAT_GIRL:
                        case Avatars.SLIM_GIRL:
                            AudioManager.instance.PlaySFX(AudioManager.instance.citrus_female);
                            break;
                        default: break;
                    }
                }
            }
            else if (collision.gameObject.tag == "Apple")
            {
                LifeGained(collision, "Vitamin !!");
                if (AudioManager.instance.audioData.isSFXOn)
                {
                    switch (GameDataManager.instance.gameData.currentAvatar)
                    {
                        case Avatars.REGULAR_BOY:
                        case Avatars.THIN_MAN_3:
                        case Avatars.SLIM_MAN_3:
                            AudioManager.instance.PlaySFX(AudioManager.instance.vitamin);
                            break;
                        case Avatars.REGULAR_GIRL:
                        case Avatars.FAT_GIRL:
                        case Avatars.SLIM_GIRL:
                            AudioManager.instance.PlaySFX(AudioManager.instance.vitamin_female);
                            break;
                        default: break;
                    }
                }
            }
            else if (collision.gameObject.tag == "Meat")
            {
                LifeGained(collision, "Proteined !!");
                if (AudioManager.instance.audioData.isSFXOn)
                {
                    switch (GameDataManager.instance.gameData.currentAvatar)
                    {
                        case Avatars.REGULAR_BOY:
                        case Avatars.THIN_MAN_3:
                        case Avatars.SLIM_MAN_3:
                            AudioManager.instance.PlaySFX(AudioManager.instance.protein);
                            break;
                        case Avatars.REGULAR_GIRL:
                        case Avatars.FAT_GIRL:
                        case Avatars.SLIM_GIRL:
                            AudioManager.instance.PlaySFX(AudioManager.instance.protein_female);
                            break;
                        default: break;
                    }
                }
            }
            #endregion
            #endregion

            #region HAZARDS
            // A pit kills the player. If the pit's root object name contains "Killer", it also
            // shows crash particles and the crash pose. The respawn point comes from the pit's
            // first child, and the game state moves to GAMEOVER_MENU.
            if (collision.gameObject.tag == "DeathPit" )
            {
                currentPlayerState = PlayerStates.PLAYER_IDLE;
                GameManager.instance.DeathInitiation("Avoid Pits!");
                if (collision.gameObject.transform.root.gameObject.name.Contains("Killer"))
                {
                    crashParticle.SetActive(true);
                    Invoke(nameof(CrashParticleDisable), 1);
                    AnimationSetBool(false, false, false, true, false);
                }
                deathPitRespawnPosition = collision.gameObject.transform.GetChild(0).gameObject.transform.position;
                GameManager.currentGameState = GameStates.GAMEOVER_MENU;
                DisableParticle();
                deathPitRespawn = true;
            }

            // Without a shield, fire activates the fire object's third child and pushes the player
            // with an impulse of (5, 5). The death waits 0.15 s in FireCrash, so the push is
            // visible before the player stops.
            if (collision.gameObject.tag == "Fire" && hasShield == false)
            {
                collision.gameObject.transform.GetChild(2).gameObject.SetActive(true);
                _rigidbody.AddForce(Vector2.one * 5, ForceMode2D.Impulse);
                DisableParticle();
                Invoke(nameof(FireCrash), 0.15f);
            }

            // Without a boost, touching ice makes it fall and marks the cave as entered, which
            // turns on the Ground pass-through above.
            if (hasSpeedBoost == false && collision.gameObject.tag == "IceUnit")
            {
                collision.gameObject.GetComponent<Rigidbody2D>().gravityScale = 10;
                hasEnteredCave = true;
                if (AudioManager.instance.audioData.isSFXOn)
                {
                    AudioManager.instance.PlaySFX(AudioManager.instance.iceBreaking, 0.4f);
                }
            }

            // Leaving the cave restores the speed captured in Awake and clears both the cave flag
            // and the boost flag.
            if(collision.gameObject.tag == "CaveDisabler")
            {
                runningSpeed = initialRunningSpeed;
                hasEnteredCave = false;
                hasSpeedBoost = false;
            }

            // Both branches kill only when there is no shield; with a shield this trigger does
            // nothing. The boost decides only the message. Each death then also sets the boost
            // flag and boost speed through GiveSpeedBoost.
            if(collision.gameObject.tag == "IceSpikeDeath")
            {
                if(hasSpeedBoost)
                {
                    if (hasShield == false)
                    {
                        GameManager.instance.DeathInitiation("Stay On The Ground To Avoid Spikes!");
                        GameManager.currentGameState = GameStates.GAMEOVER_MENU;
                        currentPlayerState = PlayerStates.PLAYER_IDLE;
                        DisableParticle();
                        GiveSpeedBoost();
                    }
                }
                else if (hasShield == false)
                {
                    GameManager.instance.DeathInitiation("Get Speed Boost To Avoid Ice Spikes!");
                    GameManager.currentGameState = GameStates.GAMEOVER_MENU;
                    currentPlayerState = PlayerStates.PLAYER_IDLE;
                    DisableParticle();
                    GiveSpeedBoost();
                }
            }

            // Ice spikes are children; it is the parent's Rigidbody2D that gets gravityScale 10
            // and falls.
            if(collision.gameObject.tag == "IceSpike")
            {
                collision.gameObject.transform.parent.GetComponent<Rigidbody2D>().gravityScale = 10;
                if (AudioManager.instance.audioData.isSFXOn)
                {
                    AudioManager.instance.PlaySFX(AudioManager.instance.iceBreaking, 0.4f);
                }
            }
            #endregion

            // The boost lasts until a CaveDisabler trigger restores the normal speed.
            if(collision.gameObject.tag == "SpeedBoost")
            {
                GiveSpeedBoost();
                Destroy(collision.gameObject);
                if (AudioManager.instance.audioData.isSFXOn)
                {
                    switch (GameDataManager.instance.gameData.currentAvatar)
                    {
                        case Avatars.REGULAR_BOY:
                        case Avatars.THIN_MAN_3:
                        case Avatars.SLIM_MAN_3:
                            AudioManager.instance.PlaySFX(AudioManager.instance.yeppie);
                            break;
                        case Avatars.REGULAR_GIRL:
                        case Avatars.FAT_GIRL:
                        case Avatars.SLIM_GIRL:
                            AudioManager.instance.PlaySFX(AudioManager.instance.yeppie_female);
                            break;
                        default: break;
                    }
                }
            }

            // Kills regardless of the shield, and sets the respawn point two units right and three
            // up of the current position.
            if(collision.gameObject.tag == "BrokenPlatformSpike")
            {
                GameManager.instance.DeathInitiation("Get Speed Boost To Outrun Fragile Ice!");
                GameManager.currentGameState = GameStates.GAMEOVER_MENU;
                currentPlayerState = PlayerStates.PLAYER_IDLE;
                DisableParticle();
                deathPitRespawn = true;
                deathPitRespawnPosition = new Vector2(transform.position.x + 2, transform.position.y + 3);
                GiveSpeedBoost();
            }
        }

        // Runs outside the idle guard, so a pit entered after death still sets the respawn point
        // and state. When the player is not idle, both pit blocks run and this one repeats the
        // same assignments without a second DeathInitiation.
        if(collision.gameObject.tag == "DeathPit")
        {
            currentPlayerState = PlayerStates.PLAYER_IDLE;
            deathPitRespawnPosition = collision.gameObject.transform.GetChild(0).gameObject.transform.position;
            GameManager.currentGameState = GameStates.GAMEOVER_MENU;
            DisableParticle();
            deathPitRespawn = true;
        }
    }

    /// <summary>
    /// Called through Invoke 0.15 s after a fire hit; it runs whatever the state has become in the
    /// meantime.
    /// </summary>
    void FireCrash()
    {
            currentPlayerState = PlayerStates.PLAYER_IDLE;
            GameManager.instance.DeathInitiation("Avoid Fires!");
            GameManager.currentGameState = GameStates.GAMEOVER_MENU;
    }

    /// <summary>
    /// Destroys the pickup, refills the life bar to full and passes the message to
    /// GameManager.PowerUp. It does not activate lifeUI.
    /// </summary>
    void LifeGained(Collider2D collision, string message)
    {
        Destroy(collision.gameObject);
        lifeUI.GetComponent<PowerupUIController>().remainingAmount.fillAmount = 1;
        GameManager.instance.PowerUp(message);
    }

    /// <summary>
    /// The boost speed replaces runningSpeed until CaveDisabler puts back initialRunningSpeed.
    /// </summary>
    void GiveSpeedBoost()
    {
        hasSpeedBoost = true;
        runningSpeed = boostRunningSpeed;
    }

    /// <summary>
    /// Runs on every physics step of a contact. A DeathPit keeps the trail off, and an idle player
    /// on Ground is held still.
    /// </summary>
    private void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "DeathPit")
        {
            DisableParticle();
        }

        if(collision.gameObject.tag == "Ground" && currentPlayerState == PlayerStates.PLAYER_IDLE)
        {
            _rigidbody.velocity = Vector2.zero;
        }
    }

    /// <summary>
    /// Waits half a second, then makes the same Ground collide with the player again.
    /// </summary>
    IEnumerator AcknowledgeCollision(Collision2D collision)
    {
        yield return new WaitForSeconds(0.5f);
        IgnoreCollision(collision, false);
    }

    /// <summary>
    /// Needs both a CircleCollider2D and a BoxCollider2D on this object, because both are toggled
    /// against the other collider.
    /// </summary>
    void IgnoreCollision(Collision2D collision, bool ignore = true)
    {
        Collider2D collider = collision.gameObject.GetComponent<Collider2D>();
        Physics2D.IgnoreCollision(collider, GetComponent<CircleCollider2D>(), ignore);
        Physics2D.IgnoreCollision(collider, GetComponent<BoxCollider2D>(), ignore);
    }

    /// <summary>
    /// Collects exactly two systems, the trail object and its first child, so both must have a
    /// ParticleSystem.
    /// </summary>
    void GetAllTrailParticles()
    {
        trailParticles.Add(trailParticle.GetComponent<ParticleSystem>());
        trailParticles.Add(trailParticle.transform.GetChild(0).GetComponent<ParticleSystem>());
    }

    /// <summary>
    /// Public entry point for code outside this class, such as the life timer, to stop the player
    /// and start a death.
    /// </summary>
    public void PlayerDeath(string deathCause)
    {
        currentPlayerState = PlayerStates.PLAYER_IDLE;
        GameManager.instance.DeathInitiation(deathCause);
    }

    /// <summary>
    /// Casts eight rays of unlimited length from the player: four along the axes and four
    /// diagonals. Each hit tagged DeathPitBed gets a y scale of -0.22; Lerp with t = 1 returns its
    /// target, so x and z stay the same. When a ray hits nothing, hit.collider is null, the access
    /// throws, and the catch logs instead.
    /// </summary>
    void CheckForPit()
    {
        Vector2[] castDirection =
                 { Vector2.up,
                   Vector2.down,
                   Vector2.left,
                   Vector2.right,
                   (Vector2)(Vector3.up + Vector3.right).normalized,
                   (Vector2)(Vector3.up + Vector3.left).normalized,
                   (Vector2)(Vector3.down + Vector3.right).normalized,
                   (Vector2)(Vector3.down + Vector3.left).normalized };

        for (int i = 0; i < castDirection.Length; ++i)
        {

            RaycastHit2D hit = Physics2D.Raycast(transform.position, castDirection[i]);
            try
            {
                if (hit.collider.gameObject.tag == "DeathPitBed")
                {
                    Vector3 newScale = hit.collider.gameObject.transform.localScale;
                    newScale = Vector3.Lerp(newScale, new Vector3(newScale.x, -0.22f, newScale.z), 1);
                    hit.collider.gameObject.transform.localScale = newScale;
                    Debug.Log("death pit bed found!");
                }
            }
            catch
            {
                Debug.Log("No Collider Found");
            }
        }
    }

    public void DisableShield()
    {
        hasShield = false;
        shieldImage.SetActive(false);
    }

    /// <summary>
    /// An idle player on the ground stops, while an idle player in the air falls straight down at
    /// 10. Running and airborne players both get runningSpeed horizontally and keep their vertical
    /// velocity, so gravity and the jump impulse act only on y.
    /// </summary>
    void PlayerActions()
    {
        switch (currentPlayerState)
        {
            case PlayerStates.PLAYER_IDLE:
                if (isGrounded)
                {
                    _rigidbody.velocity = Vector2.zero;
                }
                else
                {
                    _rigidbody.velocity = Vector2.down * 10;
                }
                DisableParticle();
                break;
            case PlayerStates.PLAYER_RUNNING:
                _rigidbody.velocity = new Vector2(runningSpeed, _rigidbody.velocity.y);
                break;
            case PlayerStates.PLAYER_JUMPING_ON_AIR:
                _rigidbody.velocity = new Vector2(runningSpeed, _rigidbody.velocity.y);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Reloads the active scene by its build index.
    /// </summary>
    public void RestartLevel()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Clicks over UI elements, and all clicks while the game is paused, are ignored. On release,
    /// easing starts. If the flip pose is set it switches to the jump pose; otherwise the idle pose
    /// is shown unless the player has crashed.
    /// </summary>
    void GameInput()
    {
        if(Input.GetMouseButtonUp(0) && !IsPointerOverUIObject() && !GameManager.instance.isGamePaused)
        {
            runningSpeedIncrement = 0;
            repositionPlayer = true;

            if(animator.GetBool("flip"))
            {
                AnimationSetBool(false, false, true, false, false);
            }
            else if(!animator.GetBool("crash"))
            {
                AnimationSetBool(true, false, false, false, false);
            }
        }
        
        // A jump can start only from running, never from the air or idle. It applies a vertical
        // impulse of jumpSpeed and turns off the trail.
        if (currentPlayerState != PlayerStates.PLAYER_JUMPING_ON_AIR && currentPlayerState != PlayerStates.PLAYER_IDLE && Input.GetMouseButtonDown(0) && !IsPointerOverUIObject() && !GameManager.instance.isGamePaused)
        {
            currentPlayerState = PlayerStates.PLAYER_JUMPING_ON_AIR;
            isGrounded = false;
            DisableParticle();
            repositionPlayer = false;
            _rigidbody.AddForce(new Vector2(0,jumpSpeed), ForceMode2D.Impulse);
            AnimationSetBool(false, false, true, false, false);
        }

        // While the button is held in the air, the sprite angle is set to the counter, which then
        // adds 5. Since eulerAngles.z wraps at 360, a counter of 365 reads as 5. After the first
        // frame, FlipCompletion runs again only once the angle has reached 30, and from then on it
        // runs every frame.
        if(currentPlayerState == PlayerStates.PLAYER_JUMPING_ON_AIR && currentPlayerState != PlayerStates.PLAYER_IDLE && Input.GetMouseButton(0) && !IsPointerOverUIObject() && !GameManager.instance.isGamePaused)
        {
            playerSprites.transform.rotation = Quaternion.Euler(0, 0, playerRotationSpeed);
            if(!flipCompletionScoreUpdated)
            {
                FlipCompletion();
                flipCompletionScoreUpdated = true;
            }
            if (playerSprites.transform.rotation.eulerAngles.z >= 30)
            {
                flipCompletionScoreUpdated = false;
            }
            playerRotationSpeed += 5;

            AnimationSetBool(false, false, false, false, true);
        }
    }

    /// <summary>
    /// Zeroes the emission of every collected trail system; the ski sound is stopped only when SFX
    /// is on.
    /// </summary>
    void DisableParticle()
    {
        foreach(ParticleSystem trailParticle in trailParticles)
        {
            var trailParticleEmission = trailParticle.emission;
            trailParticleEmission.rateOverTime = 0;
        }

        if(AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.skiSoundSource.Stop();
        }
    }

    /// <summary>
    /// Restores the emission to trailParticleEmissionRate and restarts the ski sound only when SFX
    /// is on.
    /// </summary>
    void EnableParticle()
    {
        foreach (ParticleSystem trailParticle in trailParticles)
        {
            var trailParticleEmission = trailParticle.emission;
            trailParticleEmission.rateOverTime = trailParticleEmissionRate;
        }

        if (AudioManager.instance.audioData.isSFXOn)
        {
            AudioManager.instance.skiSoundSource.Play();
        }
    }

    /// <summary>
    /// Once the sprite angle reaches 330 or more, this schedules DisableFlipCompletionEffects to
    /// run 0.5 s later.
    /// </summary>
    void FlipCompletion()
    {
        if(playerSprites.transform.rotation.eulerAngles.z >= 330)
        {
            Invoke(nameof(DisableFlipCompletionEffects), 0.5f);
        }
    }

    /// <summary>
    /// Each frame covers 5% of the remaining angle toward upright, so 100 degrees becomes 95 and
    /// then 90.25. Quaternion.Lerp takes the shorter arc, so an angle of 300 rises toward 360.
    /// Because this runs per frame, the speed depends on the frame rate.
    /// </summary>
    void PlayerReposition()
    {
        playerSprites.transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, playerSprites.transform.rotation.eulerAngles.z), Quaternion.Euler(0, 0, 0), 0.05f);
        skateBoard.transform.rotation = Quaternion.Lerp(Quaternion.Euler(0, 0, skateBoard.transform.rotation.eulerAngles.z), Quaternion.Euler(0, 0, 0), 0.05f);
        FlipCompletion();
    }

    void DisableFlipCompletionEffects()
    {
    }

    /// <summary>
    /// Raycasts through all of the current EventSystem's raycasters at the mouse position. Any hit
    /// counts as being over UI. An EventSystem must exist.
    /// </summary>
    private bool IsPointerOverUIObject()
    {
        PointerEventData eventDataCurrentPosition = new PointerEventData(UnityEngine.EventSystems.EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        List<UnityEngine.EventSystems.RaycastResult> results = new List<UnityEngine.EventSystems.RaycastResult>();
        UnityEngine.EventSystems.EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }

    /// <summary>
    /// Waits until the game state returns to CONTINUE_PLAYING, then closes 10% of the gap each
    /// frame; a gap of 10 units becomes 9, then 8.1.
    /// </summary>
    void DeathPitActions()
    {
        if (GameManager.currentGameState == GameStates.CONTINUE_PLAYING)
        {
            transform.position = Vector2.Lerp(transform.position, deathPitRespawnPosition, 0.1f);
        }
    }

    /// <summary>
    /// Invoked one second after a crash shows the particles.
    /// </summary>
    void CrashParticleDisable()
    {
        crashParticle.SetActive(false);
    }

    /// <summary>
    /// Writes all five bools on every call, so only the ones passed as true stay set.
    /// </summary>
    public void AnimationSetBool(bool idle, bool run, bool jump, bool crash = false, bool flip = false)
    {
        animator.SetBool("idle", idle);
        animator.SetBool("run", run);
        animator.SetBool("jump", jump);
        animator.SetBool("crash", crash);
        animator.SetBool("flip" , flip);
    }
}
