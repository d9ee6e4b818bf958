/*
 * Runs the opposing bow with the same draw, aim and release sequence as BowControl, mirrored to
 * face left. In multiplayer a human drags it using the shared SecondAim guide, an aim clamp and a
 * minimum-force shot. Otherwise it shoots straight through ArrowScript.Shoot with three times the
 * drag. Arrows come from EnemyArrowControl.Instance, so that object must have woken first.
 */
using UnityEngine;

public class EnemyBow : MonoBehaviour
{
    private Camera cam;
    public Transform arrowSpawnPoint;
    public Transform[] lineRendPositions;
    private LineRenderer lineRend;
    public Animator charAnimator;
    public Transform armHolder;

    public GameObject arrowPrefab;
    private static GameObject dragAim;
    private static LineRenderer dragLine;
    

    private Vector2 startPos, currentPos;
    private float angle;
    private ArrowScript arrow;
    private bool hasArrow;
    private Vector3 midLinePoint;
    private float distance;

    public Transform finger;

    private void OnEnable()
    {
        cam = Camera.main;
        lineRend = GetComponent<LineRenderer>();
        lineRend.SetPosition(0, lineRendPositions[0].position);
        lineRend.SetPosition(1, lineRendPositions[1].position);
        lineRend.SetPosition(2, lineRendPositions[2].position);

        // Subscribed on every enable and removed on every disable, so the handler is attached once
        // while the object is active.
        EnemyControl.OnDeath += DropArrow;

        if(dragAim == null)
        {
            dragAim = GameObject.Find("SecondAim");
            dragLine = dragAim.GetComponent<LineRenderer>();
        }
        dragAim.SetActive(false);
    }

    public void DrawBow(Vector2 _mousePos)
    {
        startPos = cam.ScreenToWorldPoint(_mousePos);
        if (GameUIControl.isMultiplayer)
        {
            dragAim.transform.position = startPos;
            dragLine.SetPosition(0, startPos);
            dragLine.SetPosition(1, startPos);
            dragAim.SetActive(true);
        }

        arrow = Instantiate(EnemyArrowControl.Instance.GetArrow(), finger.position, Quaternion.Euler(transform.eulerAngles)).GetComponent<ArrowScript>();
        arrow.name = "Arrow";
        angle = transform.eulerAngles.z;
        SetLineRendPositionsAndOffsetArrow(Vector3.zero);
        arrow.Init();
        arrow.gameObject.SetActive(true);

        hasArrow = true;
        AudioManager.Instance.PlayDrawBowSound();
    }

    public void AimBow(Vector2 _mousePos)
    {
        currentPos = cam.ScreenToWorldPoint(_mousePos);
       // Negated relative to BowControl, so vel is current minus start; the multiplayer clamp
       // keeps the angle between -90 and 45 degrees, e.g. (1,1) gives 45 and stays, while (-1,1)
       // gives 135 and is cut to 45.
       Vector3 vel = -GetForceFrom(startPos, currentPos);
        angle = Mathf.Atan2(vel.y, vel.x) * Mathf.Rad2Deg;

        if (GameUIControl.isMultiplayer)
        {
            angle = Mathf.Clamp(angle, -90f, 45f);
            dragLine.SetPosition(1, currentPos);
        }
        transform.eulerAngles = new Vector3(0f, 0f, angle);
        arrow.RotateWithBow(transform.eulerAngles);
        SetLineRendPositionsAndOffsetArrow(vel);

        armHolder.eulerAngles = transform.eulerAngles;
    }

    public void ReleseBow()
    {
        SetLineRendPositionsAndOffsetArrow(Vector3.zero);
        // Multiplayer uses a fixed multiplier of 5 plus ShootArrow's minimum-force rule and sound;
        // the other path skips both and uses a multiplier of 3.
        if (GameUIControl.isMultiplayer)
        {
            ShootArrow((startPos - currentPos) * 5);

            dragLine.SetPosition(1, startPos);
            dragAim.SetActive(false);
        }
        else
        {
            arrow.Shoot((startPos - currentPos) * 3);
        }

        charAnimator.SetLayerWeight(1, 0f);

        startPos = Vector2.zero;
        lineRend.SetPosition(1, lineRendPositions[1].position);

        hasArrow = false;
    }

    private void ShootArrow(Vector2 force)
    {
        if (force.magnitude < 20 && !GameUIControl.isTutorial)
        {
            force = force.normalized * 20;
        }

        // Clearing positive x keeps the arrow from flying right, mirroring the player's rule.
        if(force.x > 0)
        {
            force.x = 0;
        }

        AudioManager.Instance.PlayFireArrowSound();
        // The reference is kept after the shot until the next DrawBow replaces it; hasArrow, not
        // the reference, guards DropArrow.
        arrow.Shoot(force);
    }

    public void SetDefaultLineRendPositions()
    {
        // Any exception is swallowed, so calling this before OnEnable has cached the LineRenderer
        // does nothing instead of throwing.
        try
        {
            lineRend.SetPosition(0, lineRendPositions[0].position);
            lineRend.SetPosition(1, lineRendPositions[1].position);
            lineRend.SetPosition(2, lineRendPositions[2].position);
        } catch { }
    }

    private void SetLineRendPositionsAndOffsetArrow(Vector3 midOffset)
    {
        midLinePoint = lineRendPositions[1].position - midOffset * 0.1f;

        distance = Vector2.Distance(arrowSpawnPoint.position, midLinePoint);

        lineRend.SetPosition(0, lineRendPositions[0].position);

        // As in BowControl, the distance to the middle anchor, shifted by a tenth of vel, is
        // divided by 1.6 to give animator layer 1's weight.
        charAnimator.SetLayerWeight(1, distance / 1.6f);

        lineRend.SetPosition(1, finger.position);
        if(arrow != null)
        {
            arrow.transform.position = finger.position;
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
            arrow.DropArrow();
        }
    }
    private void OnDisable()
    {
        EnemyControl.OnDeath -= DropArrow;
    }


}
