/*
 * Holds the enemy weapon prefabs and two shared effect objects, reached through Instance, which
 * each Awake overwrites so the last one loaded wins. The getters return prefabs for callers to
 * Instantiate, as EnemyBow does.
 */
using UnityEngine;

public class EnemyArrowControl : MonoBehaviour
{
    public static EnemyArrowControl Instance;
    public GameObject arrowsPrefab;
    public GameObject spearsPrefab;
    public GameObject axesPrefab, knivesPrefab;
    public GameObject bombsPrefab;
    public GameObject shurikenPrefab;
    public GameObject macePrefab;

    public GameObject headshotText;
    public GameObject bombEffect;

    private void Awake()
    {
        Instance = this;
        bombEffect.SetActive(false);
    }

    public GameObject GetArrow()
    {
        return arrowsPrefab;
    }
    public GameObject GetSpear()
    {
        return spearsPrefab;
    }
    public GameObject GetAxe()
    {
        return axesPrefab;
    }
    public GameObject GetKnife()
    {
        return knivesPrefab;
    }
    public GameObject GetBomb()
    {
        return bombsPrefab;
    }
    public GameObject GetShuriken()
    {
        return shurikenPrefab;
    }
    public GameObject GetMace()
    {
        return macePrefab;
    }
    public void ShowBombEffect(Vector2 position)
    {
        bombEffect.transform.position = position;
        bombEffect.SetActive(true);
        // Each call schedules its own hide after 1 second, so a second bomb within that time moves
        // the effect and is hidden by the first call's timer.
        Invoke("DeactivateBombEffect", 1f);
    }
    private void DeactivateBombEffect()
    {
        bombEffect.SetActive(false);
    }

    public void ShowHeadshotText(Vector2 position)
    {
        headshotText.transform.position = position + Vector2.up;
        headshotText.SetActive(true);

        // Playing ScaleUp from normalized time 0 on layer 0 restarts the animation even if the
        // text is already showing.
        headshotText.GetComponent<Animator>().Play("ScaleUp", 0, 0);
    }
}
