/*
 * Asset listing each plant's cost, cooldown, unlock level, prefab and sprites. GameUI shows
 * selectIcon and consumePrice in the seed slots.
 */
using UnityEngine;

public class PlantStorageList : ScriptableObject
{
    public Plant[] plant;
    
    [System.Serializable]
    public struct Plant
    {
        public int cooldown;
        public int unlockLevel;
        public int consumePrice;
        public GameObject prefab;
        public Sprite selectIcon;
        public Sprite previewImage;
        public Sprite selectButtonLock;
        public Sprite selectButtonUnlock;
    }
}
