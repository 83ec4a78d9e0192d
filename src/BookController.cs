/*
 * Fades the book's renderers and drives its Animator. BookAnimEnd starts a repeating fade of every
 * renderer's _Color alpha from 1 down to 0, and broadcasts EN_UI_BOOK_ANIM_END when it reaches
 * zero. BookCloseAnimStart blanks the renderers, plays CloseState and fades them back up, playing
 * Close once halfway through.
 */
using DG.Tweening;
using UnityEngine;

public class BookController : MonoBehaviour
{
    public SkinnedMeshRenderer[]     skinnedMeshRendererArray;     
    public MeshRenderer[]       meshRenderer;                      
    public Animator             bookAnimator;                      

    /// <summary>
    /// Current alpha of the fade-out. Each tick subtracts 0.02, so starting from 1.0 it takes about
    /// 50 ticks at 0.02 s each, roughly one second.
    /// </summary>
    private float           _fAlphaToZeroValue = 1.0f;             
    private float           _fAlphaToOneValue = 0.0f;              
    /// <summary>
    /// Set once the Close state has been played, so the halfway check in AlphaToOneTween triggers
    /// it a single time.
    /// </summary>
    private bool            _bBookCloseAnim = false;               

    public void BookAnimEnd()
    {
        InvokeRepeating("AlphaToZeroTween", 0.0f, 0.02f);
    }

    private void AlphaToZeroTween()
    {
        _fAlphaToZeroValue -= 0.02f;
        for (int i = 0; i < skinnedMeshRendererArray.Length; i++)
        {
            // Reading material gives this renderer its own material instance, so the alpha change
            // does not alter the shared asset.
            skinnedMeshRendererArray[i].material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, _fAlphaToZeroValue));
        }

        for (int j = 0; j < meshRenderer.Length; j++)
        {
            meshRenderer[j].material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, _fAlphaToZeroValue));
        }

        if(_fAlphaToZeroValue <= 0.0f)
        {
            CancelInvoke("AlphaToZeroTween");
            Messenger.Broadcast(UIEventType.EN_UI_BOOK_ANIM_END);
        }
    }

    public void BookOpenAnimStart()
    {
        bookAnimator.Play("OpenState");
    }

    public void BookCloseAnimStart()
    {
        for (int i = 0; i < skinnedMeshRendererArray.Length; i++)
        {
            skinnedMeshRendererArray[i].material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 0.0f));
        }

        for (int j = 0; j < meshRenderer.Length; j++)
        {
            meshRenderer[j].material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, 0.0f));
        }

        bookAnimator.Play("CloseState");

        // Alpha starts at 0 here, and each 0.02 s tick adds 0.02.
        InvokeRepeating("AlphaToOneTween", 0.0f, 0.02f);

    }

    public void BookCloseAnimEnd()
    {
        Messenger.Broadcast(UIEventType.EN_UI_BOOK_CLOSE_ANIM_END);
    }

    private void AlphaToOneTween()
    {
        _fAlphaToOneValue += 0.02f;
        for (int i = 0; i < skinnedMeshRendererArray.Length; i++)
        {
            skinnedMeshRendererArray[i].material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, _fAlphaToOneValue));
        }

        for (int j = 0; j < meshRenderer.Length; j++)
        {
            meshRenderer[j].material.SetColor("_Color", new Color(1.0f, 1.0f, 1.0f, _fAlphaToOneValue));
        }

        if (_fAlphaToOneValue >= 1.0f)
        {
            CancelInvoke("AlphaToOneTween");
        }

        // At about tick 25 (alpha 0.5, roughly half a second in) the Close state is played.
        if (_fAlphaToOneValue >= 0.5f && !_bBookCloseAnim)
        {
            bookAnimator.Play("Close");
            _bBookCloseAnim = true;
        }
    }
}
