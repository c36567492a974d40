using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class SplashManager : MonoBehaviour {
	public Image imageSplash;
	// Use this for initialization
	void Start () {
		// Same fade as the first splash, then the menu loads.
		imageSplash.DOFade(0,2).From().SetLoops(2,LoopType.Yoyo).OnComplete(()=>
            {
                Application.LoadLevel("Menu");
                
            });

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
