using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class SplashEvritra : MonoBehaviour {
	public Image imageSplash;
	// Use this for initialization
	void Start () {
		// Fades in over 2 seconds, fades out, then loads the next splash.
		imageSplash.DOFade(0,2).From().SetLoops(2,LoopType.Yoyo).OnComplete(()=>
            {
                Application.LoadLevel("Splash");
                
            });

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
