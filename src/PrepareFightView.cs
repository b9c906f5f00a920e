/*
 * Pre-fight intro that loads the player's and opponent's portraits from Resources, slides them
 * past each other, then hands off to the battle. Setup resets both images to their start
 * positions. WalkedIn starts the music and the timed effect. About 3.5 seconds later the battle
 * loader takes over and switches to the empty view.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class PrepareFightView : View {

	public Image p1Image;
	public Image p2Image;

	public override void Setup(ViewParams viewParams) {
		base.Setup (viewParams);

        // The GameManager player and npc values are used directly as indices into the fighter
        // config records.
        ConfigFighterRecord p1 = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.player];
        p1Image.sprite = Resources.Load<Sprite>(string.Format("UI/Intro/{0}", p1.image));

        ConfigFighterRecord p2 = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.I.npc];
        p2Image.sprite = Resources.Load<Sprite>(string.Format("UI/Intro/{0}", p2.image));

        p1Image.GetComponent<RectTransform>().anchoredPosition = new Vector3(-250, 0);
        p2Image.GetComponent<RectTransform>().anchoredPosition = new Vector3(250, 0);
    }

    public override void WalkedIn() {
		base.WalkedIn();

        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.PREPARE);

        StartCoroutine(Effect());
    }

    public override bool PreWalkIn() {
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.ARCADE);
        return base.PreWalkIn();
    }

    public override void WalkedOut() {
        SingletonMono<AudioManager>.I.StopMusic();
    }

    IEnumerator Effect() {
		// p1 slides from x -250 to 250 over one second; p2 starts half a second later and moves
		// the opposite way.
		p1Image.GetComponent<RectTransform>().DOAnchorPosX(250, 1).SetEase(Ease.InOutCubic);

		yield return new WaitForSeconds(0.5f);

		p2Image.GetComponent<RectTransform>().DOAnchorPosX(-250, 1).SetEase(Ease.InOutCubic);

		yield return new WaitForSeconds(3);

        EnterBattle();
	}

    void EnterBattle() {
        SingletonMono<GlobalGUI>.I.loadBattle.EnterBattle(() => {
            ViewManager.SwitchView(ViewIndex.EmptyView);
        });
    }
}
