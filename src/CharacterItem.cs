/*
 * One entry in the fighter list: a button with an avatar and a background, whose sprite marks
 * selection and whose grayscale material marks a locked fighter.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterItem : MonoBehaviour
{
    public Sprite SPR_ACTIVE;
    public Sprite SPR_NORMAL;
    public Sprite SPR_UNKNOW;
    public Button BTN_CHOOSE;

    public Image IMG_BG;
    public Image IMG_AVATAR;

    public void ShowData(string image, bool isUnlocked)
    {
        // Avatars are loaded from Resources under UI/MenuAvatar by image name.
        IMG_AVATAR.sprite = Resources.Load<Sprite>(string.Format("UI/MenuAvatar/{0}", image));
        IMG_AVATAR.gameObject.SetActive(true);
        if (isUnlocked)
        {
            // A null material puts both images back on the default UI material, which undoes the
            // grayscale.
            IMG_AVATAR.material = null;
            IMG_BG.material = null;
        }
        else
        {
            IMG_AVATAR.material = SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
            IMG_BG.material = SingletonMono<GlobalGUI>.I.GrayscaleMaterial;
        }
    }

    public void ShowLock()
    {
        IMG_AVATAR.gameObject.SetActive(false);
        // SetChoosed later replaces this background sprite, and ShowData shows the avatar again.
        IMG_BG.sprite = SPR_UNKNOW;
    }

    public void SetChoosed(bool isChoosed)
    {
        if (isChoosed)
        {
            IMG_BG.sprite = SPR_ACTIVE;
        }
        else
        {
            IMG_BG.sprite = SPR_NORMAL;
        }
    }
}
