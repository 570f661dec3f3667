/*
 * Runs the store screen. On open it binds the drag target, subscribes to tooltip and form events,
 * and fills the fixed pool of StoreItem slots from the finery data table. Active slot i gets data
 * row i, and its picture comes from a per-form sprite cache or, if missing, from an asynchronous
 * asset load that then caches it. Slots call back into GetStoreItem and RefreshStoreItems, and
 * their tooltip events reach OnOpenTooltipFormEvent. The coin label is rewritten every update, and
 * closing removes the subscriptions and clears the cache.
 */
using System.Collections;
using System.Collections.Generic;
using GameFramework;
using GameFramework.DataTable;
using GameFramework.Event;
using GameFramework.Resource;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;

namespace DeformedSteelSpider
{
    public class StoreForm : UGuiForm
    {
        [SerializeField] private AbsDragObject dragGameObject;

        [SerializeField] private Toggle FineryToggle;

        [SerializeField] private StoreItem[] storeItems;

        [SerializeField] private Text CoinText;
        [SerializeField] private GameObject Tooltip;
        [SerializeField] private Text TooltipText;
        [SerializeField] private GameObject _addCoinBtn;

        /// <summary>
        /// Sprite cache keyed by sprite name; created in OnOpen and cleared in OnClose.
        /// </summary>
        private Dictionary<string, Sprite> spritesDictionary;

        /// <summary>
        /// Static and shared by every StoreForm. It must be set through SetMenuForm before
        /// OnCloseBtnClick runs, which dereferences it.
        /// </summary>
        private static MenuForm _menuForm;

        /// <summary>
        /// Sets the menu shared by every StoreForm instance; a later call replaces it.
        /// </summary>
        public static void SetMenuForm(MenuForm menuForm)
        {
            _menuForm = menuForm;
        }

        #region 重载

        protected override void OnOpen(object userData)
        {
            base.OnOpen(userData);
            //引用拖动对象
            GameEntry.Dressing.SetDragItem(dragGameObject);
            RegisterGameEvent();
            // Must be created before the toggle refresh below, because SetSprite reads this cache.
            spritesDictionary = new Dictionary<string, Sprite>();
            //注册Toggle事件
            RegisterToggleEvent();
            //Toggle初始化默认选中值
            OnFineryToggleClick(true);
            //初始化商店内容
            RefreshCoinInfo();
            //初始化成员
            for (int i = 0; i < storeItems.Length; i++)
            {
                // Gives every slot the back reference that its equip and unequip actions use.
                storeItems[i].SetStoreForm(this);
            }
        }

        protected override void OnClose(object userData)
        {
            base.OnClose(userData);
            //反注册Toggle事件
            UnRegisterToggleEvent();
            spritesDictionary.Clear();
            UnRegisterGameEvent();
        }

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
            RefreshCoinInfo();
        }

        #endregion

        //通过ID来遍历找到对应的对象
        public StoreItem GetStoreItem(int id)
        {
            // Linear search that returns the first slot whose current id matches, or null.
            // Inactive slots are searched too.
            for (int i = 0; i < storeItems.Length; i++)
            {
                if (storeItems[i].GetItemId() == id)
                {
                    return storeItems[i];
                }
            }

            return null;
        }

        #region 按钮事件

        /// <summary>
        /// 返回按钮事件
        /// </summary>
        public void OnCloseBtnClick()
        {
            // Exits dressing mode and closes this form before showing the menu, and activates the
            // menu only when it is not already active.
            GameEntry.Dressing.Exit();
            Close();
            if (_menuForm.gameObject.activeSelf)
            {
                return;
            }

            _menuForm.gameObject.SetActive(true);
        }

        /// <summary>
        /// 提示弹窗取消按钮 
        /// </summary>
        public void OnTooltipCloseBtnClick()
        {
            Tooltip.SetActive(false);
        }

        /// <summary>
        /// 讲玩家的着装信息更新到游戏缓存
        /// </summary>
        public void OnSaveBtnClick()
        {
            // The popup is shown first, and its text then reflects whether SaveDressInfo reported
            // success.
            Tooltip.SetActive(true);
            if (GameEntry.Dressing.SaveDressInfo())
            {
                TooltipText.text = "保存形象成功！";
            }
            else
            {
                TooltipText.text = "保存形象失败！请确认穿戴装扮都已购买后再试.";
            }
        }

        /// <summary>
        /// 选择装扮按钮
        /// </summary>
        private void OnFineryToggleClick(bool isOn)
        {
            SwitchToggles(isOn, GameEntry.Dressing.FineryTable);
        }

        private void SwitchToggles<T>(bool isOn, IDataTable<T> dataTable) where T : DRStoreItemBase
        {
            // onValueChanged also fires when the toggle is switched off; only the on state
            // refreshes the grid.
            if (!isOn)
            {
                return;
            }

            GameEntry.Sound.PlayUISound(1);
            //设置项目
            SetStoreItemCount(dataTable.Count);
            // The constraint makes T a reference type, so the T[] can be passed as
            // DRStoreItemBase[] through array covariance.
            var itemArray = dataTable.GetAllDataRows();
            RefreshStoreItems(itemArray);
        }

        #endregion

        /// <summary>
        /// 设置子项数量
        /// </summary>
        private void SetStoreItemCount(int count)
        {
            // Activates the first count slots and hides the rest, so 8 slots and 5 rows leave
            // slots 5 to 7 hidden. With more rows than slots, the extra rows get no slot.
            for (int i = 0; i < storeItems.Length; i++)
            {
                if (i < count)
                {
                    storeItems[i].gameObject.SetActive(true);
                }
                else
                {
                    storeItems[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// 设置子项数据
        /// </summary>
        private void RefreshStoreItems(DRStoreItemBase[] drStoreItem)
        {
            // Pairs active slot i with row i. The active slots must be a leading run no longer
            // than the array, which is how SetStoreItemCount leaves them when given the array's
            // length.
            for (int i = 0; i < storeItems.Length; ++i)
            {
                if (storeItems[i].gameObject.activeSelf)
                {
                    StartCoroutine(IeSetSprite(drStoreItem[i], storeItems[i]));
                }
            }
        }

        /// <summary>
        /// 刷新商店内容
        /// </summary>
        /// <param name="storeItemType">商店类型</param>
        public void RefreshStoreItems(StoreItemType storeItemType)
        {
            // Only Finery is handled; any other type leaves the slots unchanged.
            if (storeItemType == StoreItemType.Finery)
            {
                var itemArray = GameEntry.Dressing.FineryTable.GetAllDataRows();
                RefreshStoreItems(itemArray);
                return;
            }
        }

        /// <summary>
        /// 设置图片
        /// </summary>
        private IEnumerator IeSetSprite(DRStoreItemBase drStoreItem, StoreItem storeItem)
        {
            // The code before yield runs inside StartCoroutine, so SetSprite starts at once and
            // the coroutine ends one frame later.
            SetSprite(drStoreItem.SpriteName, storeItem, drStoreItem.Id, drStoreItem.Coin, drStoreItem.StoreItemType);
            yield return null;
        }

        #region 事件注册

        /// <summary>
        /// 注册toggle 事件
        /// </summary>
        private void RegisterToggleEvent()
        {
            FineryToggle.onValueChanged.AddListener(OnFineryToggleClick);
        }

        /// <summary>
        /// 反注册toggle事件
        /// </summary>
        private void UnRegisterToggleEvent()
        {
            FineryToggle.onValueChanged.RemoveListener(OnFineryToggleClick);
        }

        /// <summary>
        /// 广告按钮
        /// </summary>
        public void OnAddCoinBtnClick()
        {
            GameEntry.Ad.ShowRewardedVideoAd("Setting.AddCoin");
            PlayUISound(1);
        }

        /// <summary>
        /// 注册事件
        /// </summary>
        private void RegisterGameEvent()
        {
            GameEntry.Event.Subscribe(OpenTooltipFormEvent.EventId, OnOpenTooltipFormEvent);
            GameEntry.Event.Subscribe(OpenUIFormSuccessEventArgs.EventId, OnOpenUiFormSuccess);
        }

        /// <summary>
        /// 反注册事件
        /// </summary>
        private void UnRegisterGameEvent()
        {
            GameEntry.Event.Unsubscribe(OpenTooltipFormEvent.EventId, OnOpenTooltipFormEvent);
            GameEntry.Event.Unsubscribe(OpenUIFormSuccessEventArgs.EventId, OnOpenUiFormSuccess);
        }

        private void OnOpenUiFormSuccess(object sender, GameEventArgs e)
        {
            OpenUIFormSuccessEventArgs ne = (OpenUIFormSuccessEventArgs)e;
            // Ignores events whose UserData is an object of a type other than this form; events
            // with null UserData pass through.
            if (ne == null || (ne.UserData != null && ne.UserData.GetType() != this.GetType()))
            {
                return;
            }

            if (ne.UIForm.Logic.GetType() == typeof(TipsForm))
            {
                var form = (TipsForm)ne.UIForm.Logic;
            }
        }

        /// <summary>
        /// 处理弹出提示窗口事件
        /// </summary>
        private void OnOpenTooltipFormEvent(object sender, GameEventArgs e)
        {
            var ne = (OpenTooltipFormEvent)e;
            if (ne == null)
            {
                return;
            }

            // Shows the popup with the event text, such as a purchase result sent by a StoreItem.
            Tooltip.SetActive(true);
            TooltipText.text = ne.TooltipString;
        }

        #endregion

        #region 图片

        /// <summary>
        /// 添加图片
        /// </summary>
        private void AddSprite(string spriteName, Sprite sprite)
        {
            // A repeated name keeps the first sprite and only logs. This happens when two slots
            // load the same uncached sprite before either load finishes.
            if (!spritesDictionary.ContainsKey(spriteName))
            {
                spritesDictionary.Add(spriteName, sprite);
            }
            else
            {
                GameFramework.Log.Info("已经含有{0}的Sprite", spriteName);
            }
        }

        private bool HasSprite(string spriteName)
        {
            return spritesDictionary.ContainsKey(spriteName);
        }

        private Sprite GetSprite(string spriteName)
        {
            // The indexer throws for a missing name, so callers check HasSprite first.
            return spritesDictionary[spriteName];
        }

        /// <summary>
        /// 设置Item图
        /// </summary>
        private void SetSprite(string spriteName, StoreItem storeItem, int id, int coin, StoreItemType storeItemType)
        {
            // A cached sprite refreshes the slot at once. Otherwise the texture is loaded
            // asynchronously, wrapped in a sprite that covers the whole texture with a centred
            // pivot, applied to the slot, and then cached. An asset that is not a Texture2D, or a
            // failed sprite creation, only logs and leaves the slot unchanged.
            if (HasSprite(spriteName))
            {
                storeItem.Refresh(id, GetSprite(spriteName), coin, storeItemType);
            }
            else
            {
                GameEntry.Resource.LoadAsset(AssetUtility.GetUISpriteAsset(spriteName),
                    new LoadAssetCallbacks((assetName, asset, duration, userData) =>
                    {
                        var texture = asset as Texture2D;
                        if (texture)
                        {
                            var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.one * .5f);
                            if (sprite)
                            {
                                storeItem.Refresh(id, sprite, coin, storeItemType);
                                AddSprite(spriteName, sprite);
                            }
                            else
                            {
                                GameFramework.Log.Warning("加载Sprite失败");
                            }
                        }
                        else
                        {
                            GameFramework.Log.Warning("加载图片失败");
                        }
                    }));
            }
        }

        /// <summary>
        /// 刷新当前金币数量
        /// </summary>
        private void RefreshCoinInfo()
        {
            // Called from OnOpen and every OnUpdate, so coin changes show up within a frame.
            CoinText.text = GameEntry.Coin.CoinCount.ToString();
        }

        #endregion
    }
}
