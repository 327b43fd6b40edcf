/*
 * With probability repaintProbability, every renderer in meshes gets one colour picked at random
 * from paints. Otherwise they keep their own colours.
 */
using UnityEngine;

public class RandomColor : MonoBehaviour {

    public Color[] paints;
    public float repaintProbability = 0.35f;

    public Renderer[] meshes;
    int randomi;

    // Use this for initialization
    void Start() {

        // Random.value is between 0 and 1. With 0.35, a roll of 0.5 returns here and a roll of 0.2
        // repaints.
        if (UnityEngine.Random.value > repaintProbability) {
            return;
        }

        randomi = UnityEngine.Random.Range(0, paints.Length);


        for (int i = 0; i < meshes.Length; i++) {
            meshes[i].material.color = paints[randomi];
        }

    }
}
