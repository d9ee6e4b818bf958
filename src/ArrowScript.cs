using UnityEngine;

/// <summary>
/// Every thrown weapon (arrow, spear, axe, knife, bomb, shuriken, mace). It is held by its thrower,
/// flies under gravity once shot and sticks in the body part it hits.
/// </summary>
public class ArrowScript : MonoBehaviour
{
    public int damage;
    public bool playerWeapon;

    private Rigidbody2D rb;
    private BoxCollider2D boxCollider;
    private bool flying;
    private bool dropped;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        boxCollider = GetComponent<BoxCollider2D>();
    }

    //held by the bow or hand, which moves it
    public void Init()
    {
        rb.simulated = false;
        boxCollider.enabled = false;
        flying = false;
    }

    public void RotateWithBow(Vector3 euler)
    {
        transform.eulerAngles = euler;
    }

    public void Shoot(Vector2 force)
    {
        rb.simulated = true;
        rb.isKinematic = false;
        rb.velocity = Vector2.zero;
        boxCollider.enabled = true;
        rb.AddForce(force, ForceMode2D.Impulse);
        flying = true;
    }

    //the thrower died holding it: it just falls, hurts no one and lands on what is solid
    public void DropArrow()
    {
        rb.simulated = true;
        rb.isKinematic = false;
        rb.velocity = Vector2.zero;
        boxCollider.enabled = true;
        flying = false;
        dropped = true;
    }

    private void FixedUpdate()
    {
        if (flying && rb.velocity.sqrMagnitude > 0f)
        {
            transform.eulerAngles = new Vector3(0f, 0f, Mathf.Atan2(rb.velocity.y, rb.velocity.x) * Mathf.Rad2Deg);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if ((!flying && !dropped) || other.GetComponent<ArrowScript>() != null)
        {
            return;
        }

        EnemyControl enemy = other.GetComponentInParent<EnemyControl>();
        PlayerControl player = other.GetComponentInParent<PlayerControl>();
        if (enemy != null || player != null)
        {
            if (!flying)
            {
                return;
            }
            //the movement box on the character root is not a body part
            if ((enemy != null && other.gameObject == enemy.gameObject) || (player != null && other.gameObject == player.gameObject))
            {
                return;
            }
            //never hurt the thrower's side
            if (playerWeapon && enemy != null)
            {
                HitEnemy(enemy, other);
            }
            else if (!playerWeapon && player != null)
            {
                HitPlayer(player, other);
            }
            return;
        }

        if (flying && playerWeapon && TakeCollectable(other.gameObject))
        {
            return;
        }

        if (!other.isTrigger)//ground, walls, platforms, obstacle, dropped bow
        {
            Stop();
        }
    }

    private void HitEnemy(EnemyControl enemy, Collider2D hitObject)
    {
        enemy.TakeDamage(gameObject, rb.velocity, hitObject, PlayerControl.damageToDeal);
        if (GameUIControl.isTutorial)
        {
            GameUIControl.StopTutorial();
        }
        Stick(hitObject);
    }

    private void HitPlayer(PlayerControl player, Collider2D hitObject)
    {
        if (player.shield.activeSelf)
        {
            Stop();
            return;
        }
        player.TakeDamage(rb.velocity, hitObject, GameUIControl.isMultiplayer ? PlayerControl.damageToDeal : damage);
        Stick(hitObject);
    }

    private bool TakeCollectable(GameObject other)
    {
        CollectablesControl collectables = FindObjectOfType<CollectablesControl>();
        if (collectables == null || (other != collectables.shieldCollectable && other != collectables.healthCollectable && other != collectables.freezeCollectable))
        {
            return false;
        }

        AudioManager.Instance.PlayPowerUpCollectSound();
        other.SetActive(false);
        GameUIControl gameUI = FindObjectOfType<GameUIControl>();
        if (other == collectables.shieldCollectable)
        {
            gameUI.ActivateShield();
        }
        else if (other == collectables.healthCollectable)
        {
            gameUI.HealPlayer();
        }
        else
        {
            gameUI.FreezeEnemy();
        }
        return true;
    }

    //stays in the part it hit; tagged Arrow so the ragdoll leaves it kinematic
    private void Stick(Collider2D hitObject)
    {
        AudioManager.Instance.PlayEnemyHitSound();
        Stop();
        boxCollider.enabled = false;
        transform.SetParent(hitObject.transform);
        gameObject.tag = "Arrow";
    }

    private void Stop()
    {
        flying = false;
        dropped = false;
        rb.velocity = Vector2.zero;
        rb.isKinematic = true;
        if (name == "Bomb")
        {
            EnemyArrowControl.Instance.ShowBombEffect(transform.position);
        }
    }
}
