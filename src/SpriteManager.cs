/*
 * Looks up sprite entries set in the Inspector by type name and index, returning the first entry
 * that matches both or null when none does.
 */
using System;
using UnityEngine;

[Serializable]
public class SpriteInfo {
    public string typeName;
    public string itemName;
    public int index;
    public Sprite sprite;
    public string description;
}

public class SpriteManager : MonoBehaviour {

    [SerializeField]
    public SpriteInfo[] sprites;

    private static SpriteManager instance;

    public static SpriteManager Instance {
        get {
            return instance;
        }
    }

    private void Awake() {
        instance = this;
    }

    public SpriteInfo GetSprite(string _name,int itemIndex) {
        for(int i = 0; i < sprites.Length; i++) {
            // Both fields must match, and the first of any duplicates wins.
            if(sprites[i].typeName==_name&&sprites[i].index==itemIndex) {
                return sprites[i];
            }
        }
        return null;
    }
}
