/*
 * Moves its object to half the canvas size times the canvas scale in world space, and keeps it
 * alive across scene loads.
 */
using UnityEngine;

public class SoundLocator : MonoBehaviour {
    public SoundLocator() {
    }

    void Start() {
        GameObject canvas = GameObject.Find("Canvas");
        RectTransform canvasSize = canvas.GetComponent<RectTransform>();
        float width = canvasSize.sizeDelta.x;
        float height = canvasSize.sizeDelta.y;

        float scale = canvasSize.localScale.x; //scale is equal x and y
        this.gameObject.transform.position = new Vector3(width * scale/ 2, height * scale/ 2, 0);
        DontDestroyOnLoad(this);
    }
}
