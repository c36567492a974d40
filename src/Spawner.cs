/*
 * Instantiates prefabs from its ghosts and orbs arrays around a 120-unit radius. GameScript uses
 * separate Spawner objects for ghosts, orbs and sounds. Ghosts are parented with their spawn point
 * treated as local. Orbs and sounds are offset from the spawner's position and keep their world
 * position when parented.
 */
using UnityEngine;
using DG.Tweening;

public class Spawner : MonoBehaviour {
	public Ghost [] ghosts;
	public Orbs [] orbs;

	 private float radius = 120;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void GenerateGhost(int lev){
		Vector3 rand=Random.onUnitSphere*radius;
		// The level limits the pool: level 2 picks index 0 or 1, and above the array length every
		// prefab qualifies.
		if(lev>ghosts.Length){
			lev=ghosts.Length;
		}
	    GameObject prefab=ghosts[Random.Range(0,lev)].gameObject;
	    float y=0;
	    if(prefab.GetComponent<Ghost>().tipe==Ghost.GhostType.Flying){
	    	y=Random.Range(0,40);
	    }else{
	    	// Ground ghosts fold the sphere's vertical part into x and z, split at a random point,
	    	// and stay at height 0.
	    	float randomX=Random.Range(0,rand.y);
	    	float sisa=rand.y-randomX;
	    	rand.x+=randomX;
	    	rand.z+=sisa;
	    	

	    }

	    GameObject go=(GameObject)Instantiate(prefab,  new Vector3(rand.x,y,rand.z), Quaternion.identity);
        // With worldPositionStays false, the spawn point is treated as local to the spawner.
        go.transform.SetParent(this.transform, false);
        go.gameObject.SetActive(true);
		
	}

	public void GenerateOrbs(int level){
		Vector3 rand=Random.insideUnitSphere*radius;
		int max=0;
		switch(level){
			case 1:
			max=4;
			break;
			case 2:
			max=4;
			break;
			case 3:
			max=4;
			break;
			default:
			max=4;
			break;
		}
	    // Every level picks from the first four orb prefabs.
	    GameObject prefab=orbs[Random.Range(0,max)].gameObject;
	    float y=0;
	    if(prefab.GetComponent<Orbs>().tipe==Orbs.OrbsType.Flying){
	    	y=Random.Range(0,90);
	    }

	    GameObject go=(GameObject)Instantiate(prefab,  new Vector3(transform.position.x+ rand.x+20,y,transform.position.z+ rand.z), Quaternion.identity);
        go.transform.SetParent(this.transform, true);
        go.gameObject.SetActive(true);
		
	}

   public void GenerateSound(int level){
      Vector3 rand=Random.insideUnitSphere*radius;
   int max=0;
   switch(level){
      case 1:
      max=3;
      break;
      case 2:
      max=4;
      break;
      case 3:
      max=5;
      break;
      default:
      max=6;
      break;
   }
       // Sounds draw from the same orbs array. The pool grows from 3 prefabs at level 1 to 6 from
       // level 4 on.
       GameObject prefab=orbs[Random.Range(0,max)].gameObject;
       float y=0;
       if(prefab.GetComponent<Orbs>().tipe==Orbs.OrbsType.Flying){
          y=Random.Range(0,90);
       }

       GameObject go=(GameObject)Instantiate(prefab,  new Vector3(transform.position.x+ rand.x+20,y,transform.position.z+ rand.z), Quaternion.identity);
        go.transform.SetParent(this.transform, true);
        go.gameObject.SetActive(true);
      
   }
}
