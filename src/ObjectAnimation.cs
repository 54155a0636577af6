/*
 * Drives UI effects from a ScrollRect's vertical normalized position, where 0 is the bottom and 1
 * is the top. The rotate, hide and alpha methods map that value onto an object's z rotation, its
 * scale, or its colour alpha and button state, reading the position afresh on every call. Slide
 * tweens the content to one of two fixed local Y positions.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ObjectAnimation : MonoBehaviour
{
    public GameObject panel;
    public float distanceUp = 130f, distanceDown = -10f;

    // Start is called before the first frame update
    void Start()
    {
        // Snaps the content to local Y 1 in 0.01 seconds, with snapping on.
        panel.GetComponent<UnityEngine.UI.ScrollRect>().content.DOLocalMoveY(1,0.01f, true);
    }

    public void RotateMyObject(GameObject ObjectToRotate) 
    {
        float value = panel.GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition;
        // The angle is the position times 180, so 0.5 gives 90 degrees; the 360 variant multiplies
        // by 720, which is two full turns at the top.
        ObjectToRotate.transform.rotation = Quaternion.Euler(0, 0, value * 180);
    }

    public void RotateMyObject360(GameObject ObjectToRotate) 
    {
        float value = panel.GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition;
        ObjectToRotate.transform.rotation = Quaternion.Euler(0, 0, value * 720);
    }

    public void HideMyObject(GameObject ObjectToHide) 
    {
        float value = panel.GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition;
        // The z scale is set to 0, and a position of 0 shrinks the object to nothing.
        ObjectToHide.transform.localScale = new Vector3(value * 1, value * 1, 0);
    }

    public void Slide(){
        var value = panel.GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition;
        // A position of exactly 0.5 does nothing. Above it, the content tweens to distanceUp (130
        // by default) over half a second; below it, to distanceDown (-10).
        if(value > 0.5){
            panel.GetComponent<UnityEngine.UI.ScrollRect>().content.DOLocalMoveY(distanceUp, 0.5f, true);
        }
        else if(value < 0.5){
            panel.GetComponent<UnityEngine.UI.ScrollRect>().content.DOLocalMoveY(distanceDown, 0.5f, true);
        }
    }

    public void HideAlpha(GameObject objectToHide){
        var value = panel.GetComponent<UnityEngine.UI.ScrollRect>().verticalNormalizedPosition;
        // The colour is forced to black with alpha equal to the position. The button is enabled
        // above half, disabled below half, and left unchanged at exactly 0.5.
        objectToHide.GetComponent<Image>().color = new Color(0,0,0,value);
        if(value > 0.5){
            objectToHide.GetComponent<Button>().interactable = true;
        }
        else if(value < 0.5){
            objectToHide.GetComponent<Button>().interactable = false;
        }
    }
}
