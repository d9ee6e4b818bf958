/*
 * Turns a drag gesture into a player arrow shot. DrawBow spawns an arrow at the finger and records
 * the drag start; AimBow runs as the pointer moves, rotating bow, arm and arrow and pulling the
 * string; ReleseBow launches the arrow from the drag vector. AimBow and ReleseBow rely on the
 * arrow and start point that DrawBow sets. Every instance shares one Aim guide object through
 * static fields.
 */
using UnityEngine;

public class BowControl : MonoBehaviour
{

    private Camera cam;
    public Transform arrowSpawnPoint;
    public Transform[] lineRendPositions;
    private LineRenderer lineRend;
    public Animator charAnimator;
    public Transform armHolder;
    private static GameObject dragAim;
    private static LineRenderer dragLine;

    public GameObject arrowPrefab;
    private ArrowScript newArrow;
    public Sprite[] arrowsSprites;
    private int usedArrow;

    /// <summary>
    /// Set in Start from the saved bow index as 2.5 + (usedBow + 1) * 0.5, so bow 0 gives 3.0 and
    /// bow 2 gives 4.0.
    /// </summary>
    public static float bowPower;


    private Vector2 startPos, currentPos;

    private float angle;
    private bool hasArrow;
    public static Vector3 vel;
    private Vector3 midLinePoint;
    private float distance;

    public Transform finger;

    private void Start()
    {
        cam = Camera.main;
        lineRend = GetComponent<LineRenderer>();
        lineRend.SetPosition(0, lineRendPositions[0].position);
        lineRend.SetPosition(1, lineRendPositions[1].position);
        lineRend.SetPosition(2, lineRendPositions[2].position);
        if (dragAim == null)
        {
            dragAim = GameObject.Find("Aim");
            dragLine = dragAim.GetComponent<LineRenderer>();
        }
        dragAim.SetActive(false);

        // Paired with the removal in OnDisable; while subscribed, a player death makes a drawn
        // arrow fall.
        PlayerControl.OnPlayerDeath += DropArrow;

        usedArrow = PlayerPrefs.GetInt("usedArrow");
        bowPower = 2.5f + (PlayerPrefs.GetInt("usedBow")+1)*0.5f;
    }

    public void DrawBow(Vector2 _mousePos)
    {
        newArrow = Instantiate(arrowPrefab, finger.position, Quaternion.Euler(transform.eulerAngles)).GetComponent<ArrowScript>();
        newArrow.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = arrowsSprites[usedArrow];
        newArrow.name = "Arrow";

        angle = transform.eulerAngles.z;
        SetLineRendPositionsAndOffsetArrow(Vector3.zero);
        newArrow.Init();
        newArrow.gameObject.SetActive(true);

        startPos = cam.ScreenToWorldPoint(_mousePos);
        dragAim.transform.position = startPos;
        dragLine.SetPosition(0, startPos);
        dragLine.SetPosition(1, startPos);
        dragAim.gameObject.SetActive(true);

        hasArrow = true;
        AudioManager.Instance.PlayDrawBowSound();
    }

    public void AimBow(Vector2 _mousePos)
    {
        currentPos = cam.ScreenToWorldPoint(_mousePos);

        vel = GetForceFrom(startPos, currentPos);

        // vel is start minus current, pointing opposite the drag, so pulling down and left by
        // (1,1) gives 45 degrees; the clamp keeps the bow between 45 degrees down and straight up.
        angle = Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg;

        angle = Mathf.Clamp(angle, -45f, 90f);

        transform.eulerAngles = new Vector3(0f, 0f, angle);
        newArrow.RotateWithBow(transform.eulerAngles);
        SetLineRendPositionsAndOffsetArrow(vel); //midOffset = vel

        armHolder.eulerAngles = transform.eulerAngles;

        dragLine.SetPosition(1, currentPos);

    }

    public void DestroyCurrentArrow()
    {
        if (newArrow != null)
        {
            Destroy(newArrow.gameObject);
        }
    }

    public void ReleseBow()
    {
        SetLineRendPositionsAndOffsetArrow(Vector3.zero);
        // Single player scales the drag by the upgrade-based bowPower, while multiplayer uses a
        // fixed multiplier of 3.
        if (!GameUIControl.isMultiplayer)
        {
            ShootArrow((startPos - currentPos) * bowPower);
        }
        else
        {
            ShootArrow((startPos - currentPos) * 3f);
        }
        charAnimator.SetLayerWeight(1, 0f);

        startPos = Vector2.zero;
        lineRend.SetPosition(1, lineRendPositions[1].position);
        dragLine.SetPosition(1, startPos);
        dragAim.SetActive(false);

        hasArrow = false;
    }

    public void SetDefaultLineRendPositions()
    {
        lineRend.SetPosition(0, lineRendPositions[0].position);
        lineRend.SetPosition(1, lineRendPositions[1].position);
        lineRend.SetPosition(2, lineRendPositions[2].position);
    }

    private void ShootArrow(Vector2 force)
    {
        // Outside the tutorial, weak shots are stretched to magnitude 20 with the same direction,
        // e.g. (5,0) becomes (20,0); a zero drag stays zero because its normalized vector is zero.
        if (force.magnitude < 20 && !GameUIControl.isTutorial)
        {
            force = force.normalized * 20;
        }
        // Clearing negative x stops the arrow from flying backwards to the left.
        if (force.x < 0)
        {
            force.x = 0;
        }

        AudioManager.Instance.PlayFireArrowSound();
        newArrow.Shoot(force);
        // Dropping the reference means DestroyCurrentArrow and later aiming no longer touch the
        // arrow once it is in flight.
        newArrow = null;
    }

    private void SetLineRendPositionsAndOffsetArrow(Vector3 midOffset)
    {
        // midLinePoint only measures how far the string is pulled, since the middle vertex follows
        // the finger; that distance over 1.6 becomes animator layer 1's weight, blending in more
        // draw pose for a longer pull.
        midLinePoint = lineRendPositions[1].position - midOffset * 0.1f;

        distance = Vector2.Distance(arrowSpawnPoint.position, midLinePoint);

        lineRend.SetPosition(0, lineRendPositions[0].position);

        charAnimator.SetLayerWeight(1, distance / 1.6f);

        lineRend.SetPosition(1, finger.position);
        if (newArrow != null)
        {
            newArrow.transform.position = finger.position;
        }

        lineRend.SetPosition(2, lineRendPositions[2].position);
    }

    private Vector2 GetForceFrom(Vector3 fromPos, Vector3 toPos)
    {
        return fromPos - toPos;
    }

    private void DropArrow()
    {
        if (hasArrow)
        {
            newArrow.DropArrow();
        }
    }
    private void OnDisable()
    {
        PlayerControl.OnPlayerDeath -= DropArrow;

    }
}
