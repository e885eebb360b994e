/*
 * Unity calls its Start and Update hooks, which hold no statements.
 */
using UnityEngine;

public class EnemySpawnManager : MonoBehaviour {
    void Start() {
        
    }

    void Update() {
        
    }
}
