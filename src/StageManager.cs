/*
 * Holds an empty Start and Update, so the component does nothing when attached.
 */
using UnityEngine;

public class StageManager : MonoBehaviour {

    void Start() {

    }

    void Update() {

    }
}
