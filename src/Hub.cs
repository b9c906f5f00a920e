/*
 * Shows one fighter's HUD: the avatar by sprite or by name under Resources/UI/InGameAvatar, HP as
 * an image fill fraction, and ki as a whole percent.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hub : MonoBehaviour
{
    public Image IMG_AVATAR;
    public Image IMG_HP;
    public Text TXT_KI;

    public void SetAvatar(string image)
    {
        IMG_AVATAR.sprite = Resources.Load<Sprite> (string.Format("UI/InGameAvatar/{0}", image));
    }

    public void SetHp(float hp_)
    {
        IMG_HP.fillAmount = hp_;
    }
    
    public void SetKi(float ki_)
    {
        // Ki is truncated, so 99.9 shows as "99%".
        TXT_KI.text = string.Format("{0}%", (int) ki_);
    }

    public void SetAvatar(Sprite spr)
    {
        IMG_AVATAR.sprite = spr;
    }
}
