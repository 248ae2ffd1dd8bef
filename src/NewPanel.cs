/*
 * Handles the start-menu buttons. Endless sets the game mode, fades in a mask and then loads
 * GameScene. EnterSelectLevel and Back slide Cloud up or down with a tween. When each slide
 * finishes, the level menu or this panel is shown.
 */
using UnityEngine;

using DG.Tweening;
using UnityEngine.UI;

public class NewPanel : MonoBehaviour {
    public Image Mask;
    public GameObject LevelMenu;
    public GameObject Cloud;
    public void Endless()
    {
        // The mask has to be active before its fade tween can be seen.
        Mask.gameObject.SetActive(true);
        GlobalData.gameMode = GameModel.ENDLESS;
        Tween t = Mask.DOFade(1f, 1f);
        GameSoundMgr.Instance.PlayBtnSound();
        t.OnComplete(delegate()
       {
           Application.LoadLevel("GameScene");
       });
    }

    public void EnterSelectLevel()
    {
        GameSoundMgr.Instance.PlayBtnSound();
        Tween t = Cloud.transform.DOLocalMoveY(1.35f, 0.5f);
        // This panel hides at once while the cloud slides. The level menu appears only after the
        // half-second tween completes.
        gameObject.SetActive(false);
        t.Play();
        t.OnComplete(delegate()
        {
            LevelMenu.gameObject.SetActive(true);
        });
    }

    private static TweenCallback ci;
    public void Back()
    {
        GameSoundMgr.Instance.PlayBtnSound();
        Tween t = Cloud.transform.DOLocalMoveY(0f, 0.5f);
        t.Play();
        t.OnComplete(delegate()
        {
            // Back brings this panel back only after Cloud reaches local Y 0.
            gameObject.SetActive(true);
        });  
    }
}
