/*
 * Asset of per-level spawn data: each wave's zombie count and spawn delay, plus zombie types whose
 * summon and storage points drive ObjectSpawn's type choice.
 */
using UnityEngine;

public class LevelStorageList : ScriptableObject
{
    public Level[] level;

    [System.Serializable]
    public struct Level
    {
        public Wave[] wave;
        public Zombie[] zombie;
    }

    [System.Serializable]
    public struct Wave
    {
        public int zombieNumber;
        public float delaySpawnTime;
    }

    [System.Serializable]
    public struct Zombie
    {
        public int zombieID;
        public int summonPoint;
        public int storagePoint;
        public GameObject prefab;
    }
}
