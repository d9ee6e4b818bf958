/*
 * Moves a platform with Rigidbody2D calls in FixedUpdate, either sliding it up and down, spinning
 * it, or both. Awake fixes the two targets at y = 4 and y = -4 in the platform's starting column.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlatformController : MonoBehaviour {
    Vector2 upPos,downPos;
    public bool gotDown;
    Rigidbody2D thisRb;
    public float speed;
    public bool rotate;
    public float angle;
    public bool move;
	// Use this for initialization
	void Awake () {
        upPos = new Vector2(transform.position.x, 4f);
        downPos = new Vector2(transform.position.x, -4f);
        thisRb = GetComponent<Rigidbody2D>();
    }
    private void FixedUpdate()
    {
        if (move)
        {
            if (!gotDown)//move down
            {
                thisRb.MovePosition(Vector2.MoveTowards(transform.position, downPos, speed * Time.deltaTime));
                // The direction flips at y = -3.5 going down and y = 2 going up, before either
                // target is reached, so the platform swings between roughly those two heights.
                if (thisRb.position.y <= -3.5f)
                {
                    gotDown = true;
                }
            }
            else//move up
            {
                thisRb.MovePosition(Vector2.MoveTowards(transform.position, upPos, speed * Time.deltaTime));
                if (thisRb.position.y >= 2f)
                {
                    gotDown = false;
                }
            }
        }
        if (rotate)
        {
            // angle is added once per physics step, so the spin speed depends on the fixed
            // timestep.
            thisRb.MoveRotation(thisRb.rotation + angle);
        }
    }
}
