/*
 * Marks a spawned orb or sound object with a type and offers tweens for it. ForwardToPlayer faces
 * headPos and moves the object back and forth between its local position and three times that
 * position. StopFade and FadeToFade reset or loop the SpriteRenderer alpha.
 */
using UnityEngine;
using DG.Tweening;
public class Orbs : MonoBehaviour {
    public enum OrbsType
    {
        Ground, Flying
    }

    public Vector3 headPos = new Vector3(0, 1, 0);

    public OrbsType tipe;
    
    // Use this for initialization
    void Start()
    {
        int rand = Random.Range(0, 10);
    }

    public void ForwardToPlayer()
    {
        transform.LookAt(headPos);
        transform.DOLocalMove(transform.localPosition * 3, 2).SetLoops( - 1, LoopType.Yoyo);
    }

    void Update()
    {

    }

    public void StopFade()
    {
        DOTween.Kill(GetComponent<SpriteRenderer>());
        GetComponent<SpriteRenderer>().DOFade(1, 0);
    }
    public void FadeToFade()
    {
        GetComponent<SpriteRenderer>().DOFade(0, 0);
        GetComponent<SpriteRenderer>().DOFade(1, 1).SetEase(Ease.Linear).SetLoops( - 1, LoopType.Yoyo);
    }

}
