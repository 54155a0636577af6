/*
 * Drives a horizontal scroll strip that snaps to the button nearest a center marker. Each frame,
 * Update measures every button's offset from the center. It can also scale the nearest button
 * toward size and wrap buttons around in infinite mode. Unless a drag is in progress, it then
 * eases the panel toward the closest button. StartDrag and EndDrag set that dragging flag. The
 * starting screen is read from the saved lastscreen value, which SetScreen writes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class SnapItem : MonoBehaviour
{
    public static SnapItem instance = null;

    public RectTransform panel;
    public GameObject[] bttn;
    public RectTransform center;
    public int startFromElement;

    float[] distance;
    float[] distReposition;

    bool dragging;
    int bttnDistance;
    int minButtonNum;
    int bttnLength;

    public bool infiniteLoop;

    public bool zoomOnSnap;
    [Range(1f, 2f)]
    public float size;
    Vector3[] bttnScale;

    void Start()
    {
        bttnLength = bttn.Length;
        distance = new float[bttnLength];
        distReposition = new float[bttnLength];

        bttnScale = new Vector3[bttnLength];
        
        // Spacing comes from the first two buttons, so at least two are needed, and the
        // index-based snapping treats spacing as uniform. For example, buttons at x 0 and 800 give
        // a spacing of 800.
        bttnDistance = (int)Mathf.Abs(bttn[1].GetComponent<RectTransform>().anchoredPosition.x - 
                bttn[0].GetComponent<RectTransform>().anchoredPosition.x );

        startFromElement = PlayerPrefs.GetInt("lastscreen", 0);
        // Puts the saved screen under the center at once. For example, screen 2 with spacing 800
        // gives x = -1600.
        panel.anchoredPosition = new Vector2(startFromElement * -bttnDistance, 0);
    }

    void Update()
    {
        for (int i = 0; i < bttnLength; i++)
        {
            // A positive offset means the button lies left of the center.
            distReposition[i] = center.GetComponent<RectTransform>().position.x - bttn[i].GetComponent<RectTransform>().position.x;
            distance[i] = Mathf.Abs(distReposition[i]);

            if (zoomOnSnap)
            {
                   
                // Since d < spacing - d means d < spacing / 2, only a button closer than half the
                // spacing grows toward size; the rest ease back to 1.
                if (distance[i] < bttnDistance-distance[i] && distance[i] >= 0)
                {
                    bttnScale[i].x = Mathf.SmoothStep(bttn[i].transform.localScale.x, size, 10f * Time.fixedDeltaTime);
                    bttnScale[i].y = Mathf.SmoothStep(bttn[i].transform.localScale.y, size, 10f * Time.fixedDeltaTime);
                    bttnScale[i].z = 1f;
                    bttn[i].transform.localScale = bttnScale[i];
                }
                else
                {
                    bttnScale[i].x = Mathf.SmoothStep(bttn[i].transform.localScale.x, 1f, 10f * Time.fixedDeltaTime);
                    bttnScale[i].y = Mathf.SmoothStep(bttn[i].transform.localScale.y, 1f, 10f * Time.fixedDeltaTime);
                    bttnScale[i].z = 1f;
                    bttn[i].transform.localScale = bttnScale[i];
                }
            }

            if (infiniteLoop)
            { 
                // Wraps a button past half the strip length by the full strip length, e.g. 5
                // buttons × 800 = 4000, wrapped past 2000.
                if (distReposition[i] > bttnLength * bttnDistance / 2f)
                {
                    float x = bttn[i].GetComponent<RectTransform>().anchoredPosition.x;
                    float y = bttn[i].GetComponent<RectTransform>().anchoredPosition.y;
                    Vector2 recoveryRight = new Vector2(x + (bttnLength * bttnDistance), y);
                    bttn[i].GetComponent<RectTransform>().anchoredPosition = recoveryRight;
                }
                if (distReposition[i] < -bttnLength * bttnDistance / 2f)
                {
                    float x = bttn[i].GetComponent<RectTransform>().anchoredPosition.x;
                    float y = bttn[i].GetComponent<RectTransform>().anchoredPosition.y;
                    Vector2 recoveryLeft = new Vector2(x - (bttnLength * bttnDistance), y);
                    bttn[i].GetComponent<RectTransform>().anchoredPosition = recoveryLeft;
                }
            }
        }


        // On ties the later index wins, because the loop keeps overwriting minButtonNum.
        float minDistance = Mathf.Min(distance);

        for (int i = 0; i < bttnLength; i++)
        {
            if (minDistance == distance[i])
            {
                minButtonNum = i;
            }
        }

        if (!dragging)
        {
            if (infiniteLoop)
            {
                // In infinite mode buttons get moved by wrapping, so the target is taken from the
                // nearest button's own anchored x rather than from its index.
                LerpToBttn(-bttn[minButtonNum].GetComponent<RectTransform>().anchoredPosition.x);
            }
            else
            {
                LerpToBttn(minButtonNum * -bttnDistance);
            }
        }
    }
    
    public IEnumerator Reposition(int i)
    {
        // Takes a single eased step toward screen i, then waits for the end of the frame.
        float newX = Mathf.Lerp(panel.anchoredPosition.x, i * -bttnDistance, Time.deltaTime * 5f);
        Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);

        panel.anchoredPosition = newPosition;

        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        yield return wait;
    }
    public void SetScreen(int i)
    {
        PlayerPrefs.SetInt("lastscreen", i);
    }

    void LerpToBttn(float position)
    {
        // Each call covers 5 × deltaTime of the remaining gap. For example, a deltaTime of 0.02 s
        // moves 10% of the gap, so the approach slows as it nears the target.
        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, Time.deltaTime * 5f);
        Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);

        panel.anchoredPosition = newPosition;
    }

    public void StartDrag()
    {
        dragging = true;
    }

    public void EndDrag()
    {
        dragging = false;
    }
}
