/*
 * Moves the player token across a 5 by 5 tile grid along currentPath, then judges the outcome. Go
 * has Movement.CopyMovement build tempRecord, and CopyMovement calls Main to step a target cursor
 * with map.WalkTo. Go then sets remainingMovement from currentPath and starts moving. Each frame,
 * Update lerps toward the current tile, and once the token is within 0.1 units, AdvancePathing
 * steps to the next node and consumes one tempRecord entry. When the movement budget is spent and
 * finishCheck is set, checkTile and checkFlag pick success or failure, and ShowingState shows the
 * result, logs analytics, then loads the ending scene or restarts.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Collections;
using System.Linq;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class Player : MonoBehaviour
{
    public List<Node> currentPath;
    public AudioClip successSound;
    public AudioClip failureSound;
    public bool catchingObj;

    [Header("JANGAN DI ISI!")]
    public TileMap map;
    public Movement movement;
    public Level level;

    /// <summary>
    /// Current tile; AdvancePathing only steps while both coordinates lie in 0..4.
    /// </summary>
    public int tileX;
    public int tileY;
    public bool moving;
    /// <summary>
    /// Movement budget: AdvancePathing subtracts the tile cost of each step and does nothing at 0
    /// or below.
    /// </summary>
    public float remainingMovement;
    public float timer;
    public bool updateTimer;
    /// <summary>
    /// Set by Go, Hint and by GoHint when it targets the finish. Update then judges the result once
    /// the budget is spent; checkTile clears it so the judging happens once.
    /// </summary>
    private bool finishCheck;
    /// <summary>
    /// Cursor that Main advances one tile per move, starting from the current tile.
    /// </summary>
    private int targetX;
    private int targetY;
    /// <summary>
    /// When true, AdvancePathing keeps the main-panel cards, since expanded shortcut steps
    /// outnumber the main cards.
    /// </summary>
    private bool useShortcut;
    /// <summary>
    /// The first remaining tempRecord entry when checkTile runs, or "Flag" as set by the hints. For
    /// example, after Up, Flag has taken one step, it is "Flag".
    /// </summary>
    private string lastMove;

    private LevelSaveLoad levelSaveLoad;
    private FishPlay fishPlay;
    private SoundManager sm;
    private Hint hint;
    private Enemies enemies;

    private void Start()
    {
        timer = 0;
        updateTimer = true;
        targetX = tileX;
        targetY = tileY;
        currentPath = new List<Node>();

        levelSaveLoad = FindObjectOfType<LevelSaveLoad>();
        fishPlay = FindObjectOfType<FishPlay>();
        sm = SoundManager.instance;
        hint = FindObjectOfType<Hint>();
        enemies = FindObjectOfType<Enemies>();
        moving = false;
        map.WalkTo(tileX, tileY);
    }

    /// <summary>
    /// Resets for another attempt. tileX and tileY are not reset, so the cursor starts from
    /// wherever the token stands.
    /// </summary>
    public void Inisiation()
    {
        targetX = tileX;
        targetY = tileY;
        currentPath = new List<Node>();
        map.WalkTo(tileX, tileY);
        moving = false;
        useShortcut = false;
        lastMove = string.Empty;
        remainingMovement = 0;
    }

    private void Update()
    {
        if(updateTimer == true){
            timer += Time.deltaTime;
        }
        // The result is judged only when the budget is spent, a check is pending and the token has
        // nearly reached its tile.
        if (remainingMovement <= 0 && finishCheck == true && Vector3.Distance(transform.position, map.TileCoordToWorldCoord(tileX, tileY)) < 0.1f)  // & Vector3.Distance Function membuat sebuah movement pada pemain tidak dilakukan secara
        {                                                                                                                                               //terputus patah-patah per tile karena akan dilakukan pengecekan dahulu bahwa apakah posisi saat ini
            checkTile();                                                                                                                                //object sudah berada pada saat posisi yang benar atau belum sebelum melanjutkan ke movement
        }                                                                                                                                               //berikutnya, eg. pada gerak object itu, 1 dari 0 -> good enough -> 2 dari 1 -> good enough -> 3 dari 2 dst (coba read diatas step ini)

        if (Vector3.Distance(transform.position, map.TileCoordToWorldCoord(tileX, tileY)) < 0.1f)
        {
            AdvancePathing();
        }

        if(moving == true){
            // A lerp factor of 9 times deltaTime covers about 15% of the remaining gap per frame
            // at 60 fps, easing into the tile.
            transform.position = Vector3.Lerp(transform.position, map.TileCoordToWorldCoord(tileX, tileY), 9 * Time.deltaTime);
        }
    }

    /// <summary>
    /// The checks run in order: in catching mode, the run fails unless fishRemaining is 0;
    /// otherwise it fails if an enemy shares the tile; the flag check runs in the remaining cases.
    /// </summary>
    private void checkTile(){
        moving = false;
        if(enemies != null) enemies.moving = false;

        if(movement.tempRecord.Count > 0){
            lastMove = movement.tempRecord.First();
        }
        movement.main.lineText.enabled = false;
        foreach (Transform child in movement.main.panel.transform) {
            Destroy(child.gameObject);
        }

        if(catchingObj){
            if(fishPlay.fishRemaining == 0){
                checkFlag();
            }
            else{
                int word =  Random.Range(0,movement.failWord.Count());
                sm.PlaySingle(failureSound);
                movement.finishState.text = movement.failWord[word];
                // Started by method name, so the string must match ShowingState exactly.
                StartCoroutine("ShowingState", false); 
            }
                
        }

        else if(enemies != null){
            if(enemies.tileX == tileX && enemies.tileY == tileY){
                moving = false;
                int word =  Random.Range(0,movement.failWord.Count());
                sm.PlaySingle(failureSound);
                movement.finishState.text = movement.failWord[word];
                StartCoroutine("ShowingState", false);
            }
            else{
                checkFlag();
            }
        }

        else{
            checkFlag();
        }

        finishCheck = false;
    }

    private void checkFlag(){
        if(enemies != null){
            enemies.remainingMovement = 0;
            enemies.moving = false;
        }
        movement.main.lineText.text = " ";
        movement.main.lineText.enabled = false;
        foreach (Transform child in movement.main.panel.transform) {
            Destroy(child.gameObject);
        }

        // Success needs both a final "Flag" move and the token standing on level.finish; every
        // other case fails.
        if(lastMove == "Flag"){
            if(tileX == level.finish.x && tileY == level.finish.y){
                int word =  Random.Range(0,movement.successWord.Count());
                sm.PlaySingle(successSound);
                movement.finishState.text = movement.successWord[word];
                
                updateTimer = false;
                StartCoroutine("ShowingState", true);
                
            }
            else{
                int word =  Random.Range(0,movement.failWord.Count());
                sm.PlaySingle(failureSound);
                movement.finishState.text = movement.failWord[word];
                
                StartCoroutine("ShowingState", false); 
            }

            // Consumes the Flag entry and its card.
            if(movement.tempRecord.Count > 0){
                    movement.tempRecord.RemoveAt(0);
                    Destroy(movement.main.panel.GetComponent<Transform>().GetChild(0).gameObject);
                    moving = false;
                }
        }
        else{
            int word =  Random.Range(0,movement.failWord.Count());
            sm.PlaySingle(failureSound);
            movement.finishState.text = movement.failWord[word];
            StartCoroutine("ShowingState", false); 
        }
    }

    /// <summary>
    /// Blinks the result text on at 0, 0.4, 0.8 and 1.2 seconds, then holds it for 1.5 seconds, 2.7
    /// seconds in all. It then records success (counter, level id, ending scene) or failure
    /// (counter, restart).
    /// </summary>
    private IEnumerator ShowingState(bool state){
        var gameManager = FindObjectOfType<GameManager>();

        movement.finishState.enabled = true;
        yield return new WaitForSeconds(0.2f); 
        movement.finishState.enabled = false;
        yield return new WaitForSeconds(0.2f);
        movement.finishState.enabled = true;
        yield return new WaitForSeconds(0.2f); 
        movement.finishState.enabled = false;
        yield return new WaitForSeconds(0.2f);
        movement.finishState.enabled = true;
        yield return new WaitForSeconds(0.2f);
        movement.finishState.enabled = false;
        yield return new WaitForSeconds(0.2f);
        movement.finishState.enabled = true;
        yield return new WaitForSeconds(1.5f);

        if(state){
            AnalyticsEvent.LevelComplete(gameManager.ID);
            // The cast truncates, so 12.9 seconds is logged as 12.
            int playTime = (int)timer;
            Debug.Log("Timeplay  : " + playTime);
            Analytics.CustomEvent("time_costed", new Dictionary<string, object>
            {
                {"at_level " + gameManager.ID, playTime}
            });
            gameManager.successCounter++;
            levelSaveLoad.levelID = gameManager.ID;
            SceneManager.LoadScene("endingstate");
        }
        else{
            AnalyticsEvent.LevelFail(gameManager.ID);
            gameManager.failCounter++;
            gameManager.Restart();
        }
    }

    private void AdvancePathing()
    {
        if (currentPath == null)
            return;

        if(hint != null){
            // Once the budget is spent while moving, the hint's next destination is triggered, if
            // any remain.
            if(remainingMovement <= 0 && hint.i < hint.Destination.Count() && moving == true)
                hint.Go();
        } 

        if (remainingMovement <= 0)
            return;

        // ngecek player jatoh ga di map atau ga
        if (tileX < 0 || tileX > 4 || tileY < 0 || tileY > 4)
            return;

        //pergerakan gerakan object agar seolah teleport dalam 1 tile 
        transform.position = map.TileCoordToWorldCoord(tileX, tileY);

        // currentPath[0] is the token's tile, so a step needs at least two nodes, and the cost
        // runs from [0] to [1].
        remainingMovement -= map.CostToEnterTile(currentPath[0].x, currentPath[0].y, currentPath[1].x, currentPath[1].y);

        // Faces 270 for left, 90 for right, 0 for lower y, and 180 for every other case.
        if(currentPath[1].x < tileX && currentPath[1].y == tileY){
            transform.DORotate(new Vector3(0, 0, 270), 0.1f);
        }
        else if(currentPath[1].x > tileX && currentPath[1].y == tileY){
            transform.DORotate(new Vector3(0, 0, 90), 0.1f);
        }
        else if(currentPath[1].x == tileX && currentPath[1].y < tileY){
            transform.DORotate(new Vector3(0, 0, 0), 0.1f);
        }
        else{
            transform.DORotate(new Vector3(0, 0, 180), 0.1f);
        }

        tileX = currentPath[1].x;
        tileY = currentPath[1].y;
        // Dropping the head keeps currentPath[0] equal to the token's new tile.
        currentPath.RemoveAt(0);


        // Each step consumes one tempRecord entry and, unless a shortcut is in use, the leading
        // main card.
        if(movement.tempRecord.Count > 0){
            movement.tempRecord.RemoveAt(0);
            if(useShortcut == false)
            Destroy(movement.main.panel.GetComponent<Transform>().GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Paths straight to the finish and treats the run as ending on a flag. The budget becomes the
    /// node count minus one, so a 4-node path gives 3 steps.
    /// </summary>
    public void Hint() {
        movement.main.lineText.text = "this ship is driven by the ghost!";
        map.GeneratePathTo(level.finish.x,level.finish.y);
        lastMove = "Flag";
        while(currentPath != null && remainingMovement > 0)
        {
            AdvancePathing();
        }

        remainingMovement = currentPath.Count - 1;
        finishCheck = true;
        moving = true;
    }

    /// <summary>
    /// Paths to the given tile; the result is judged only when that tile is the finish.
    /// </summary>
    public void GoHint(int x, int y){
        movement.main.lineText.text = "this ship is driven by the ghost!";
        moving = true;
        map.GeneratePathTo(x,y);
        if(x == level.finish.x && y == level.finish.y){
            lastMove = "Flag";
            finishCheck = true;
        }
        while(currentPath != null && remainingMovement > 0)
        {
            AdvancePathing();
        }

        remainingMovement = currentPath.Count - 1;
    }

    /// <summary>
    /// Flags shortcut use if any main card is "Shortcut", builds tempRecord and the path, sets the
    /// budget to the path's step count and disables the start button.
    /// </summary>
    public void Go() {

        foreach (string record in movement.main.record) {
            if(record == "Shortcut"){
                useShortcut = true;
            }
        }
        movement.CopyMovement();
        
        while(currentPath != null && remainingMovement > 0)
        {
            AdvancePathing();
        }

        remainingMovement = currentPath.Count - 1;
        movement.start.interactable = false;
        finishCheck = true;
        moving = true;
    }

    /// <summary>
    /// For each entry, moves the cursor one tile (Up raises y) and calls WalkTo on the new tile. It
    /// stops at the first step that leaves 0..4, leaving the cursor at that out-of-range value, and
    /// also stops at "Flag". Entries after the stop are ignored, and entries matching no branch are
    /// skipped. For example, starting at (2,2) with Up, Up, Up walks to (2,3) and (2,4), then stops
    /// with targetY 5.
    /// </summary>
    public void Main() {
        foreach (string record in movement.tempRecord) {
            if(record == "Up"){
                targetY++;
                if(targetY <= 4){
                    map.WalkTo(targetX, targetY);
                }
                else{
                    return;
                }
            }
            else if(record == "Down"){
                targetY--;
                if(targetY >= 0){
                    map.WalkTo(targetX, targetY);
                }
                else{
                    return;
                }
            }
            else if(record == "Right"){
                targetX++;
                if(targetX <= 4){
                    map.WalkTo(targetX, targetY);
                }
                else{
                    return;
                }
            }
            else if(record == "Left"){
                targetX--;
                if(targetX >= 0){
                    map.WalkTo(targetX, targetY);
                }
                else{
                    return;
                }
            }
            else if(record == "Shorcut"){
                
                return;
            }
            else if(record == "Flag"){
                return;
            }
        }
    }
}
