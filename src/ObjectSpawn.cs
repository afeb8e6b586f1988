/*
 * Runs a level's zombie waves. Start loads the current level from DataManager, sums the wave sizes
 * and schedules the first wave after delaySpawnFirstTime seconds. Each wave spawns its zombies one
 * at a time, each in a random lane other than the last one used, and picks each type by a point
 * balance. The next wave starts only after ZombieDeath has counted every zombie of the current
 * one, and clearing the last wave calls GameManager.Winner.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectSpawn : MonoBehaviour
{
    [SerializeField]
    private GameUI gameUI;

    [SerializeField]
    private GameObject fightFX;

    [SerializeField]
    private AudioClip epicActionSFX;

    [SerializeField]
    private int delaySpawnFirstTime;

    [SerializeField]
    private Transform[] zombieSpawnPosition;

    [SerializeField]
    private LevelStorageList levelStorageList;

    private int zombieLeft;
    private int totalZombie;
    private int currentWave;
    private int currentLevel;
    private int currentPosition;
    private int zombieCurrentWave;
    private int[] zombieSummonPoint;
    private int[] currentSummonPoint;
    private int[] zombieStoragePoint;
    private static ObjectSpawn instance = null;

    public static ObjectSpawn Instance { get { return instance; } }

    private void Awake()
    {
        if (instance == null)
        {
            // The first instance becomes the singleton, and any later one destroys its GameObject.
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        currentWave = 0;
        // Seeds the last-used lane so the first spawn also avoids one random lane.
        currentPosition = Random.Range(0, zombieSpawnPosition.Length);
        currentLevel = DataManager.Instance.currentLevel;
        zombieSummonPoint = new int[levelStorageList.level[currentLevel].zombie.Length];
        zombieStoragePoint = new int[zombieSummonPoint.Length];
        currentSummonPoint = new int[zombieSummonPoint.Length];
        for(int i = 0; i < levelStorageList.level[currentLevel].wave.Length; i++)
        {
            totalZombie += levelStorageList.level[currentLevel].wave[i].zombieNumber;
        }
        zombieLeft = totalZombie;
        for(int i = 0; i < zombieStoragePoint.Length; i++)
        {
            zombieStoragePoint[i] = levelStorageList.level[currentLevel].zombie[i].storagePoint; 
        }
        for(int i = 0; i < zombieSummonPoint.Length; i++)
        {
            zombieSummonPoint[i] = levelStorageList.level[currentLevel].zombie[i].summonPoint;
        }
        // Invoke finds the method by name, so renaming DelayFirstTime means changing this string
        // too.
        Invoke("DelayFirstTime", delaySpawnFirstTime);
    }
    
    private void DelayFirstTime()
    {
        fightFX.SetActive(true);
        StartCoroutine(ZombieSpawn());
        AudioManager.Instance.PlaySoundEffect(epicActionSFX);
    }

    public void ZombieDeath()
    {
        // Each call counts down one zombie of the current wave. At zero the next wave begins, or
        // after the last wave the level is won.
        zombieCurrentWave--;
        if (zombieCurrentWave == 0)
        {
            if(currentWave < levelStorageList.level[currentLevel].wave.Length - 1)
            {
                currentWave++;
                StartCoroutine(ZombieSpawn());
            }
            else
            {
                GameManager.Instance.Winner();
            }
        }
    }

    IEnumerator ZombieSpawn()
    {
        // The wave's death counter is set before any spawn, so ZombieDeath counts against the full
        // wave size.
        zombieCurrentWave = levelStorageList.level[currentLevel].wave[currentWave].zombieNumber;
        int zombieSpawned = zombieCurrentWave;
        while (zombieSpawned > 0)
        {
            int position = GetSpawnPosition();
            GameObject zombie = SmartPool.Spawn(GetCurrentZombie(), zombieSpawnPosition[position].position, Quaternion.identity);
            zombie.GetComponent<SpriteRenderer>().sortingLayerName = ZombieLayerCalculate(position);
            zombieSpawned--;
            // zombieLeft drops on spawn, not on death, so with 10 zombies in total the slider
            // reads 0.7 after three spawns.
            zombieLeft--;
            gameUI.UpdateZombieSlider((float)zombieLeft/totalZombie);
            yield return new WaitForSeconds(levelStorageList.level[currentLevel].wave[currentWave].delaySpawnTime);
        }
    }

    private string ZombieLayerCalculate(int position)
    {
        // Lanes 0 to 4 map to per-lane sorting layers, and any other index gets Default.
        switch(position)
        {
            case 0: return SortingLayerManager.zombieTop;
            case 1: return SortingLayerManager.zombieMidTop;
            case 2: return SortingLayerManager.zombieMid;
            case 3: return SortingLayerManager.zombieMidBottom;
            case 4: return SortingLayerManager.zombieBottom;
            default: return "Default";
        }
    }

    private GameObject GetCurrentZombie()
    {
        // Scanning from the highest index, the first type whose points reach its summonPoint is
        // spawned. Its cost is paid and its storagePoint is added to every other type. With
        // summonPoint {0,3} and storagePoint {1,0}, type 0 spawns three times and raises type 1 to
        // 3, then type 1 spawns, repeating 0,0,0,1. If no type qualifies, type 0 is returned and
        // no points move.
        int spawnedTypeZombie = 0;
        for (int i = zombieSummonPoint.Length - 1; i >= 0; i--)
        {
            if (currentSummonPoint[i] >= zombieSummonPoint[i])
            {
                currentSummonPoint[i] -= zombieSummonPoint[i];
                for (int j = 0; j < zombieStoragePoint.Length; j++)
                {
                    if (i != j)
                        currentSummonPoint[j] += zombieStoragePoint[i];
                }
                spawnedTypeZombie = i;
                break;
            }
        }
        return levelStorageList.level[currentLevel].zombie[spawnedTypeZombie].prefab;
    }

    private int GetSpawnPosition()
    {
        int position = Random.Range(0, zombieSpawnPosition.Length);
        // Re-rolls until the lane differs from the previous spawn, so two zombies in a row never
        // share a lane.
        if (position == currentPosition)
        {
            position = GetSpawnPosition();
        }
        else
        {
            currentPosition = position;
        }
        return position;
    }
}
