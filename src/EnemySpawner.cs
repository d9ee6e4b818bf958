/*
 * Spawns the enemy sequence. On each EnemyControl.OnDeath it waits a second, then Delay raises the
 * static enemyNumber, instantiates the prefab for that count and retires an older enemy.
 * DecideOnPlatformBehaviour then sets the obstacle and platforms for the new count. Old enemies
 * are kept in a three-slot ring; on near-4:3 screens and in multiplayer, the previous enemy is
 * instead removed half a second after each spawn. In multiplayer it also replaces the player after
 * each player death, and OnEnable and OnDisable pair up the subscriptions.
 */
using UnityEngine;

public class EnemySpawner : MonoBehaviour
{
    public GameObject archerPrefab;
    public GameObject spearThrowerPrefab;
    public GameObject axeThrowerPrefab;
    public GameObject knifeThrowerPrefab;
    public GameObject bombThrowerPrefab;
    public GameObject shurikenThrowerPrefab;
    public GameObject maceThrowerPrefab;

    private GameObject enemyPrefab;
    public Transform enemySpawnPos;
    /// <summary>
    /// Static, so the count outlives this object; OnEnable resets it only when not continuing a
    /// game.
    /// </summary>
    private static int enemyNumber;
    public GameObject previousEnemy;
    public GameObject[] enemiesOnScene;
    bool destroyAfterSpawn;
    public PlatformController obstacle;
    public PlatformController playerPlatform;
    public PlatformController enemyPlatform;
    public GameObject playerPrefab;
    public GameObject newPlayer;

    GameObject playerToDestory;
    private void OnEnable()
    {
        EnemyControl.OnDeath += SpawnEnemy;
        if (GameUIControl.isMultiplayer)
        {
            PlayerControl.OnPlayerDeath += SpawnPlayer;
        }
        nextEnemyIndex = 0;
        enemyIndexToDestroy = 0;
        enemiesOnScene = new GameObject[3];
        // When continuing, the scene's starting enemy is hidden, not kept. The next enemy,
        // numbered one past the kept count, spawns at once into slot 0.
        if (!GameUIControl.isContinue)
        {
            enemyNumber = 0;
            enemiesOnScene[0] = previousEnemy;
            nextEnemyIndex = 1;
        }
        else
        {
            previousEnemy.SetActive(false);
            Delay();
        }
        //if Ipad
        float aspect = Camera.main.aspect;
        // Aspect ratios between 1.3 and 1.36 take in 4:3 (about 1.333). They switch to removing
        // each previous enemy right after the next one spawns.
        if (aspect > 1.3f && aspect < 1.36f)
        {
            Debug.Log("4:3");
            destroyAfterSpawn = true;
        }
        else
        {
            destroyAfterSpawn = false;
        }

        if(GameUIControl.isMultiplayer)
        {
            destroyAfterSpawn = true;
        }
        playerPlatform.move = false;
        enemyPlatform.move = false;
        DecideOnPlatformBehaviour();
        
    }

    void SpawnEnemy()
    {
        Invoke("Delay", 1);
    }
    void Delay()
    {
        // After a reset counts start at 1, so enemies 1–5 are archers; multiplayer overrides every
        // choice with archers.
        enemyNumber++;
        if (enemyNumber <= 5)
        {
            enemyPrefab = archerPrefab;
        }
        else if (enemyNumber > 5 && enemyNumber <= 10)
        {
            enemyPrefab = knifeThrowerPrefab;
        }
        else if (enemyNumber > 10 && enemyNumber <= 15)
        {
            enemyPrefab = axeThrowerPrefab;
        }
        else if (enemyNumber > 15 && enemyNumber <= 25)
        {
            enemyPrefab = spearThrowerPrefab;
        }
        else if (enemyNumber > 25 && enemyNumber <= 35)
        {
            enemyPrefab = bombThrowerPrefab;
        }
        else if (enemyNumber > 35 && enemyNumber <= 45)
        {
            enemyPrefab = shurikenThrowerPrefab;
        }
        else
        {
            enemyPrefab = maceThrowerPrefab;
        }
        if(GameUIControl.isMultiplayer)
        {
            enemyPrefab = archerPrefab;
        }

        newEnemy = Instantiate(enemyPrefab);
        newEnemy.name = "Enemy " + enemyNumber;
        newEnemy.transform.position = enemySpawnPos.position;
        // The negative x scale mirrors the prefab horizontally.
        newEnemy.transform.localScale = new Vector3(-0.375f, 0.375f, 0.375f);

        // Once the ring is full, the oldest slot is removed. Its bow goes first, since it was
        // detached from the body on death.
        if (enemiesOnScene[nextEnemyIndex] != null && !destroyAfterSpawn)
        {
            EnemyControl previousEnemeyControl = enemiesOnScene[enemyIndexToDestroy].GetComponent<EnemyControl>();
            if(previousEnemeyControl.bow != null)
            {
                Destroy(previousEnemeyControl.bow.gameObject);
            }
            enemyToDestroy = enemiesOnScene[enemyIndexToDestroy];
            Invoke("DestroyEnemy", 0.5f);

            enemyIndexToDestroy++;
            if (enemyIndexToDestroy >= 3)
            {
                enemyIndexToDestroy = 0;
            }
        }
        else if (destroyAfterSpawn)
        {
            // The previous enemy's bow goes at 0.3 s and the enemy itself at 0.5 s, after which
            // previousEnemy points at the new spawn.
            Invoke("DestroBowAfterSpawn", 0.3f);
            Invoke("DestroAfterSpawn", 0.5f);
        }
        // Trace: slot 0 holds the starting enemy and nextEnemyIndex is 1, so the first two spawns
        // fill slots 1 and 2. The third finds slot 0 full, queues its enemy for removal, moves
        // enemyIndexToDestroy to 1 and reuses slot 0.
        enemiesOnScene[nextEnemyIndex] = newEnemy;

        nextEnemyIndex++;
        if (nextEnemyIndex >= 3)
        {
            nextEnemyIndex = 0;
        }
        DecideOnPlatformBehaviour();
    }

    GameObject enemyToDestroy;
    void DestroyEnemy()
    {
        try
        {
            Destroy(enemyToDestroy);
        }
        catch { }
    }

    void DestroBowAfterSpawn()
    {
        try
        {
            Destroy(previousEnemy.GetComponent<EnemyControl>().bow.gameObject);
        }
        catch { }
    }
    void DestroAfterSpawn()
    {
        try
        {
            Destroy(previousEnemy);
        }
        catch { }
        // Runs after the try whether or not the removal succeeded, so the next spawn removes the
        // newest enemy.
        previousEnemy = newEnemy;
    }

    GameObject newEnemy;
    private int enemyIndexToDestroy, nextEnemyIndex;
    private void OnDisable()
    {
        EnemyControl.OnDeath -= SpawnEnemy;
        if (GameUIControl.isMultiplayer)
        {
            PlayerControl.OnPlayerDeath -= SpawnPlayer;
        }
    }

    /*1-5 archer*/
    /*6-10 knife*/
    /*11-15 axe*/
    /*16-25 spear*/
    /*26-35 bomb*/
    /*36-45 shuriken*/
    /*46 and above mace*/
    public void DecideOnPlatformBehaviour()
    {
        // Called after enemyNumber has been raised. Counts 15 and 16, and 42 upward, match no
        // branch, so the previous settings stay. Later branches change only speed, angle, rotation
        // and platform movement and leave the obstacle's active state as it is. Once rotation is
        // turned on at 22, no later branch turns it off.
        if (enemyNumber < 7)
        {
            obstacle.gameObject.SetActive(false);
        }
        else if (enemyNumber >= 7 && enemyNumber < 12)
        {
            obstacle.speed = 0;
            obstacle.rotate = false;
            obstacle.gameObject.SetActive(true);
            playerPlatform.move = false;
            enemyPlatform.move = true;
        }
        else if (enemyNumber >= 12 && enemyNumber < 15)
        {
            obstacle.rotate = false;
            obstacle.speed = 1;
            playerPlatform.move = true;
            enemyPlatform.move = true;
        }
        else if (enemyNumber >= 17 && enemyNumber < 22)
        {
            obstacle.rotate = false;
            obstacle.speed = 3;
            playerPlatform.move = true;
            enemyPlatform.move = true;
        }
        else if (enemyNumber >= 22 && enemyNumber < 27)
        {
            obstacle.rotate = true;
            obstacle.angle = 1;
            obstacle.speed = 1;
            playerPlatform.move = true;
            enemyPlatform.move = true;
        }
        else if (enemyNumber >= 27 && enemyNumber < 32)
        {
            obstacle.angle = 2;
            obstacle.speed = 2;
            playerPlatform.move = true;
            enemyPlatform.move = true;
        }
        else if (enemyNumber >= 32 && enemyNumber < 37)
        {
            obstacle.angle = 2;
            obstacle.speed = 3;
            playerPlatform.move = true;
            enemyPlatform.move = true;
        }
        else if (enemyNumber >= 37 && enemyNumber < 42)
        {
            obstacle.angle = 3;
            obstacle.speed = 3;
            playerPlatform.move = true;
            enemyPlatform.move = true;
        }
    }

    void SpawnPlayer()
    {
        Invoke("DelayForPlayer", 1);
    }

    void DelayForPlayer()
    {
        Invoke("DestroyPreviousPlayer", 0.5f);
        // The old player is captured before newPlayer is overwritten, so DestroyPreviousPlayer
        // removes it half a second later.
        playerToDestory = newPlayer;
        newPlayer = Instantiate(playerPrefab);
        // The replacement appears 0.3 left of and 1.47 above the player platform's position.
        newPlayer.transform.position = new Vector2(playerPlatform.transform.position.x - .3f, playerPlatform.transform.position.y + 1.47f);
    }

    private void DestroyPreviousPlayer()
    {
        Destroy(playerToDestory);
    }
}
