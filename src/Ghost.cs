/*
 * Drives one ghost. Every frame it faces headPos, and while it is between minRadius and 40 units
 * away it damages the player every 1.2 seconds unless playerNunduk is set. Being gazed at through
 * SetGazedAt sets isStay, which drains its health at 3 per second. At zero health it reports its
 * score to GameScript, plays its clip and destroys itself. Start and BlinkingAndClosing schedule
 * each other through Invoke, so the ghost keeps blinking and jumping to new spots.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
public class Ghost : MonoBehaviour {
	public Vector3 headPos=new Vector3(0,1,0);
	public GhostType tipe;
	public float health=20;
	public float damage=1;
	public int score=1;
	private bool isStay;
	private float radius=60;
	private float maxRadius=120;
	private float minRadius=25;

	public float changePositionDuration=5;

	public float jumpPosition=10;
	private float attackedTime;
	public Renderer render;
	private float deltaPlayer;
	public AudioClip audioClip;
	AudioSource audioSource;
	public enum GhostType{
		Ground,Flying
	}
	void Start () {
		audioSource=GetComponent<AudioSource>();
		audioSource.clip=audioClip;

		render=GetComponent<Renderer>();
		int rand=Random.Range(0,4);
		// The integer Random.Range(0, 4) yields 0 to 3, so with the default duration the first
		// jump comes 5 to 8 seconds in.
		Invoke("ForwardToPlayer",rand+changePositionDuration);
	}

	public void ForwardToPlayer(){
		StartCoroutine(BlinkingAndClosing());
	}
	
	// Update is called once per frame
	void Update () {

		transform.LookAt(headPos);

		deltaPlayer=Vector3.Distance(headPos,transform.position);


		if(deltaPlayer>minRadius && deltaPlayer <40 & !GameScript.Instance.playerNunduk){
			attackedTime+=Time.deltaTime;
			// attackedTime only grows while the ghost is in range, and it keeps its value while
			// out of range.
			if(attackedTime>1.2f){
				attackedTime=0;
				GameScript.Instance.GetDamaged(damage);
			}
		}

		if(isStay){
			
			if(deltaPlayer>minRadius){
				isStay=true;
				health-=(3*Time.deltaTime);
				 if(health<=0){
				 	GameScript.Instance.SpawnOrb(transform.position,score);
				 	GameScript.Instance.UpdateGhost();
				 	// PlayClipAtPoint plays on a separate temporary object, so the sound outlives
				 	// the destroyed ghost.
				 	AudioSource.PlayClipAtPoint(audioClip,transform.position);
				 	Destroy(this.gameObject);
				 }
			}
		}
	}

	public void SetGazedAt(bool gazedAt) {

		Debug.Log("gaze :" + gazedAt);
		GetComponent<Renderer>().material.color = gazedAt ? Color.green : Color.red;

		if(gazedAt){
			isStay=true;
		}else{
			isStay=false;
		}
	}



	/// <summary>
	/// Each click removes 5 health. Death is only checked in Update, and only while isStay is set.
	/// </summary>
	public void ClickedGhost() {
		Debug.Log("attacking");
		health-=5;
		transform.DOShakePosition(1,5,10);
	}


	 IEnumerator BlinkingAndClosing() {
        for (int i=0; i < 5; i++) {
            render.enabled = !render.enabled;
            yield return new WaitForSeconds(.1f);
        }
        render.enabled = true;

        // The new spot lies on a sphere centred on the world origin, not on headPos. For example,
        // at distance 50 with a jump of 10, the radius is 40.
        Vector3 rand=Random.onUnitSphere*(deltaPlayer-jumpPosition);
        float y=0;
        if(tipe==GhostType.Flying){
            y=Random.Range(0,30);
        }
        rand.y=y;

        float tempDist=Vector3.Distance(headPos,rand);

        // If the flattened spot is too close, it is retried at maxRadius. Ground ghosts fold the
        // vertical part into x and z, split at a random point.
        if(tempDist<minRadius){
        	rand=Random.onUnitSphere*(maxRadius);
			if(tipe==GhostType.Flying){
				y=Random.Range(0,30);
				rand.y=y;
        	}else{
        		float randomX=Random.Range(0,rand.y);
        		float sisa=rand.y-randomX;
        		rand.x+=randomX;
        		rand.z+=sisa;
        		

        	}

        	
        }
        // Height comes from y, so Ground ghosts stay at 0 whatever rand.y holds.
        transform.position=new Vector3(rand.x,y,rand.z);
        audioSource.Play();

        for (int i=0; i < 5; i++) {
            render.enabled = !render.enabled;
            yield return new WaitForSeconds(.1f);
        }
        render.enabled = true;
        int r=Random.Range(0,4);

        Invoke("ForwardToPlayer",r+ changePositionDuration);

        yield return null;
 
    }

    public void StopFade(){
    	DOTween.Kill(GetComponent<SpriteRenderer>());
    	GetComponent<SpriteRenderer>().DOFade(1,0);
    }
    public void FadeToFade(){
    	GetComponent<SpriteRenderer>().DOFade(0,0);
    	GetComponent<SpriteRenderer>().DOFade(1,1).SetEase(Ease.Linear).SetLoops(-1,LoopType.Yoyo);
    }


}
