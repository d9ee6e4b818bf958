/*
 * Drag-to-throw control. DrawSpear records the drag start and fades animator layer 1 to weight 0;
 * when it reaches 0, a projectile is spawned at spearPos, picked by the first true workWith flag
 * with the spear as the default. AimSpear rotates the thrower and carries the held projectile
 * along. ReleaseSpear fires it and fades the layer back to 1, and needs a projectile to be spawned
 * first. While enabled, DropSpear listens to EnemyControl.OnDeath.
 */
using UnityEngine;

public class SpearContol : MonoBehaviour
{
	public Animator charAnimator;
	public bool workWithAxe;
	public bool workWithKnives;
	public bool workWithBombs;
	public bool workWithShuriken;

	public bool workWithMace;

	ArrowScript spear;
	Vector2 startPos, currentPos;
	float angle;

	bool hasSpear;

	Camera cam;

	public Transform spearPos;

	float currentWeight;

	void Start()
	{
		cam = Camera.main;

		charAnimator.SetLayerWeight(1, 1);
	}

	void OnEnable()
	{
		EnemyControl.OnDeath += DropSpear;
	}

	public void DrawSpear(Vector2 _mousePos)
	{
		angle = transform.eulerAngles.z;

		startPos = cam.ScreenToWorldPoint(_mousePos);

		StartCoroutine(LerpLayerWeight(0f));
	}

	public void AimSpear(Vector2 _mousePos)
	{
		currentPos = cam.ScreenToWorldPoint(_mousePos);

		// Facing follows current minus start, while the shot uses start minus current. Example:
		// dragging from (0,0) to (-1,-1) gives an angle of -135° and a shot force of (5,5).
		Vector3 direction = -GetForceFrom(startPos, currentPos);

		angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;

		transform.eulerAngles = new Vector3(0, 0, angle);

		if (hasSpear)
		{
			spear.RotateWithBow(transform.eulerAngles);
			spear.transform.position = spearPos.position;
		}
	}

	public void ReleaseSpear()
	{
		spear.Shoot((startPos - currentPos) * 5);
		spear = null;
		StartCoroutine(LerpLayerWeight(1));
		startPos = Vector2.zero;

		hasSpear = false;
	}

	System.Collections.IEnumerator LerpLayerWeight(float weight)
	{
		currentWeight = charAnimator.GetLayerWeight(1);
		while (currentWeight != weight)
		{
			// At 15 units per second, a full change from 1 to 0 takes about 1/15 s; MoveTowards
			// lands exactly on the target, so the loop ends.
			currentWeight = Mathf.MoveTowards(currentWeight, weight, Time.deltaTime * 15);
			charAnimator.SetLayerWeight(1, currentWeight);
			yield return new WaitForEndOfFrame();
		}

		// Only the fade to 0 spawns a projectile; the fade back to 1 after release only restores
		// the layer.
		if (currentWeight == 0)
		{
			if (workWithAxe)
			{
				spear = Instantiate(EnemyArrowControl.Instance.GetAxe(), spearPos.position, Quaternion.Euler(transform.eulerAngles)).GetComponent<ArrowScript>();
				spear.name = "Axe";
			}
			else if (workWithKnives)
			{
				spear = Instantiate(EnemyArrowControl.Instance.GetKnife(), spearPos.position, Quaternion.Euler(transform.eulerAngles)).GetComponent<ArrowScript>();
				spear.name = "Knife";
			}
			else if (workWithBombs)
			{
				spear = Instantiate(EnemyArrowControl.Instance.GetBomb(), spearPos.position, Quaternion.Euler(transform.eulerAngles)).GetComponent<ArrowScript>();
				spear.name = "Bomb";
			}
			else if (workWithShuriken)
			{
				spear = Instantiate(EnemyArrowControl.Instance.GetShuriken(), spearPos.position, Quaternion.Euler(transform.eulerAngles)).GetComponent<ArrowScript>();
				spear.name = "Shuriken";
			}
			else if (workWithMace)
			{
				spear = Instantiate(EnemyArrowControl.Instance.GetMace(), spearPos.position, Quaternion.Euler(transform.eulerAngles)).GetComponent<ArrowScript>();
				spear.name = "Mace";
			}
			else 
			{
				
				spear = Instantiate(EnemyArrowControl.Instance.GetSpear(), spearPos.position, Quaternion.Euler(transform.eulerAngles)).GetComponent<ArrowScript>();
				spear.name = "Spear";

			}
			spear.Init();
			spear.gameObject.SetActive(true);
			hasSpear = true;
		}

	}

	Vector2 GetForceFrom(Vector3 fromPos, Vector3 toPos)
	{
		return fromPos - toPos;
	}

	public void DropSpear()
	{
		if (hasSpear)
		{
			try
			{
				// Enables the collider after DropArrow; the empty catch swallows any failure while
				// dropping.
				spear.DropArrow();
				spear.GetComponent<BoxCollider2D>().enabled = true;
			}
			catch
			{
			}
		}

	}

	void OnDisable()
	{
		EnemyControl.OnDeath -= DropSpear;
	}
}
