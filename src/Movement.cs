/*
 * Collects the player's moves as cards in two bars, a main bar and a shortcut bar, and passes the
 * expanded sequence to the Player. Move maps a direction string to a card prefab. It records the
 * card on whichever bar's toggle is on and still has moves left, and decrements that bar's
 * allowance. Every frame, Update keeps the placeholder text, the button availability, the
 * remaining-move display and the main panel width in step with the bars. FixedUpdate renumbers the
 * cards after each recording. CopyMovement flattens the main record into tempRecord, expanding
 * each "Shortcut" entry into the shortcut record, and then calls Player.Main.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// One bar of move cards: its moves, its placeholder line, the toggle that selects it, the moves it
/// has left and the panel that holds its cards.
/// </summary>
[System.Serializable]
public class bar
{
    /// <summary>
    /// Move names in the order they were recorded, such as "Up" or "Shortcut". Inisiation replaces
    /// it with an empty list, and CopyMovement and Player.Go read it.
    /// </summary>
    public List<string> record;
    public Text lineText;
    public Toggle button;
    /// <summary>
    /// How many more cards this bar accepts. Inisiation sets it from Level, and each recorded card
    /// takes one away. Move records nothing on this bar once it reaches 0.
    /// </summary>
    public int movementAllowed;
    /// <summary>
    /// Parent of this bar's card objects; its child count drives the panel width in Update.
    /// </summary>
    public GameObject panel;
}

public class Movement : MonoBehaviour
{
    [Header("MOVEMENT")]
    public GameObject upSprite;
    public GameObject downSprite;
    public GameObject leftSprite;
    public GameObject rightSprite;
    public GameObject shortcutSprite;
    public GameObject FlagSprite;

    [Header("BUTTON ACTION")]
    public bool shortcutActive;
    public Button memoryButton;
    public Button flagButton;
    public Button start;

    [Header("Movement Object")]
    public bar main;
    public bar shortcut;

    [Header("Score Properties")]
    public Text score;
    public Text finishState;
    public string[] failWord;
    public string[] successWord;
    /// <summary>
    /// Flattened move sequence built by CopyMovement, which appends without clearing. Inisiation
    /// replaces it with an empty list, and Player removes entries from its front as the token
    /// steps.
    /// </summary>
    public List<string> tempRecord;

    private RecordElement element;
    private Level level;
    private Player player;
    /// <summary>
    /// Set to false whenever a card is recorded, so that FixedUpdate renumbers the panels once and
    /// then sets it back to true.
    /// </summary>
    public bool updateCheck = true;
    
    void Start()
    {
        level = FindObjectOfType<Level>();
        player = FindObjectOfType<Player>();
        // Player reaches the bars and tempRecord through this back reference.
        player.movement = this;
        Inisiation();
    }

    void Update()
    {
        // Placeholders are shown only while a bar is empty, and only while the start button is
        // still interactable. After Go disables start, Player's text is left alone.
        if(start.interactable == true){
            if(main.record.Count > 0){
                main.lineText.enabled = false;
            }
            else{
                main.lineText.enabled = true;
            }
            if(shortcut.record.Count > 0){
                shortcut.lineText.enabled = false;
            }
            else{
                shortcut.lineText.enabled = true;
            }
        }
        
        if(shortcutActive == true){
            // While the shortcut bar is selected, the memory and flag buttons are disabled and the
            // score shows the shortcut bar's remaining moves.
            if(shortcut.button.isOn == true){
                memoryButton.interactable = false;
                flagButton.interactable = false;

                score.text = string.Empty + shortcut.movementAllowed;
            }
            else{
                memoryButton.interactable = true;
                flagButton.interactable = true;

                score.text = string.Empty + main.movementAllowed;
                // Once there are more than 8 cards, the panel width grows by 40 per card plus 4;
                // for example, 10 cards give 404 by 48. With 8 or fewer cards, the width stays at
                // whatever was last set, which is 320 after Inisiation.
                float mainCount = main.panel.transform.childCount;
                if(mainCount > 8){
                    RectTransform rt = main.panel.GetComponent<RectTransform>();
                    rt.sizeDelta = new Vector2(40*mainCount+4,48);
                }
            }
        }
        else{
            score.text = string.Empty + main.movementAllowed;
                float mainCount = main.panel.transform.childCount;
                if(mainCount > 8){
                    RectTransform rt = main.panel.GetComponent<RectTransform>();
                    rt.sizeDelta = new Vector2(40*mainCount+4,48);
                }
        }
    }

    /// <summary>
    /// Renumbers both panels at most once per physics step, and only after a recording has
    /// happened.
    /// </summary>
    void FixedUpdate(){
        if(updateCheck == false){
            UpdateElement(main.panel.transform);
            UpdateElement(shortcut.panel.transform);
            updateCheck = true;
        }
    }

    public void Inisiation(){
        // Resets both bars: it restores the allowances from Level, empties the records and
        // tempRecord, sets both panels back to 320 by 48 and destroys every card. Level must
        // already be found, so Start looks it up before calling this.
        start.interactable = true;
        main.lineText.enabled = true;
        shortcut.lineText.enabled = true;
        finishState.enabled = false;
        
        main.movementAllowed = level.mainMovement;
        shortcut.movementAllowed = level.shortcutMovement;

        main.record = new List<string>();
        shortcut.record = new List<string>();
        tempRecord = new List<string>();

        main.panel.GetComponent<RectTransform>().sizeDelta = new Vector2(320,48); 
        shortcut.panel.GetComponent<RectTransform>().sizeDelta = new Vector2(320,48);
        foreach (Transform child in main.panel.transform) {
            Destroy(child.gameObject);
        }
        foreach (Transform child2 in shortcut.panel.transform) {
            Destroy(child2.gameObject);
        }
    }

    /// <summary>
    /// Writes each child's position among its siblings (0, 1, 2 and so on) into its
    /// RecordElement.element. Every child of the panel must carry a RecordElement.
    /// </summary>
    public void UpdateElement(Transform parent){
        int i = 0;
        if(parent.childCount > 0){
            foreach(Transform child in parent){
                child.GetComponent<RecordElement>().element = i;
                i++;
            }
        }
    }

    public void RecordOnMain(GameObject sprite,string movement){
        var element = Instantiate(sprite, main.panel.transform, false);
        element.transform.SetParent(main.panel.transform);
        // Move checks movementAllowed > 0 before calling, so this count does not go below zero
        // through Move.
        main.movementAllowed--;
        main.record.Add(movement);
        // Each card keeps a reference to the panel it belongs to.
        element.GetComponent<RecordElement>().parent = main.panel.transform;
        updateCheck = false;
    }

    public void RecordOnShortcut(GameObject sprite, string movement){
        var element = Instantiate(sprite, shortcut.panel.transform, false);
        element.transform.SetParent(shortcut.panel.transform);
        shortcut.movementAllowed--;
        shortcut.record.Add(movement);
        element.GetComponent<RecordElement>().parent = shortcut.panel.transform;
        updateCheck = false;
    }

    public void Move(string direction){
        // A string that matches none of the names below falls back to the flag sprite, but the
        // string itself is still recorded as given.
        var tempSprite = FlagSprite;

        if(direction == "Up"){
            tempSprite = upSprite;
        }
        if(direction == "Down"){
            tempSprite = downSprite;
        }
        if(direction == "Left"){
            tempSprite = leftSprite;
        }
        if(direction == "Right"){
            tempSprite = rightSprite;
        }
        if(direction == "Flag"){
            tempSprite = FlagSprite;
        }
        if(direction == "Shortcut"){
            tempSprite = shortcutSprite;
        }
        
        // The main bar is tried first. The shortcut bar gets the card only if main is not selected
        // or has no moves left. If neither bar qualifies, the call does nothing.
        if(main.button.isOn == true && main.movementAllowed > 0){
            RecordOnMain(tempSprite,direction);
        }
        else if(shortcut.button.isOn == true && shortcut.movementAllowed > 0){
            RecordOnShortcut(tempSprite,direction);
        }
    }

    public void CopyMovement(){

        // For example, main ["Up","Shortcut","Flag"] with shortcut ["Left","Left"] yields Up,
        // Left, Left, Flag. Entries inside the shortcut record are copied as they are, not
        // expanded again.
        foreach (string record in main.record) {
            if(record == "Shortcut"){
                foreach (string record2 in shortcut.record) {
                    tempRecord.Add(record2);
                }
            }
            else{
                tempRecord.Add(record);
            }
        }

        // Main walks the flattened list over the map.
        player.GetComponent<Player>().Main();
    }

} 
