/*
 * Shows the device camera feed on this object's RawImage and tints it grey to fade the scene. Each
 * fade method first kills the tween tagged "fade", so only one tint runs at a time. All fades
 * except FadeBlink start from the current red value, so a switch between them has no jump.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class ImageWeb : MonoBehaviour {
	public WebCamTexture webcamTexture; //Our camera texture

    public Quaternion baseRotation;

    public Renderer rend;

     public static ImageWeb Instance;

    RawImage BackgroundTexture;
    // Use this for initialization
    void Start () {
        Instance=this;
        BackgroundTexture = GetComponent<RawImage>();
        rend = GetComponent<Renderer>();
        // GameScript stops this texture and sets it to null before leaving the scene.
        webcamTexture = new WebCamTexture();
        webcamTexture.requestedFPS = 60; //We want 60fps for smooth ARing
        
        if (BackgroundTexture != null)
        {
            BackgroundTexture.texture = webcamTexture;
        }
        webcamTexture.Play();
        
	}

    public void FadeBlink(float timer){
        DOTween.Kill("fade",false);
                 // Loops back and forth between grey 0.5 and 0.05, each leg taking timer seconds,
                 // until another fade kills it.
                 DOVirtual.Float(0.5f, 0.05f, timer, ( x)  => {
                    BackgroundTexture.color=new Color(x,x,x);
                 }).SetLoops( - 1, LoopType.Yoyo).SetId("fade");
    }

    public void FadeToBlack(){
        DOTween.Kill("fade",false);
        DOVirtual.Float(BackgroundTexture.color.r, 0.3f, 1.5f, ( x)  => {
                    BackgroundTexture.color=new Color(x,x,x);
                 }).SetId("fade");
    }

    public void FadeToSemiBlack(){
        DOTween.Kill("fade",false);
        DOVirtual.Float(BackgroundTexture.color.r, 0.2f, 0.6f, ( x)  => {
                    BackgroundTexture.color=new Color(x,x,x);
                 }).SetId("fade");;
    }

    public void FadeToBlackBlink(float timer){
        DOTween.Kill("fade",false);
         DOVirtual.Float(BackgroundTexture.color.r, 0, timer, ( x)  => {
                    BackgroundTexture.color=new Color(x,x,x);
                 }).SetLoops( - 1, LoopType.Yoyo).SetId("fade");
    }

}
