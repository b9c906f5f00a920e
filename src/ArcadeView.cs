/*
 * Runs the arcade screen where the player picks a fighter and a stage. Setup shows the zeni count,
 * builds one CharacterItem per fighter config record on first use, and rewires every item's button
 * from the current unlock state. WalkedIn then resets the stage to the first map and selects
 * fighter 0. Unlocked items select a fighter, while locked ones open a dialog that can lead to the
 * shop. OnChangeStage and OnFight write the chosen map and fighter index into GameManager before
 * the fight starts.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ArcadeView : View 
{
    public Text LBL_ZENIE;
    public Transform fighterListContent;
    public GameObject characterItem;
    /// <summary>
    /// Holds one entry per fighter config record, in record order, so fighterList[i] matches
    /// configFighter.records[i]; it is null until the first Setup.
    /// </summary>
    private List<CharacterItem> fighterList;

    /// <summary>
    /// Index of the highlighted item. OnChooseFighter clears the highlight at this index before
    /// moving it, and OnFight hands it to GameManager as the player.
    /// </summary>
    private int currentIndex;

    public Image charImage;
    public Text stageName;

    public override void Setup(ViewParams viewParams)
    {
        LBL_ZENIE.text = string.Format("x{0}", SingletonMono<DataManager>.I.zeni);
        // Setup can run again on the same instance, so the items are made only once, while the
        // unlock state below is rechecked every time.
        if (fighterList == null)
        {
            // generate
            InitFighterList();
        }

        CheckUnlockData();
    }

    /// <summary>
    /// Index into configBattleMap.records, kept in step with GameManager.map.
    /// </summary>
    private int currentMap;

    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.I.PlayMusic(MusicIndex.ARCADE);
        
        // Reset data
        SingletonMono<GameManager>.I.map = 0;
        // Resetting both together keeps the shown stage name and GameManager.map on record 0.
        currentMap = 0;
        
        // Show stage image, name
        stageName.text = ConfigDataManager.configBattleMap.records[0].name;
        
        OnChooseFighter(0);
        
        SingletonMono<GlobalGUI>.I.loadUIView.EndLoadView();
    }

    private void InitFighterList()
    {
        fighterList = new List<CharacterItem>();

        var numberFighter = ConfigDataManager.configFighter.records.Count;
        for (int i = 0; i < numberFighter; i++)
        {
            var objCharItem = GameObject.Instantiate(characterItem);
            // Parenting the item under the list content lets that layout place it; the scale is
            // reset to one after reparenting.
            objCharItem.transform.SetParent(fighterListContent);
            objCharItem.transform.localScale = Vector3.one;
            var charItem = objCharItem.GetComponent<CharacterItem>();
            fighterList.Add(charItem);
        }
    }

    private void CheckUnlockData()
    {
        var numberFighter = ConfigDataManager.configFighter.records.Count;
        for (int i = 0; i < numberFighter; i++) {
            // A per-iteration copy is needed because a C# for loop shares one i across all
            // iterations, so closures capturing i would all see numberFighter once the loop ends.
            var fighterIndex = i;
            var charItem = fighterList [i];
            // Setup reruns this on each showing, and without clearing, one click would fire once
            // per earlier Setup. Every item is also unhighlighted here, leaving WalkedIn to
            // highlight one.
            charItem.BTN_CHOOSE.onClick.RemoveAllListeners();
            charItem.SetChoosed(false);

            if (SingletonMono<DataManager>.I.IsUnlockCharacter(ConfigDataManager.configFighter.records[i].name))
            {
                charItem.ShowData(ConfigDataManager.configFighter.records[i].image, true);
                charItem.BTN_CHOOSE.onClick.AddListener(() =>
                    {
                        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
                        OnChooseFighter(fighterIndex);
                    });
            }
            else
            {
                charItem.ShowData(ConfigDataManager.configFighter.records[i].image, false);
                charItem.BTN_CHOOSE.onClick.AddListener(() =>
                    {
                        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CHOOSE);
                        var confirmParams = new MessageWithOptionDialogParams();
                        confirmParams.option = "Shop";
                        // Runs when the player picks the Shop option; the switch to the shop
                        // happens inside the loading transition.
                        confirmParams.OnOptionButton = () => {                            
                            SingletonMono<GlobalGUI>.I.loadUIView.StartoadView( ()=> ViewManager.SwitchView(ViewIndex.ShopView));
                        };
                        confirmParams.msg = "This warrior hasn't unlocked!!";

                        DialogManager.Show(DialogIndex.MessageWithOptionDialog, confirmParams);
                    });
            }
        }
    }

    private void OnChooseFighter(int chooseIndex)
    {
        var fighterData = ConfigDataManager.configFighter.records[chooseIndex];
        charImage.sprite = Resources.Load<Sprite>(string.Format("UI/Intro/{0}", fighterData.image));
        // Clearing the old item before setting the new one keeps the pick highlighted when the
        // same index is chosen twice, for example 2 and then 2 again.
        fighterList[currentIndex].SetChoosed(false);
        fighterList[chooseIndex].SetChoosed(true);
        currentIndex = chooseIndex;
    }

    public void OnChangeStage()
    {
        currentMap++;
        // Wraps past the last record: with 3 maps, index 2 becomes 3 and then 0.
        if (currentMap>= ConfigDataManager.configBattleMap.records.Count)
        {
            currentMap = 0;
        }
        
        SingletonMono<GameManager>.I.map = currentMap;
        var mapData = ConfigDataManager.configBattleMap.records[currentMap];
        stageName.text = mapData.name;
        
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
    }

    public void OnFight()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.CLICK);
        
        // OnPlay is called only after the fighter index is stored here.
        SingletonMono<GameManager>.I.player = currentIndex;
        SingletonMono<GameManager>.I.OnPlay();
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.I.PlaySound(MenuSoundIndex.BACK);
        
        SingletonMono<GlobalGUI>.I.loadUIView.StartoadView( ()=> ViewManager.SwitchView(ViewIndex.SelectModeView));
    }

    #region implemented abstract members of View

    public override bool PreWalkIn()
    {
        // Shows the arcade 2D layer before the view moves on screen, then passes on the base
        // result.
        SingletonMono<UI2DManager>.I.ShowUI(UI2DManager.UI2D.ARCADE);
        
        return base.PreWalkIn();
    }
    
    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.I.StopMusic();
    }

    #endregion
}
