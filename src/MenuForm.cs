/*
 * Drives the main menu form: it passes the ProcedureMenu received as userData on to the level
 * form, or back to the procedure to start a game, and adapts the title, tips and video badges to
 * the current platform. Survival mode is gated by the "Setting.IsUnlock" setting. While it is
 * false, a rewarded video is requested and a handler for the unlock event is attached; that
 * handler enters survival and detaches itself. OnOpen listens for form-open events, so a TipsForm
 * opened with this form as userData is filled with the unlock prompt. A three-step gift panel
 * keeps its position in currentGiftId, from 1 to 3, and moves it forward on open or close.
 */
using GameFramework.Event;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using GameFramework;
using System;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    public class MenuForm : UGuiForm
    {
        /// <summary>
        /// 背景音乐和静音图标
        /// </summary>
        public Sprite[] Sprites;
        /// <summary>
        /// Shows Sprites[0] while music plays and Sprites[1] when muted. isPlayMusic starts true,
        /// so the first click mutes.
        /// </summary>
        public Image MusicImage;
        private bool isPlayMusic = true;

        //ProcedureMenu对象实例
        private ProcedureMenu procedureMenu;

        /// <summary>
        /// 退出游戏按钮
        /// </summary>
        public GameObject ExitGameBtn;

        /// <summary>
        /// ChangeUi picks this sprite from _titleSprites by a platform-based index.
        /// </summary>
        [SerializeField] 
        private Image _titleImage;
        [SerializeField]
        [Tooltip("0-钢铁蜘蛛，1-太空旅行记")]
        private Sprite[] _titleSprites;
        /// <summary>
        /// OnOpen makes this button visible only on the Oppo platform.
        /// </summary>
        [SerializeField]
        private GameObject _moreGameBtn;
        /// <summary>
        /// Visible on Oppo only while survival is still locked, and hidden again once the video is
        /// requested or the panel is closed.
        /// </summary>
        [SerializeField]
        private GameObject _tips;

        /// <summary>
        /// ShowVideoIcon toggles all of these badges together.
        /// </summary>
        [SerializeField]
        private GameObject[] _videoIcons;

        [SerializeField] private GameObject GiftsGo;
        [SerializeField] private Image giftContentImage;
        [SerializeField] private Sprite[] giftSprites;
        [SerializeField] private Text giftText;
        [SerializeField] private GameObject startGiftsGo;
        /// <summary>
        /// Indexed by currentGiftId - 1 in parallel with giftSprites, so both arrays need at least
        /// three entries.
        /// </summary>
        private string[] giftTooltips = new string[] {"惊雷斩", "雷霆万钧", "装甲变身"};
        /// <summary>
        /// Holds a 1-based gift position from 1 to 3. ShowGift reads array index currentGiftId - 1.
        /// </summary>
        private int currentGiftId = 1;

        /// <summary>
        /// 界面初始化时执行
        /// </summary>
        protected override void OnInit(object userData)
        {
            base.OnInit(userData);
            // The platform title is applied once at init, not on every open.
            CheckAppVersion();
            
            //UI变化以适配平台
            ChangeUi(GameEntry.Platform.CurrentPlatformType);
        }

        /// <summary>
        /// 界面打开时执行
        /// </summary>
        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            //记录ProceduerMenu对象实例
            procedureMenu = (ProcedureMenu)userData;

            // An interstitial is requested on every open of the menu.
            GameEntry.Ad.ShowInterstitialAd();

            // This is paired with the Unsubscribe in OnClose. Without that pairing the handler
            // would keep reacting to form-open events after the menu closes.
            GameEntry.Event.Subscribe(OpenUIFormSuccessEventArgs.EventId, OnOpenUiFormSuccess);

            _moreGameBtn.SetActive(GameEntry.Platform.CurrentPlatformType == PlatformType.Oppo);

            if (GameEntry.Platform.CurrentPlatformType == PlatformType.Oppo)
            {
                RefreshTips();
            }

            // Hands this instance to StoreForm on every open.
            StoreForm.SetMenuForm(this);
        }

        /// <summary>
        /// 界面关闭时执行
        /// </summary>
        protected override void OnClose(object userData)
        {
            base.OnClose(userData);
            //释放ProcedureMenu对象实例，防止内存泄漏
            procedureMenu = null;
            GameEntry.Event.Unsubscribe(OpenUIFormSuccessEventArgs.EventId, OnOpenUiFormSuccess);
            // A video still pending must not unlock into a closed menu.
            UnsubscribeUnlockSurvivalGame();
        }

        /// <summary>
        /// 开始游戏按钮点击时调用
        /// </summary>
        public void OnStartGameBtnClick()
        {
            // The mode is stored on the procedure before the same procedure is handed to LevelForm
            // as userData.
            procedureMenu.SetCurrentGameMode(GameMode.Simple);
            GameEntry.UI.OpenUIForm(UIFormId.LevelForm, procedureMenu);
            Close(true);
        }

        public void OnSurvivalGameBtnClick()
        {
            // Players who have unlocked survival go straight in, without the video.
            if (IsUnlockSurvivalGame())
            {
                EnterSurvivalGame();
                return;
            }
            // The handler is attached right after the request. Whatever raises
            // EventUnlockSurvivalGameArgs then triggers OnUnlockSurvivalGame.
            GameEntry.Ad.ShowRewardedVideoAd("UnlockSurvivalGame");
            SubscribeUnlockSurvivalGame();
        }

        /// <summary>
        /// The handler is removed in EnterSurvivalGame, or in OnClose. It is subscribed once
        /// however often the video is asked for.
        /// </summary>
        private void SubscribeUnlockSurvivalGame()
        {
            // Check prevents a double subscription, which would run EnterSurvivalGame twice for a
            // single event.
            if (!GameEntry.Event.Check(EventUnlockSurvivalGameArgs.EventId, OnUnlockSurvivalGame))
            {
                GameEntry.Event.Subscribe(EventUnlockSurvivalGameArgs.EventId, OnUnlockSurvivalGame);
            }
        }

        /// <summary>
        /// Unlocked players enter survival without ever subscribing, so the handler is removed only
        /// if it is there.
        /// </summary>
        private void UnsubscribeUnlockSurvivalGame()
        {
            if (GameEntry.Event.Check(EventUnlockSurvivalGameArgs.EventId, OnUnlockSurvivalGame))
            {
                GameEntry.Event.Unsubscribe(EventUnlockSurvivalGameArgs.EventId, OnUnlockSurvivalGame);
            }
        }

        private void OnUnlockSurvivalGame(object sender, GameEventArgs e)
        {
            EventUnlockSurvivalGameArgs Msg = (EventUnlockSurvivalGameArgs)e;
            if (Msg == null)
            {
                Log.Info("MainToMeunArgs的参数为空");
                return;
            }

            // EnterSurvivalGame also removes this handler, so one unlock event starts only one
            // game.
            EnterSurvivalGame();
        }

        public void OnStoreBtnClick()
        {
            GameEntry.Ad.ShowInterstitialAd();

            PlayUISound(1);

            GameEntry.Dressing.Enter();
            // The menu is hidden instead of closed, so procedureMenu and the event subscriptions
            // stay in place.
            this.gameObject.SetActive(false);
        }
        /// <summary>
        /// 游戏退出按钮点击时调用
        /// </summary>
        public void OnExitGameBtnClick()
        {
            if (GameEntry.Ad.AllowUnityQuit)
            {
                GameEntry.Ad.Quit();
            }
            else
            {
                GameEntry.Ad.Quit();
            }
        }

        /// <summary>
        /// 背景音乐按钮点击时调用
        /// </summary>
        public void OnMusicBtnClick()
        {
            // The "Sound" group volume follows the same toggle (1 or 0), so sound effects are
            // muted together with the music.
            isPlayMusic = !isPlayMusic;
            if (isPlayMusic)
            {
                GameEntry.Sound.PlayMusic(1);
                GameEntry.Sound.SetVolume("Sound", 1f);
                MusicImage.sprite = Sprites[0];
            }
            else
            {
                GameEntry.Sound.StopMusic();
                GameEntry.Sound.SetVolume("Sound", 0f);
                MusicImage.sprite = Sprites[1];
            }
        }

        public void OnEnterSurvivalGameBtnClick()
        {
            PlayUISound(1);
            // Follows the same locked path as OnSurvivalGameBtnClick, but starts from the tips
            // panel, which is then hidden.
            GameEntry.Ad.ShowRewardedVideoAd("UnlockSurvivalGame");
            SubscribeUnlockSurvivalGame();
            _tips.SetActive(false);
        }

        public void OnTipsBtnCloseClick()
        {
            PlayUISound(1);
            _tips.SetActive(false);
        }

        public void OnPrivacypolicy()
        {
            GameEntry.Ad.PrivacyPolicy();
        }

        public void Oncontactservice()
        {
            GameEntry.Ad.ContactCustomerService();
        }

        private void OnOpenUiFormSuccess(object sender, GameEventArgs e)
        {
            OpenUIFormSuccessEventArgs Msg = (OpenUIFormSuccessEventArgs)e;
            // This event fires for every form that opens. Only a form opened with an instance of
            // this class as userData gets past this check.
            if (Msg == null || Msg.UserData == null || Msg.UserData.GetType() != GetType())
            {
                return;
            }

            UnityAction action1 = () =>
            {
                // The confirm action plays the unlock video, listens for the unlock and hides the
                // tips. The cancel action is null.
                GameEntry.Ad.ShowRewardedVideoAd("UnlockSurvivalGame");
                SubscribeUnlockSurvivalGame();
                _tips.SetActive(false);
            };

            // The type comparison is exact, so only a TipsForm itself receives the prompt and the
            // confirm action.
            if (Msg.UIForm.Logic.GetType() == typeof(TipsForm))
            {
                ((TipsForm) Msg.UIForm.Logic).Refresh("生存模式还未解锁，观看视频后解锁该模式(观看后永久解锁哦~)",
                    "确认观看", action1, "无需解锁", null);
            }
        }

        private void RefreshTips()
        {
            // The tips panel is visible exactly when survival is locked.
            _tips.SetActive(!IsUnlockSurvivalGame());
        }

        private bool IsUnlockSurvivalGame()
        {
            // Returns false when the key has never been set.
            return GameEntry.Setting.GetBool("Setting.IsUnlock", false);
        }

        /// <summary>
        /// A locked player gets a TipsForm with this form as userData, which OnOpenUiFormSuccess
        /// then fills with the video prompt.
        /// </summary>
        private void SurvivalGameBtnClickProcess()
        {
            //玩家点击生存模式按钮 
            if (IsUnlockSurvivalGame())
            {
                EnterSurvivalGame();
            }
            else
            {
                GameEntry.UI.OpenUIForm(UIFormId.TipsForm, this);
            }
        }

        private void EnterSurvivalGame()
        {
            // The mode is set before StartGame so the procedure starts in Survival.
            procedureMenu.SetCurrentGameMode(GameMode.Survival);

            //跳转到游戏界面
            procedureMenu.StartGame();
            // Unsubscribes before closing. OnClose calls this again, but the Check inside makes
            // the second call do nothing.
            UnsubscribeUnlockSurvivalGame();
            Close(true);
        }

        /// <summary>
        /// On Oppo, badges show only on free-app builds while survival is locked. On other
        /// platforms the badges stay hidden, and if HuaWei ads are allowed an interstitial plays
        /// and a locked player is sent the TipsForm prompt.
        /// </summary>
        public void RefreshVideoIcon()
        {
            if (GameEntry.Platform.CurrentPlatformType == PlatformType.Oppo)
            {
                if (GameEntry.Ad.IsFreeApp)
                {
                    if (IsUnlockSurvivalGame())
                    {
                        ShowVideoIcon(false);
                    }
                    else
                    {
                        Log.Info("白包，未解锁，显示视频角标");
                        ShowVideoIcon(true);
                    }
                }
                else
                {
                    ShowVideoIcon(false);
                }
            }
            else
            {
                ShowVideoIcon(false);
                if (GameEntry.Platform.AllowPlayPlatformAd(PlatformType.HuaWei))
                {
                    GameEntry.Ad.ShowInterstitialAd();
                    if (!this.IsUnlockSurvivalGame())
                    {
                        GameEntry.UI.OpenUIForm(UIFormId.TipsForm, this);
                    }
                }
            }
        }

        private void ChangeUi(PlatformType platformType)
        {
            // Every platform except HuaWei and Honor, Vivo included, keeps index 0.
            var titleIndex = 0;
            switch (platformType)
            {
                case PlatformType.Vivo:
                    titleIndex = 0;
                    break;
                case PlatformType.HuaWei:
                case PlatformType.Honor:
                    titleIndex = 1;
                    break;
            }

            _titleImage.sprite = _titleSprites[titleIndex];
            
        }

        private void ShowVideoIcon(bool show)
        {
            for (int i = 0; i < _videoIcons.Length; i++)
            {
                _videoIcons[i].SetActive(show);
            }
        }

        private void CheckAppVersion()
        {
        }

        public void OnCloseGiftBtnClick()
        {
            // Closing the third gift hides the panel. Closing an earlier gift skips to the next
            // one without requesting a reward.
            if (currentGiftId == 3)
            {
                GiftsGo.SetActive(false);
            }
            else if (currentGiftId < 3)
            {
                OpenGift();
            }

            // An interstitial is requested after every close, whichever gift was shown.
            GameEntry.Ad.ShowInterstitialAd();
        }

        public void OnOpenGiftPackageBtnClick()
        {
            // The reward key is chosen from the current gift before OpenGift advances it. For
            // example, at currentGiftId 2 the video is requested with "Setting.Skill2" and the
            // panel moves on to gift 3.
            var prefsKey = "Setting.Skill1";
            switch (currentGiftId)
            {
                case 1:
                    prefsKey = "Setting.Skill1";
                    break;
                case 2:
                    prefsKey = "Setting.Skill2";
                    break;
                case 3:
                    prefsKey = "Setting.Deformation";
                    break;
            }

            OpenGift();

            GameEntry.Ad.ShowRewardedVideoAd(prefsKey);
        }

        private void OpenGift()
        {
            // At gift 3 the panel is hidden and the id is left unchanged. Ids above 3 change
            // nothing.
            if (currentGiftId == 3)
            {
                GiftsGo.SetActive(false);
            }
            else if (currentGiftId < 3)
            {
                // For example, 1 becomes 2, and ShowGift then displays giftTooltips[1] and
                // giftSprites[1].
                currentGiftId += 1;
                ShowGift(currentGiftId);
            }
        }

        private void ShowGift(int giftId)
        {
            // The id is stored here too, so a caller can jump to any gift directly.
            currentGiftId = giftId;

            giftText.text = giftTooltips[currentGiftId - 1];
            giftContentImage.sprite = giftSprites[currentGiftId - 1];
        }

        public void OnStartGiftBtnClick()
        {
            startGiftsGo.SetActive(false);
            // Every press of the start button restarts the sequence at the first gift.
            currentGiftId = 1;
            GiftsGo.SetActive(true);
            ShowGift(currentGiftId);
        }
    }
}
