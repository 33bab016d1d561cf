/*
 * Settings panel. On each opening it redraws the music, sound and notice toggle pairs and prepares
 * the Facebook button. If the login reward has already been taken, the button shows the cached or
 * downloaded profile picture. Otherwise it logs in, grants 300 gold once and then fetches the
 * picture. Other handlers open the rating, how-to-play and mail views, flip the audio switches in
 * AudioManager, open the legal pages and close the panel.
 */
using DG.Tweening;
using Framework.Tools;
using System;
using Framework;
using Framework.Audio;
using ThirdParty.Debug;
using UnityEngine;
using UnityEngine.UI;
using WordTown.Manager;
using WordTown.UI;
using WordTown.UIController;
using ThirdParty.FbAPI;
using System.IO;
using WordTown;

public class UISet : UiBase
{
    /// <summary>
    /// Passed to Uri.parse in OpenMail and set as the data of the mail intent.
    /// </summary>
    private const string EMAIL_ADDRESS = "mailto:support@puzzleapp.example";

    public GameObject musicOnButton;
    public GameObject musicOffButton;
    public GameObject soundOnButton;
    public GameObject soundOffButton;
    public GameObject noticeOnButton;
    public GameObject noticeOffButton;

    private Button HowToPlayBtn;
    private bool isFbListened;

    public UISet()
    {
    }

    protected override void OnInitUI()
    {

        // The path lookup runs once, when the UI is initialised. Renaming the hierarchy makes Find
        // return null, and GetComponent then throws.
        HowToPlayBtn = transform.Find("Panel/Middle/HowToPlay").GetComponent<Button>();
        HowToPlayBtn.onClick.AddListener(() =>
        {
            UiController.Instance.OpenUI(UiName.UI_HowToPlay_S);
        });

    }

    protected override void OnWillOpenUI()
    {
        Button fbBtn = transform.Find("Panel/Middle/FaceBook").GetComponent<Button>();
        Image fbImg = transform.Find("Panel/Middle/FaceBook/Icon").GetComponent<Image>();
        string filePath = Application.persistentDataPath + "/FbPic.jpg";
        // The flag reads true until the login reward is granted. False therefore means a login has
        // already succeeded, so the picture can be shown.
        if (!DataManager.Instance.GetBool(PrefsKey.IS_FB_REWARD_S, true))
        {
            // Texture2D.LoadImage decodes both PNG and JPG data. The PNG bytes written below
            // therefore load back even though the file is named .jpg.
            if (File.Exists(filePath))
            {
                Texture2D tex = new Texture2D(ConfigData.FB_AVATAR_WIDTH_I, ConfigData.FB_AVATAR_HEIGHT_I);
                tex.LoadImage(File.ReadAllBytes(filePath));
                // LoadImage resizes the texture to the stored image, and Sprite.Create needs this
                // rect to lie inside that texture. A pivot of Vector2.zero is the bottom-left
                // corner.
                fbImg.sprite = Sprite.Create(tex, new Rect(0, 0, ConfigData.FB_AVATAR_WIDTH_I, ConfigData.FB_AVATAR_HEIGHT_I), Vector2.zero);
                // Disabling the Button component stops its clicks, so no further login can start
                // from it.
                fbBtn.enabled = false;
            }
            else
            {
                // No cached file exists, so the picture is downloaded, shown and written to the
                // cache, and the button is then disabled.
                FbManager.Instance.GetFbPicture(ConfigData.FB_AVATAR_WIDTH_I, ConfigData.FB_AVATAR_HEIGHT_I, (InTexture) =>
                {
                    fbImg.sprite = Sprite.Create(InTexture, new Rect(0, 0, ConfigData.FB_AVATAR_WIDTH_I, ConfigData.FB_AVATAR_HEIGHT_I), Vector2.zero);
                    File.WriteAllBytes(Application.persistentDataPath + "/FbPic.jpg", InTexture.EncodeToPNG());
                    fbBtn.enabled = false;
                });
            }
        }
        else if (!isFbListened)
        {
            // The listener is added once per view, so repeated openings do not stack handlers.
            isFbListened = true;
            fbBtn.onClick.AddListener(() =>
            {
                FbManager.Instance.Login((InFbToken) =>
                {
                    // A null or empty token ends the flow with only a log line.
                    if (string.IsNullOrEmpty(InFbToken))
                    {
                        Log.Info("[Login]    Connect facebook failed.");
                        return;
                    }
                    // The 300 gold is granted only while the flag is still true, and the flag is
                    // cleared right after. Repeated logins therefore pay the reward once.
                    if (DataManager.Instance.GetBool(PrefsKey.IS_FB_REWARD_S, true))
                    {
                        UiGameReward rewardUI = UiController.Instance.OpenUI(UiName.UI_GAME_REWARD_S) as UiGameReward;
                        rewardUI.Init(ConfigData.GOLD_ID,300, PropFrom.FbLogin);
                        DataManager.Instance.SetBool(PrefsKey.IS_FB_REWARD_S, false);
                    }
                    

                    FbManager.Instance.GetFbPicture(ConfigData.FB_AVATAR_WIDTH_I, ConfigData.FB_AVATAR_HEIGHT_I, (InTexture) =>
                    {
                        fbImg.sprite = Sprite.Create(InTexture, new Rect(0, 0, ConfigData.FB_AVATAR_WIDTH_I, ConfigData.FB_AVATAR_HEIGHT_I), Vector2.zero);
                        File.WriteAllBytes(Application.persistentDataPath + "/FbPic.jpg", InTexture.EncodeToPNG());
                        fbBtn.enabled = false;
                    });
                });

            });
        }

        // Toggles are redrawn from AudioManager on every opening. The notice toggle always opens
        // in the off state.
        SetMusicSwitchState(AudioManager.Instance.MusicSwitch);
        SetSoundSwitchState(AudioManager.Instance.SoundSwitch);
        SetNoticeSwitchState(false);
    }

    protected override void OnUiOpened()
    {
		
    }

    protected override void OnUiClosed()
    {
		
    }

    /// <summary>
    /// Each toggle is a pair of objects, and exactly one of the two is active.
    /// </summary>
    private void SetMusicSwitchState(bool InOpen)
    {
        musicOnButton.SetActive(InOpen);
        musicOffButton.SetActive(!InOpen);
    }

    private void SetSoundSwitchState(bool InOpen)
    {
        soundOnButton.SetActive(InOpen);
        soundOffButton.SetActive(!InOpen);
    }

    private void SetNoticeSwitchState(bool InOpen)
    {
        noticeOnButton.SetActive(InOpen);
        noticeOffButton.SetActive(!InOpen);
    }

    public void OnClickRate()
    {
        UiController.Instance.OpenUI(UiName.UI_RATE_S);
    }

    public void OnClickTalkToUs()
    {
        OpenMail();
    }

    /// <summary>
    /// Builds an Android ACTION_SENDTO intent through JNI. The mailto address is its data and the
    /// subject ends in the app version. The intent is started from Unity's current activity. These
    /// AndroidJavaClass calls need an Android player.
    /// </summary>
    public static void OpenMail()
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intent = new AndroidJavaObject("android.content.Intent");

        intent.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SENDTO"));
        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uri = uriClass.CallStatic<AndroidJavaObject>("parse", EMAIL_ADDRESS);

        intent.Call<AndroidJavaObject>("setData", uri);
        intent.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Word Popy_Andorid_" + Application.version);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");

        currentActivity.Call("startActivity", intent);

    }

    public void OnClickFacebook()
    {
    }

    /// <summary>
    /// Stores the choice in AudioManager first, then redraws the toggle pair.
    /// </summary>
    public void SwitchMusic(bool InOpen)
    {
        AudioManager.Instance.MusicSwitch = InOpen;
        SetMusicSwitchState(InOpen);
    }

    public void SwitchSound(bool InOpen)
    {
        AudioManager.Instance.SoundSwitch = InOpen;
        SetSoundSwitchState(InOpen);
    }

    /// <summary>
    /// Only redraws the toggle and stores nothing, so the next opening shows it off again.
    /// </summary>
    public void SwitchNotice(bool InOpen)
    {
        SetNoticeSwitchState(InOpen);
    }

    /// <summary>
    /// Opens the privacy policy page through Application.OpenURL.
    /// </summary>
    public void OnPrivacyPolicyBtnClicked()
    {
        Application.OpenURL("https://puzzleapp.example/privacy-policy");
    }
    
    public void OnTermsOfServiceBtnClicked()
    {
        Application.OpenURL("https://puzzleapp.example/terms-of-service");
    }

    /// <summary>
    /// Closes this panel through UiController, using its name key.
    /// </summary>
    public void OnCloseBtnClicked()
    {
        UiController.Instance.CloseUI(UiName.UI_SET_S, true);
    }
}
