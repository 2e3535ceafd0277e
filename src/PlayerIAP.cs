/*
 * Holds per-bike handling stats; MyGameManager loads them from the PlayerStat save and copies the
 * entry at PlayerId onto the bike controller.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Player_IAP", menuName = "IAP/Player", order = 5)]
public class PlayerIAP : ScriptableObject {

    [System.Serializable]
    public class IAPItem {
     public   float speed = 0f;
     public float weight=0f;
     public float inAirSpeed=0f;
     public float wheelieSpeed = 0f;
     public float leanSpeed = 0f;
     public float textureids = 0f;
     public float bikerTextureId = 0f;
    }

    /// <summary>
    /// Indexed by bike index, so it needs an entry for every PlayerId in use.
    /// </summary>
    public IAPItem[] mPlayer;
}
