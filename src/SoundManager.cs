/*
 * Plays named one-shot sounds, a small pool of attack-sound objects and looped background music,
 * all at the shared mainVolume. Each Sound entry gets its own child AudioSource in Start, so
 * PlaySound works only after Start has run. Background music uses the AudioSource on this object,
 * with DOTween fades.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

[System.Serializable]
public class Sound {
    public string name;
    private AudioSource source;
    public AudioClip clip;
    public float pitch = 1f;

    public void SetSource(AudioSource _source) {
        source = _source;
        source.clip = clip;
    }

    public void Play() {
        source.volume = SoundManager.Instance.mainVolume;
        source.pitch = pitch;
        source.Play();
    }
}

public class SoundManager : MonoBehaviour {

    private static SoundManager instance;
    [SerializeField]
    private Sound[] sounds;

    public float mainVolume;

    private AudioSource audioSource;
    public AudioClip bossBgm;
    public AudioClip mainBgm;
    public GameObject attackSound;

    public List<GameObject> poolSound = new List<GameObject>();

    public static SoundManager Instance {
        get {
            return instance;
        }
    }

    void Awake() {
        audioSource = GetComponent<AudioSource>();
        instance = this;
    }

    void Start() {
        for(int i = 0; i < sounds.Length; i++) {
            GameObject soundObj = new GameObject("Sound_" + i + "_" + sounds[i].name);
            soundObj.transform.SetParent(this.transform);
            sounds[i].SetSource(soundObj.AddComponent<AudioSource>());
        }
        MakeSoundPool();
    }

    void MakeSoundPool() {
        // Ten attack-sound objects; ShotAttackSound activates the first inactive one and does
        // nothing when all ten are active.
        for(int i = 0; i < 10; i++) {
            GameObject localGameObj = Instantiate(attackSound);
            localGameObj.SetActive(false);
            poolSound.Add(localGameObj);
        }
    }

    public void ShotAttackSound() {
        for(int i = 0; i < poolSound.Count; i++) {
            if(poolSound[i].activeInHierarchy==false) {
                poolSound[i].SetActive(true);
                break;
            }
        }
    }

    public void PlaySound(string _name) {
        for(int i = 0; i < sounds.Length; i++) {
            // The first entry with a matching name plays; an unknown name plays nothing.
            if(sounds[i].name == _name) {
                sounds[i].Play();
                return;
            }
        }
    }

    public void StopBGM() {
        audioSource.DOFade(0, 1f);
    }

    public void PlayBGM(string _name) {
        // Names other than Boss and Main keep whatever clip is already set.
        if(_name=="Boss")
            audioSource.clip = bossBgm;
        if(_name == "Main")
            audioSource.clip = mainBgm;
        audioSource.DOFade(mainVolume, 2f);
        audioSource.volume = mainVolume;
        audioSource.loop = true;
        audioSource.Play();
    }

    public void VolumeControl(int vol) {
        // The int argument makes mainVolume a whole number, such as 0 or 1.
        mainVolume = vol;
    }
}
