/*
 * Pre-creates inactive coin and hit-effect objects and reuses them by activating the first
 * inactive one at a given position. Coins are made once in Start. The effect pool is rebuilt by
 * SetAttackEffect, which must run before CreateEffect has anything to show.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolManager : MonoBehaviour {

    public static ObjectPoolManager instance;

    public GameObject coinObj;
    public GameObject[] effects;

    public List<GameObject> pool_Effect = new List<GameObject>();
    public List<GameObject> poolObj_Coin = new List<GameObject>();
    public Transform coinCreatePos;

    private void Awake() {
        instance = this;
    }

    void Start() {
        // Twenty coins is the cap; with all twenty active, GetCoinPool shows nothing.
        for(int i = 0; i < 20; i++) {
            GameObject coin = Instantiate(coinObj);
            coin.transform.SetParent(coinCreatePos, false);
            coin.SetActive(false);
            poolObj_Coin.Add(coin);
        }
    }

    public void SetAttackEffect() {
        // The previous tier's effects are destroyed before their references are dropped.
        if(pool_Effect.Count > 0) {
            pool_Effect.ForEach(Destroy);
            pool_Effect.Clear();
        }

        // Integer division picks the effect tier: damage level 250 gives index 2, and levels 0 to
        // 99 give 0.
        int index =DataManager.Instance.characterDataInfo.knightDamageLv/100;

        for(int i=0;i<10;i++) {
            GameObject effect = Instantiate(effects[index]);
            // The parent is looked up by name on each pass, and passing true keeps the clone's
            // world placement.
            effect.transform.SetParent(GameObject.Find("EffectPool").transform, true);
            effect.SetActive(false);
            pool_Effect.Add(effect);
        }
    }

    public void CreateEffect(Vector3 pos) {
        // Linear scan for the first inactive effect; when all ten are active the call does
        // nothing.
        for(int i = 0; i < pool_Effect.Count; i++) {
            if(pool_Effect[i].activeInHierarchy == false) {
                pool_Effect[i].transform.position = pos;
                pool_Effect[i].SetActive(true);
                break;
            }
        }
    }

    public void GetCoinPool(Vector3 pos) {
        for(int i = 0; i < poolObj_Coin.Count; i++) {
            if(poolObj_Coin[i].activeInHierarchy == false) {
                poolObj_Coin[i].transform.position = pos;
                poolObj_Coin[i].SetActive(true);
                break;
            }
        }
    }
}
