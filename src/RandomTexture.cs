/*
 * Puts one texture from GameManager on every renderer in the object and its children. The texture
 * is chosen by myType: the random, police, robber or civilian pools, a fixed index from specified,
 * or the player's current vehicle paint. Painting happens once, in Awake, and then the component
 * removes itself. If no GameManager exists, nothing is painted and the component stays.
 */
using UnityEngine;

public class RandomTexture : MonoBehaviour {

    public enum PaintType {
        random,
        police,
        manualPick,
        humanRobber,
        humanCivilian,
        player
    }

    /// <summary>
    /// These values are cast to int and used as texture indices, so their order has to match
    /// GameManager's texture list.
    /// </summary>
    public enum Specified {
        sininen,
        tumma,
        keltainen,
        pakettiauto,
        OG,
        vihrea,
        punainen
    }

    public PaintType myType;
    public Specified specified;

    public Renderer[] carParts;

    Texture2D myPaint;

    void Awake() {

        //crash fix for playmenu scene background car
        if (GameManager.Instance == null) {
            return;
        }

        // This replaces any renderers assigned in the inspector.
        carParts = gameObject.GetComponentsInChildren<Renderer>();

        Repaint();

    }

    void Repaint() {

        // This default stays in place for any type the branches below don't handle.
        myPaint = GameManager.Instance.getRandomTexture(); //this should not happen but lets pick something

        if ( myType == PaintType.random ) {
            myPaint = GameManager.Instance.getRandomTexture();
        }
        else if ( myType == PaintType.police ) {
            myPaint = GameManager.Instance.getRandomCopTexture();
        }
        else if ( myType == PaintType.manualPick ) {
            myPaint = GameManager.Instance.getTexture((int)specified);
        }
        else if ( myType == PaintType.humanRobber ) {
            myPaint = GameManager.Instance.getRandomHumanRobberTexture();
        }
        else if ( myType == PaintType.humanCivilian ) {
            myPaint = GameManager.Instance.getRandomHumanTexture();
        }
        else if ( myType == PaintType.player ) {
            myPaint = GameManager.Instance.getTexture(UpgradeManager.Instance.getCurrentVehiclePaint());
        }

        for (int i = 0; i < carParts.Length; i++) {
            carParts[i].material.mainTexture = myPaint;
        }
        // Removing the script after painting means the texture is never picked again.
        Destroy(this);
    }



   


}
