/*
 * Switches a 2D character between animation and ragdoll physics by toggling the kinematic flag on
 * its Rigidbody2D components, the Animator, and the root collider. isRagdollEnabled makes the
 * loops run only on a real state change, and OnEnable sets it true so that enabling always resets
 * to animated.
 */
using UnityEngine;

public class RagdollControll : MonoBehaviour
{
	bool isRagdollEnabled;

	void OnEnable()
	{
		isRagdollEnabled = true;

		DisableRagdoll();
	}

	public void DisableRagdoll()
	{
		if (isRagdollEnabled)
		{
			Rigidbody2D[] rigidbodies = GetComponentsInChildren<Rigidbody2D>();
			foreach (Rigidbody2D rigidbody in rigidbodies)
			{
				rigidbody.isKinematic = true;
			}

			try
			{
				GetComponent<Animator>().enabled = true;
			}
			catch
			{
			}

			isRagdollEnabled = false;
		}
		// GetComponentsInChildren also returns the root body, so this line overrides the loop for
		// the root.
		this.GetComponent<Rigidbody2D>().isKinematic = false;
		this.GetComponent<BoxCollider2D>().enabled = true;

	}

	public void EnableRagdoll()
	{
		if (!isRagdollEnabled)
		{
			Rigidbody2D[] rigidbodies = GetComponentsInChildren<Rigidbody2D>();
			foreach (Rigidbody2D rigidbody in rigidbodies)
			{
				// Bodies tagged Arrow stay kinematic when the character goes limp.
				if (rigidbody.tag != "Arrow")
				{
					rigidbody.isKinematic = false;
				}
			}

			try
			{
				GetComponent<Animator>().enabled = false;
			}
			catch
			{
			}

			isRagdollEnabled = true;

		}
		this.GetComponent<Rigidbody2D>().isKinematic = true;
		this.GetComponent<BoxCollider2D>().enabled = false;


	}
}
