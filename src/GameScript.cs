/*
 * Runs the game as a mode machine: Update reads head pitch and calls CheckTimer, which counts down
 * timerRunning and moves Waiting to Trans and Trans to Ghost when it expires. Entering Trans dims
 * the webcam background and runs a coroutine that clears old Orbs and spawns orbs and sounds.
 * Entering Ghost darkens the background and spawns up to eight ghosts. Ghosts call back through
 * the static Instance via SpawnOrb, UpdateGhost and GetDamaged, which raise score, advance the
 * level or drain health. When health reaches zero, SetGameOver stops spawning, enters End, saves
 * the high score in PlayerPrefs and shows the game-over panel.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class GameScript : MonoBehaviour
{
    /// <summary>
    /// Set in Start so that Ghost instances can reach this object. Only the last GameScript to
    /// start is held here.
    /// </summary>
    public static GameScript Instance;

    public float score = 0;

    public float highScore;

    public ImageWeb cameraController;

    public Mode mode;

    public float timerRunning;

    /// <summary>
    /// TIMER_WAIT is the countdown in seconds before the first timeout moves Waiting to Trans.
    /// TIMER_TRANS is reloaded each time Trans is entered.
    /// </summary>
    public float TIMER_WAIT;

    public float TIMER_TRANS;

    public bool playerNunduk;

    public float health = 100;

    [Header("Depedensi UI")]
    public Image UIHealth;

    public CardboardHead ch;

    public GameObject [] partOrbs;

    public CanvasGroup [] bloodEffects;

    public Text textGhostBusted;

    public GameObject panelGameOver;

    public Text textScoreGameOver;

    public Text textScoreHigh;
 
    [Header("Depedensi Class")]
    public Spawner spawnerGhost;
    public Spawner spawnerOrbs;
    public Spawner spawnerSound;
    public int level=1;
    private bool isGameOver;
    /// <summary>
    /// Counts the ghosts of the current wave that have not spawned yet. UpdateGhost reads it to
    /// decide whether the wave is over.
    /// </summary>
    private int ghostsToSpawn;

    public enum Mode
    {
        Waiting,
        Trans,
        Ghost,
        End,
    }

    void Start()
    {
        Cardboard.SDK.VRModeEnabled=MenuManager.VRMode;
        Instance=this;
        highScore = PlayerPrefs.GetFloat("highscore", 0);
        timerRunning = TIMER_WAIT;
        cameraController.FadeBlink(2.5f);
    }

    void Update()
    {
        Pose3D headPose = Cardboard.SDK.HeadPose;

        // A pitch between 50 and 90 degrees sets playerNunduk. This pauses CheckTimer and stops
        // ghost damage in Ghost.Update.
        if(headPose.Orientation.eulerAngles.x >50 && headPose.Orientation.eulerAngles.x < 90 ){
            playerNunduk=true;
        }else{
            playerNunduk=false;
        }



        CheckTimer();

        textGhostBusted.text="Ghost Busted :" + score;

        UpdateHealth();

         if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.LoadLevel("Menu");

        }
    }

    void CheckTimer(){
        if(playerNunduk){
            return;
        }
        timerRunning-= Time.deltaTime;
        // Only Waiting and Trans advance on timeout. Ghost is left through UpdateGhost and End is
        // entered through SetGameOver. Entering Ghost does not reset the timer, so it stays at or
        // below zero.
        if(timerRunning<=0){
            switch (mode)
            {

                case Mode.Waiting:
                    SwitchToMode(Mode.Trans);

                   

                    break;

                 case Mode.Trans:
                    SwitchToMode(Mode.Ghost);
                    break;

                case Mode.Ghost:

                    break;

                case Mode.End:
                    break;
            }
        }
    }

    public void SwitchToMode(Mode mode){
        this.mode = mode;
    switch (mode)
            {

                case Mode.Waiting:


                   

                    // Entering Waiting goes straight on into Trans by calling this method again.
                    mode = Mode.Trans;
                    SwitchToMode(mode);

                    break;

                 case Mode.Trans:
                    timerRunning = TIMER_TRANS;
                    // After five seconds, FadeToBlink replaces the semi-black fade with a looping
                    // blink, because every ImageWeb fade kills the previous tween by its "fade"
                    // id.
                    Invoke("FadeToBlink", 5);
                    cameraController.FadeToSemiBlack();
                    StartCoroutine(SpawningOrbs());
                    break;

                case Mode.Ghost:

                    cameraController.FadeToBlack();

                    StartCoroutine(SpawningGhost());
                    break;

                case Mode.End:
                    break;
            }
    }

    public void FadeToBlink(){
        cameraController.FadeToBlackBlink(0.5f);
    }

    IEnumerator SpawningOrbs()
    {
        // Orbs left from the previous wave fade out over one second and are then destroyed. Those
        // without a SpriteRenderer are destroyed at once.
        Orbs[] orbs=FindObjectsOfType<Orbs>();
        Debug.Log(orbs.Length);
        foreach(Orbs o in orbs){
            if(o.GetComponent<SpriteRenderer>()!=null){

                o.GetComponent<SpriteRenderer>().DOFade(0,1).OnComplete(()=>{

                    Destroy(o.gameObject);
                });
            }else{
                Destroy(o.gameObject);
            }
            
            
        }
        // For example, level 2 gives 6 iterations two seconds apart, with sounds at i = 0, 2 and
        // 4, so six orbs and three sounds.
        int nMonster=3*level;

        for(int i=0;i<nMonster;i++){
            if(i%2==0){
                spawnerSound.GenerateSound(level);
            }
           

            spawnerOrbs.GenerateOrbs(level);

            yield return new WaitForSeconds(2);
        }
         yield return null;

    }

    IEnumerator SpawningGhost()
    {
        // The ghost count equals the level, capped at 8. ghostsToSpawn drops before each wait, so
        // it reaches 0 as soon as the last ghost exists.
        int nMonster=level;
        if(nMonster>8){
            nMonster=8;
        }

        ghostsToSpawn=nMonster;
        for(int i=0;i<nMonster;i++){
            spawnerGhost.GenerateGhost(level);
            ghostsToSpawn--;
            yield return new WaitForSeconds(2);
        }
         yield return null;

    }

    public void SpawnOrb(Vector3 pos,int scoreMonster){
        score+=scoreMonster;
        int rand=Random.Range(0,partOrbs.Length);

        GameObject prefab=partOrbs[rand].gameObject;
        GameObject go=(GameObject)Instantiate(prefab,pos, Quaternion.identity);
        go.SetActive(true);
    }
    public void UpdateGhost(){
        score++;
        textGhostBusted.text="Ghost Busted :" + score;
        Ghost [] ghost=FindObjectsOfType<Ghost>();
        Debug.Log(ghost.Length);
        // Called before the dying ghost is destroyed, so a count of 1 with none left to spawn means
        // it was the wave's last one.
        if(ghost.Length==1 && ghostsToSpawn==0){
            // Clearing a wave raises the level and re-enters Trans, so the next orb phase and
            // ghost wave are sized from the new level.
            level++;
            SwitchToMode(Mode.Trans);
        }
    }
    public void GetDamaged(float minus){
        if(isGameOver){
            return;
        }
        health-=minus;
        // Finishes any running shake before a new one starts, so repeated hits do not pile up
        // offsets.
        DOTween.Kill( "shake",true);
        ch.transform.parent.DOShakePosition(1,new Vector3(2,0,2),10,60).SetId("shake");

        int rand=Random.Range(0,bloodEffects.Length);
        bloodEffects[rand].gameObject.SetActive(true);
        bloodEffects[rand].alpha=1;
        // rand is captured by the closure, so the same effect that was faded in is the one hidden
        // when the fade ends.
        bloodEffects[rand].DOFade(0,1).OnComplete(()=>{
            bloodEffects[rand].gameObject.SetActive(false);
        });

    }

    public void UpdateHealth(){
        if(health>0){
            // Overlay alpha grows as health falls: 100 health gives 0, 50 gives 0.25, and health
            // near 0 approaches 0.5. A duration of 0 applies the value at once.
            UIHealth.DOFade(0.5f-health/200,.0f);
        }
            

        if(health<=0 && !isGameOver){
            SetGameOver();
        }

    }

    public void SetGameOver(){

        

        Ghost [] ghost=FindObjectsOfType<Ghost>();
        Debug.Log(ghost.Length);
        foreach(Ghost o in ghost){
           
            Destroy(o.gameObject);
        }

        UIHealth.DOFade(0,.0f);
        isGameOver=true;
        // Halts any spawning coroutine still running before the mode is set to End.
        StopAllCoroutines();
        SwitchToMode(Mode.End);

        panelGameOver.SetActive(true);

        if(score> highScore){
            highScore=score;
            PlayerPrefs.SetFloat("highscore",highScore);
        }
        textScoreHigh.text="HIGHSCORE :" + highScore;
        textScoreGameOver.text="YOUR SCORE :" + score;
        panelGameOver.GetComponent<CanvasGroup>().DOFade(1,3);

    }


     public void OnClick_Retry()
    {
        // The webcam texture held by ImageWeb is stopped and released before the scene loads.
        cameraController.webcamTexture.Stop();
        cameraController.webcamTexture=null;
        Application.LoadLevel("Game");
    }

     public void OnClick_Menu()
    {
        cameraController.webcamTexture.Stop();
        cameraController.webcamTexture=null;
        Application.LoadLevel("Menu");
    }


}
