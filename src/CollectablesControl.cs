/*
 * Every 3 seconds, starting 5 seconds in and only outside multiplayer, may show one of three
 * preplaced pickups near this object for 10 seconds.
 */
using UnityEngine;

public class CollectablesControl : MonoBehaviour
{
    public GameObject shieldCollectable, healthCollectable, freezeCollectable;
    private bool collectableActive;

    private void Start()
    {
        if (!GameUIControl.isMultiplayer)
        {
            InvokeRepeating("SpawnCollectable", 5, 3f);
        }

    }
    private void SpawnCollectable()
    {
        if (!collectableActive && !GameUIControl.isTutorial)
        {
            collectableActive = true;
            // Range(0,100) yields 0 to 99, so only 51 to 99 pass, a 49 in 100 chance; Range(0,3)
            // then picks one of the three pickups evenly.
            if (Random.Range(0, 100) > 50)
            {
                int rand = Random.Range(0, 3);
                if (rand == 0)
                {
                    shieldCollectable.SetActive(true);
                    shieldCollectable.transform.position = new Vector2(transform.position.x + Random.Range(-2f, 2f), transform.position.y);
                }
                else if (rand == 1)
                {
                    healthCollectable.SetActive(true);
                    healthCollectable.transform.position = new Vector2(transform.position.x + Random.Range(-2f, 2f), transform.position.y);
                }
                else if (rand == 2)
                {
                    freezeCollectable.SetActive(true);
                    freezeCollectable.transform.position = new Vector2(transform.position.x + Random.Range(-2f, 2f), transform.position.y);
                }
            }
            // Scheduled even when nothing spawned, so collectableActive stays set and blocks new
            // spawns for the full 10 seconds either way.
            Invoke("DeactivateCollectables", 10);
        }
    }
    private void DeactivateCollectables()
    {
        collectableActive = false;
        shieldCollectable.SetActive(false);
        healthCollectable.SetActive(false);
        freezeCollectable.SetActive(false);
    }
}
