/*
 * Runs one enemy's weapon and health. Start picks a bow or thrown-weapon routine from the flags,
 * and outside multiplayer Update runs it each frame: it aims at a random point, releases after
 * fireRate seconds, and a coroutine redraws a second later. In multiplayer Update does nothing,
 * and EnemyDragScript calls the three Multiplayer methods in begin, drag and end order. TakeDamage
 * lowers health and shrinks and tints the bar. On death it switches to ragdoll and raises the
 * static OnDeath event. The static isFrozen flag holds back every enemy's release at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyControl : MonoBehaviour
{
    private static Gradient healthGrad;
    public bool useBow, useSpear, usesAxe, useShuriken, useMace;
    private delegate void VoidMethod();
    [Header("Bow Components")]
    public Rigidbody2D bowRB;
    public EdgeCollider2D bowCollider;
    public EnemyBow bow;
    public Transform bowHoldingArm;
    private bool didDraw = false;
    [Header("Spear Components")]
    public SpearContol spearCtrl;
    float timer = 0;
    private bool isAlive;
    Camera cam;
    List<GameObject> playerArrows;
    int health;
    public SpriteRenderer fillBar;
    public static System.Action OnDeath;
    /// <summary>
    /// Update calls this routine each frame. drawWeaponMethod is what DrawWeapon calls to redraw,
    /// and it stays null when no weapon flag is set.
    /// </summary>
    VoidMethod weaponToUpdateMethodHolder;
    VoidMethod drawWeaponMethod;
    /// <summary>
    /// Passed to Invoke by name, so renaming DrawBow or DrawSpear stops the first draw without any
    /// compile error.
    /// </summary>
    string methodToInvokeAtStart;
    /// <summary>
    /// Static, so one freeze holds every enemy's release; a kill clears it.
    /// </summary>
    public static bool isFrozen;
    public static GameObject ice;
    float botScrLimit;
    float topScrLimit;
    float fireRate;

    void Start()
    {
        if(ice == null)
        {
            ice = GameObject.Find("Ice");
        }
        if (healthGrad == null)
        {
            healthGrad = new Gradient();

            GradientColorKey[] colorKey = new GradientColorKey[3];
            colorKey[0] = new GradientColorKey(Color.red, 0f);
            colorKey[1] = new GradientColorKey(Color.yellow, 0.5f);
            colorKey[2] = new GradientColorKey(Color.green, 1f);

            healthGrad.colorKeys = colorKey;
        }
        // The band in screen pixels where a multiplayer drag may start: on a 1080-pixel-high
        // screen, from 216 to 831.6.
        botScrLimit = Screen.height * .2f;
        topScrLimit = Screen.height * .77f;
        fireRate = 2;
        if (useBow)
        {
            weaponToUpdateMethodHolder = WieldBow;
            drawWeaponMethod = DrawBow;
            bowRB.simulated = false;
            bowCollider.enabled = false;
            methodToInvokeAtStart = "DrawBow";
        }
        else if (useSpear || usesAxe || useShuriken || useMace)
        {
            if(useShuriken)
            {
                fireRate = 0.5f;
            }
            weaponToUpdateMethodHolder = WieldSpear;
            drawWeaponMethod = DrawSpear;
            methodToInvokeAtStart = "DrawSpear";
 
        }
        else
        {
            weaponToUpdateMethodHolder = DoNothing;
        }
        playerArrows = new List<GameObject>();
        isAlive = true;
        didDraw = false;
        cam = Camera.main;
        health = 100;
        fillBar.color = Color.green;
        // 0.9677419 is the bar's x scale at full health, and TakeDamage scales down from the same
        // value.
        fillBar.transform.localScale = new Vector2(0.9677419f, transform.localScale.y);
        // Outside multiplayer the first automatic draw comes 1.5 seconds after spawn. In
        // multiplayer this enemy becomes the one the drag handler drives.
        if (!GameUIControl.isMultiplayer)
        {
            Invoke(methodToInvokeAtStart, 1.5f);
        }
        else
        {
            EnemyDragScript.enemy = this;
        }
        legHitAnimator.enabled = false;
        bodyAnimator.enabled = false;
        canDraw = true;
    }

    void DrawBow()
    {
        if (isAlive && PlayerControl.isAlive && !GameUIControl.isTutorial)
        {
            // The start point is random on the left (x −7 to −2) and the aim point on the right (x
            // 2 to 7), y 1 to 5, both converted to screen pixels. didDraw is set only when the
            // check passes, so once either side dies the draw and release cycle stops.
            startPos = cam.WorldToScreenPoint(new Vector3(Random.Range(-7f, -2f), Random.Range(1f, 5f), 0));
            endPos = cam.WorldToScreenPoint(new Vector3(Random.Range(2f, 7f), Random.Range(1f, 5f), 0));
            bow.DrawBow(startPos);
            didDraw = true;
        }
    }

    void DrawSpear()
    {
        if (isAlive && PlayerControl.isAlive && !GameUIControl.isTutorial)
        {
            startPos = cam.WorldToScreenPoint(new Vector3(Random.Range(-7f, -2f), Random.Range(1f, 5f), 0));
            endPos = cam.WorldToScreenPoint(new Vector3(Random.Range(2f, 7f), Random.Range(1f, 5f), 0));
            spearCtrl.DrawSpear(startPos);
            didDraw = true;
        }
    }

    void Update()
    {
        if(!GameUIControl.isMultiplayer)
        {
            weaponToUpdateMethodHolder();
        }
    }
    /// <summary>
    /// Blocks a new multiplayer draw from release until EnableDraw runs a second later.
    /// </summary>
    bool canDraw;
    public void DrawBowMultiplayer(Vector2 mousePos)
    {
        if (mousePos.y > botScrLimit && mousePos.y < topScrLimit && isAlive && canDraw)
        {
            canDraw = false;
            didDraw = true;
            bow.DrawBow(Input.mousePosition);
        }
    }

    public void AimBowMultiplayer(Vector2 mousePos)
    {
        if (didDraw)
        {
            bow.AimBow(mousePos);
        }
    }

    /// <summary>
    /// didDraw is cleared even when nothing was drawn, and the one-second cooldown starts either
    /// way.
    /// </summary>
    public void ReleaseBowMultiplayer()
    {
        if (didDraw)
        {
            bow.ReleseBow();
        }
        didDraw = false;
        Invoke("EnableDraw", 1);
        
    }

    void EnableDraw()
    {
        canDraw = true;
    }
    Vector2 startPos, endPos;
   
    void WieldBow()
    {
        // timer advances only while drawn. While frozen it keeps counting but release waits, so
        // unfreezing fires at once. Example: fireRate 2, frozen 1 s after drawing for 3 s, timer
        // reaches 4 and the shot goes on the next unfrozen frame.
        if (isAlive && didDraw)
        {
            bow.AimBow(endPos);
            timer += Time.deltaTime;
            if (timer >= fireRate && !isFrozen)
            {
                timer = 0;
                bow.ReleseBow();
                didDraw = false;
                StartCoroutine(DrawWeapon()); //send it back
            }
        }
        bow.SetDefaultLineRendPositions();
    }
    void WieldSpear()
    {
        if (isAlive && didDraw)
        {
            spearCtrl.AimSpear(endPos);
            timer += Time.deltaTime;
            if (timer >= fireRate && !isFrozen)
            {
                timer = 0;
                spearCtrl.ReleaseSpear();
                didDraw = false;
                StartCoroutine(DrawWeapon()); //send it back
            }
        }
    }

    /// <summary>
    /// Waits one second, then as long as isFrozen holds, before calling the routine chosen in
    /// Start. That routine rechecks that both sides are alive.
    /// </summary>
    IEnumerator DrawWeapon()
    {
        yield return new WaitForSeconds(1);
        if (isFrozen)
        {
            yield return new WaitWhile(() => isFrozen == true);
        }
        drawWeaponMethod();
    }

    void DoNothing()
    {
    }

    public Animator legHitAnimator;
    public Animator bodyAnimator;
    void DisableLegAnimator()
    {
        if (legHitAnimator != null)
        {
            legHitAnimator.enabled = false;
        }
    }

    void DisableBodyAnimator()
    {
        if (bodyAnimator != null)
        {
            bodyAnimator.enabled = false;
        }
    }
    /// <summary>
    /// Hits count only while alive, and the hit collider's name picks the effect. A headshot sets
    /// damage to 100, which kills from any health since health starts at 100 and only falls. Leg
    /// shots are counted in both modes, headshots only outside multiplayer.
    /// </summary>
    public void TakeDamage(GameObject arrow, Vector2 force, Collider2D hitObject, int _damage)
    {
        if (isAlive)
        {
            if (hitObject.name == "Head")
            {
                AudioManager.Instance.PlayHeadshotSound();
                _damage = 100;
                EnemyArrowControl.Instance.ShowHeadshotText(transform.Find("Head").position);
                if (!GameUIControl.isMultiplayer)
                {
                    PlayServicesScript.IncrementHeadshots();
                }
            }
            else if (hitObject.name == "leg")
            {
                legHitAnimator.enabled = true;
                legHitAnimator.Play("legHitAnim", 0, 0);
                Invoke("DisableLegAnimator", 0.5f);
                PlayServicesScript.IncrementLegShots();
            }
            else if (hitObject.name == "Body")
            {
                bodyAnimator.enabled = true;
                bodyAnimator.Play("bodyhitAnim", 0, 0);
                Invoke("DisableBodyAnimator", 0.5f);
            }
            // Example: 100 health minus 30 leaves 70, so the bar scale is 0.9677419 × 0.7 ≈ 0.677
            // and the colour lies between yellow and green. Below zero the scale turns negative,
            // but the death branch hides the bar's parent.
            health -= _damage;
            float amountToFill = 0.9677419f * (health * 0.01f);
            fillBar.transform.localScale = new Vector2(amountToFill, transform.localScale.y);
            fillBar.color = healthGrad.Evaluate(amountToFill);
            if (health <= 0)
            {
                legHitAnimator.enabled = false;
                bodyAnimator.enabled = false;
                AudioManager.Instance.PlayEnemyKilledSound();
                fillBar.transform.parent.gameObject.SetActive(false);
                GetComponent<RagdollControll>().EnableRagdoll();
                // The impulse goes to the child named like the hit collider. If that lookup or its
                // Rigidbody2D fails, the exception is logged and Body takes the impulse instead.
                try
                {
                    transform.Find(hitObject.name).GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Impulse);

                }
                catch (System.Exception ex)
                {
                    Debug.Log(ex);
                    transform.Find("Body").GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Impulse);
                }

                isAlive = false;
                if (OnDeath != null)
                {
                    OnDeath.Invoke();
                }
                // The bow is unparented and made physical so it falls on its own, and the holding
                // arm is moved onto the enemy root.
                if (useBow)
                {
                    bowRB.transform.SetParent(null);
                    bowRB.simulated = true;
                    bowCollider.enabled = true;
                    bowRB.isKinematic = false;
                    bowHoldingArm.SetParent(transform);
                }
                isFrozen = false; // if player killes enemy while hes frozen, he shouldnt be frozen
                PlayServicesScript.IncrementEnemieKills();
            }
            playerArrows.Add(arrow);
        }
    }
    public static void FreezeEnemy()
    {
        isFrozen = true;
    }
    public static void UnfreezeEnemy()
    {
        isFrozen = false;
    }
}
