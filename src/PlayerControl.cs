/*
 * Drives the archer: bow input, damage and death. Start reads the chosen bow and arrow indices to
 * set the bow sprite, the line colours and, in single player, the static damageToDeal. In
 * multiplayer, Start registers the player with PlayerDragScript, so drag events reach the
 * ...Multiplayer methods instead of Update. TakeDamage lowers health and redraws the scaled health
 * bar. At zero health it enables the ragdoll, reports the score and raises OnPlayerDeath, which
 * GameUIControl handles. Shield time and draw cooldowns are timed with Invoke.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    public Gradient healthGrad;
    public BowControl bow;
    public Rigidbody2D bowRB;
    public EdgeCollider2D bowCollider;
    public Transform bowHoldingArm;
    /// <summary>
    /// Static flag set true in Start and false on death. While it is false, Update,
    /// DrawBowMultiplayer and TakeDamage do nothing.
    /// </summary>
    public static bool isAlive;
    public int health;
    /// <summary>
    /// Shared across instances and looked up by name only once, so an object named
    /// PlayerHeadshotText must exist when the first player starts.
    /// </summary>
    private static GameObject headshotText;
    public static System.Action OnPlayerDeath;
    public SpriteRenderer fillBar;
    public GameObject shield;
    public Sprite[] bows;
    public Material bowLineMat, trailMat;
    public Color[] weaponColors;
    public static int damageToDeal;
    private float botScrLimit, topScrLimit;
    int usedBow;
    int usedArrow;
    bool didDraw;
    Vector2 startMousPos;
    bool canDraw;
    public Animator legAnimator,bodyAnimator;
    void Start()
    {
        if (headshotText == null)
        {
            headshotText = GameObject.Find("PlayerHeadshotText");
        }

        // A draw may only start between 20% and 77% of screen height. On a 1000-pixel-high screen,
        // for example, the press must be above y = 200 and below y = 770.
        botScrLimit = Screen.height * 0.2f;
        topScrLimit = Screen.height * 0.77f;
        isAlive = true;
        headshotText.SetActive(false);
        health = 100;
        fillBar.color = Color.green;
        fillBar.transform.localScale = new Vector2(0.9677419f, transform.localScale.y);
        shield.SetActive(false);
        //init weapons
        usedBow = PlayerPrefs.GetInt("usedBow");
        usedArrow = PlayerPrefs.GetInt("usedArrow");
        bow.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = bows[usedBow];
        //setup damage
        if (!GameUIControl.isMultiplayer)
        {
            // Damage is the bow part plus the arrow part. For example, bow index 2 adds 20 and
            // arrow index 1 adds 10, giving 30. An index outside 0 to 4 adds nothing for that
            // part.
            damageToDeal = 0;
            //bow
            if (usedBow == 0)
            {
                damageToDeal += 10;
            }
            else if (usedBow == 1)
            {
                damageToDeal += 15;
            }
            else if (usedBow == 2)
            {
                damageToDeal += 20;
            }
            else if (usedBow == 3)
            {
                damageToDeal += 25;
            }
            else if (usedBow == 4)
            {
                damageToDeal += 30;
            }
            //arrow
            if (usedArrow == 0)
            {
                damageToDeal += 5;
            }
            else if (usedArrow == 1)
            {
                damageToDeal += 10;
            }
            else if (usedArrow == 2)
            {
                damageToDeal += 15;
            }
            else if (usedArrow == 3)
            {
                damageToDeal += 20;
            }
            else if (usedArrow == 4)
            {
                damageToDeal += 25;
            }
        }
        else
        {
            damageToDeal = 15;
            PlayerDragScript.player = this;
        }
        // weaponColors is indexed by both the bow and the arrow index, so it needs an entry for
        // the larger of the two. The trail uses the arrow colour at half alpha.
        bowLineMat.color = weaponColors[usedBow];
        trailMat.color = weaponColors[usedArrow] * new Color(1, 1, 1, .5f);

        canDraw = true;
        legAnimator.enabled = false;
        bodyAnimator.enabled = false;
    }

    void Update()
    {
        if (isAlive && !GameUIControl.pause)//alive and unpaused (part of single player mode)
        {
            if (!GameUIControl.isMultiplayer)
            {
                //Bow draw, aim and shoot
                if (Input.GetMouseButtonDown(0) && canDraw)//draw bow
                {
                    // A press outside the allowed band sets canDraw to false, which blocks aiming
                    // until release. Release then sets canDraw back to true, because didDraw
                    // stayed false.
                    if (Input.mousePosition.y > botScrLimit)//can draw if ok height
                    {
                        if (Input.mousePosition.y < topScrLimit)
                        {
                            startMousPos = Input.mousePosition;
                            canDraw = true;
                        }
                        else
                        {
                            canDraw = false;
                            didDraw = false;
                        }
                    }
                    else
                    {
                        canDraw = false;
                        didDraw = false;
                    }
                }
                else if (Input.GetMouseButton(0))//aim
                {
                    // The bow is drawn only after the pointer has moved more than 50 pixels from
                    // the press. startMousPos equal to zero marks that there is no valid press,
                    // since release resets it.
                    if (Vector2.Distance(startMousPos, Input.mousePosition) > 50 && !didDraw && canDraw && startMousPos != Vector2.zero)
                    {
                        didDraw = true;
                        bow.DrawBow(startMousPos);
                        if (GameUIControl.isTutorial)
                        {
                            GameUIControl.ActivateOrDeactivateTutorialMenu(false);
                            GameUIControl.ActivateOrDeactivateTutorailDots(true);
                        }
                    }
                    else if (didDraw)
                    {
                        bow.AimBow(Input.mousePosition);
                    }
                }
                else if (Input.GetMouseButtonUp(0))//shoot
                {
                    // After a real shot, drawing stays locked until EnableDraw runs 0.5 s later. A
                    // press that never reached draw distance discards the current arrow and allows
                    // drawing again at once.
                    if (didDraw)
                    {
                        bow.ReleseBow();
                        canDraw = false;
                        Invoke("EnableDraw",.5f);
                        if (GameUIControl.isTutorial)
                        {
                            GameUIControl.ActivateOrDeactivateTutorailDots(false);
                        }
                    }
                    else
                    {
                        bow.DestroyCurrentArrow();
                    }
                    if (!didDraw)
                    {
                        canDraw = true;
                    }
                    didDraw = false;
                    startMousPos = Vector2.zero;
                    bow.SetDefaultLineRendPositions();
                }
                else
                {
                    bow.SetDefaultLineRendPositions();
                }
            }
        }
    }
    //called from drag script(multiplayer)
    public void DrawBowMultiplayer(Vector2 mousePos)
    {
        // Multiplayer has no distance threshold: the bow draws as soon as a drag starts inside the
        // height band. canDraw then stays false until 0.5 s after the release.
        if (mousePos.y > botScrLimit && mousePos.y < topScrLimit && isAlive && canDraw)
        {
            canDraw = false;
            didDraw = true;
            bow.DrawBow(mousePos);
        }
    }
    public void AimBowMultiplayer(Vector2 mousePos)
    {
        if (didDraw)
        {
            bow.AimBow(mousePos);
        }
    }
    public void ReleaseBowMultiplayer()
    {
        if (didDraw)
        {
            bow.ReleseBow();
        }
        didDraw = false;
        Invoke("EnableDraw", .5f);
    }
    void EnableDraw()
    {
        canDraw = true;
    }
    void DisableLegAnimator()
    {
        if (legAnimator != null)
        {
            legAnimator.enabled = false;
        }
    }
    void DisableBodyAnimator()
    {
        if (bodyAnimator != null)
        {
            bodyAnimator.enabled = false;
        }
    }
    public void TakeDamage(Vector2 force, Collider2D hitObject, int _damage)
    {
        if (isAlive)
        {
            if (hitObject.name == "Head")
            {
                // A head hit sets the damage to 100, which kills from full health. It also shows
                // the headshot text one unit above the head.
                _damage = 100;
                headshotText.transform.position = (Vector2)transform.Find("Head").position + Vector2.up;
                headshotText.SetActive(true);
                headshotText.GetComponent<Animator>().Play("ScaleUp", 0, 0);
            }
            if (hitObject.name == "LegB" || hitObject.name == "leg")
            {
                legAnimator.enabled = true;
                legAnimator.Play("legHitAnim", 0, 0);
                Invoke("DisableLegAnimator", .5f);
            }
            if (hitObject.name == "Body")
            {
                bodyAnimator.enabled = true;
                bodyAnimator.Play("bodyhitAnim", 0, 0);
                Invoke("DisableBodyAnimator", .5f);
            }
            //health
            health -= _damage;

            //update health bar
            float healthPos = 0.9677419f * (health * 0.01f);
            // Example: health 40 gives 0.9677419 × 0.4 ≈ 0.387 as the bar's x scale. The gradient
            // is sampled with the same scaled value, so full health samples it at about 0.97, not
            // 1. When health drops below zero, the death branch hides the bar.
            fillBar.transform.localScale = new Vector2(healthPos, transform.localScale.y);
            //color
            fillBar.color = healthGrad.Evaluate(healthPos);
            //dead
            if (health <= 0)
            {
                bodyAnimator.enabled = false;
                legAnimator.enabled = false;
                //disable health bar
                fillBar.transform.parent.gameObject.SetActive(false);
                //play sound
                AudioManager.Instance.PlayEnemyKilledSound();
                AudioManager.Instance.PlayGameOverSound();
                //enable ragdoll
                GetComponent<RagdollControll>().EnableRagdoll();
                //post score
                PlayServicesScript.ReportScore(GameUIControl.score);

                try
                {
                    // Pushes the limb that was hit. If no child with that name has a Rigidbody2D,
                    // the exception falls back to pushing the Body.
                    transform.Find(hitObject.name).GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Impulse);
                }
                catch (System.Exception e)
                {
                    Debug.Log(e);
                    transform.Find("Body").GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Impulse);
                }

                // The event is raised before isAlive turns false, so handlers still see the player
                // marked as alive.
                if (OnPlayerDeath != null)
                {
                    OnPlayerDeath();
                }
                isAlive = false;
                // Hands the bow to physics and moves the holding arm under the player root.
                bowRB.simulated = true;
                bowRB.isKinematic = false;
                bowHoldingArm.transform.SetParent(transform);
            }
        }
    }
    public void ActivateShield()
    {
        shield.SetActive(true);
        // Cancelling first means a new shield always lasts 6 s from the latest activation.
        CancelInvoke("DeactivateShield");
        Invoke("DeactivateShield", 6.0f);
    }
    void DeactivateShield()
    {
        shield.SetActive(false);
    }
    public void RefreshPlayerHealthDisplay()
    {
        // Uses the same bar formula as TakeDamage. GameUIControl.HealPlayer calls it after
        // changing health directly.
        float healthPos = 0.9677419f * (health * 0.01f);
        fillBar.transform.localScale = new Vector2(healthPos, transform.localScale.y);
        //color
        fillBar.color = healthGrad.Evaluate(healthPos);
    }
}
