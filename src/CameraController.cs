/*
 * Starts the default webcam and shows it on this object's GUITexture, stretched to the screen. It
 * also offers fades that tint that texture from grey to black. Every fade is a DOTween virtual
 * float tagged "fade" that first kills the previous one, so only one fade runs at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core;
public class CameraController : MonoBehaviour {

	public WebCamTexture webcamTexture;
	public Quaternion baseRotation;
    public Renderer rend;
	public CameraController Instance;
    private GUITexture BackgroundTexture;
	// Use this for initialization
	void Start ()
	{
		Instance = this;
        BackgroundTexture =GetComponent<GUITexture>();
        rend = GetComponent<Renderer>();
        webcamTexture = new WebCamTexture();
        webcamTexture.requestedFPS = 60;
        if (BackgroundTexture != null)
        {
            BackgroundTexture.pixelInset = new Rect(0f, 0f, Screen.width, Screen.height);
            BackgroundTexture.texture = webcamTexture;
        }
        if (BackgroundTexture != null)
            BackgroundTexture.texture.anisoLevel = 9;
		baseRotation = transform.rotation;
		webcamTexture.Play();
    }
   
    // Update is called once per frame
    void Update ()
	{
        

    }

    public void FadeBlink(float timer)
    {
        // false stops the old fade where it is instead of jumping it to its end value.
        DOTween.Kill("fade", false);
        // Yoyo loops forever between brightness 0.2 and 0.05, each leg taking timer seconds.
        DOVirtual.Float(0.2f, 0.05f, timer, x => { BackgroundTexture.color = new Color(x, x, x); }).SetLoops(-1, LoopType.Yoyo).SetId("fade");
    }

    public void FadeToBlack()
    {
        DOTween.Kill("fade", false);
        // Starts from the red channel as the current brightness, since all three channels are kept
        // equal.
        DOVirtual.Float(BackgroundTexture.color.r, 0, 1.5f, x => { BackgroundTexture.color = new Color(x, x, x); }).SetId("fade");
    }
    public void FadeToSemiBlack()
    {
        DOTween.Kill("fade", false);
        DOVirtual.Float(BackgroundTexture.color.r, 0.05f, 0.6f, x => { BackgroundTexture.color = new Color(x, x, x); }).SetId("fade"); ;
    }

    public void FadeToBlackBlink(float timer)
    {
        DOTween.Kill("fade", false);
        DOVirtual.Float(BackgroundTexture.color.r, 0, timer, x => { BackgroundTexture.color = new Color(x, x, x); }).SetLoops(-1, LoopType.Yoyo).SetId("fade"); ;
    }
}
