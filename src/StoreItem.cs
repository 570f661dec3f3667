/*
 * One store slot showing an item's picture and price, with an action button whose job follows the
 * item's state: buy if not owned, equip if owned but not worn, unequip if worn. RefreshInternal
 * chooses that action and the equipped marker from the dressing component, and every purchase or
 * clothing change runs it again. Equip and unequip update the dressing cache, fire a
 * PlayerDressingEvent and ask the owning StoreForm to refresh every slot of the type. Purchases
 * report their result through a tooltip event that the form displays.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityGameFramework.Runtime;
using Button = UnityEngine.UI.Button;

namespace DeformedSteelSpider
{
    public class StoreItem : MonoBehaviour
    {
        [SerializeField] private int _itemId;

        [SerializeField] private Image _itemImage;

        [SerializeField] private Text _coinText;

        [SerializeField] private Button _variableButton;

        [SerializeField] private Text _variableButtonText;

        [SerializeField] private GameObject _dressImage;

        [SerializeField] private Button contentButton;
        
        
        private int needCoin;

        /// <summary>
        /// The action bound to the button for the current state; only RefreshInternal sets it.
        /// </summary>
        private UnityEngine.Events.UnityAction _variableButtonEvent;
        private StoreForm _storeForm;
        private StoreItemType _storeItemType = StoreItemType.None;

        private void Awake()
        {
            _variableButton.onClick.AddListener(OnVariableButtonClick);
            if (contentButton==null)
            {
                // If no content button was serialized, one is found or added on the child at
                // BgImage/ContentImage, which must exist.
                contentButton = transform.Find("BgImage/ContentImage").gameObject.GetOrAddComponent<Button>();
            }
            contentButton.onClick.AddListener(OnTryDressBtnClick);
            _dressImage.SetActive(false);
            RefreshInternal();
        }

        private void OnDestroy()
        {
            _variableButton.onClick.RemoveAllListeners();
        }

        public int GetItemId()
        {
            return _itemId;
        }

        public void SetStoreForm(StoreForm storeForm)
        {
            _storeForm = storeForm;
        }

        public void Refresh(int id, Sprite sprite, int coin, StoreItemType storeItemType)
        {
            // StoreForm calls this once the sprite is ready; it then works out the button state
            // again for the new id and type.
            _itemId = id;
            _itemImage.sprite = sprite;
            needCoin = coin;
            _coinText.text = needCoin.ToString();
            _storeItemType = storeItemType;
            RefreshInternal();
        }

        /// <summary>
        /// 刷新数据
        /// </summary>
        public void RefreshInternal()
        {
            // Ownership is read first. The worn state is checked only for owned items, and a type
            // with nothing worn counts as not worn.
            var userBuy = GameEntry.Dressing.HasDress(_itemId);
            var isDress = false;
            if (!userBuy)
            {
                _variableButtonEvent = OnBuy;
                _variableButtonText.text = "购买";
            }
            else
            {
                try
                {
                    if (GameEntry.Dressing.HasDressing(_storeItemType))
                    {
                        isDress = _itemId == GameEntry.Dressing.GetCurrentDressingItem(_storeItemType);
                    }

                    if (!isDress)
                    {
                        _variableButtonEvent = OnDress;
                        _variableButtonText.text = "装备";
                    }
                    else
                    {
                        _variableButtonEvent = OnDressDown;
                        _variableButtonText.text = "卸下";
                    }
                }
                catch (Exception exception)
                {
                    // If a dressing query throws, the warning is logged, the button keeps its
                    // previous action and the marker is hidden.
                    GameFramework.Log.Warning(exception.Message);
                }
            }


            if (_dressImage != null)
            {
                _dressImage.SetActive(isDress);
            }
            else
            {
                GameFramework.Log.Warning("{0}的【已装备】图标不存在.", _itemId);
            }
        }

        public void OnVariableButtonClick()
        {
            GameEntry.Sound.PlayUISound(1);
            _variableButtonEvent?.Invoke();
        }

        /// <summary>
        /// 试穿按钮事件
        /// </summary>
        private void OnTryDressBtnClick()
        {
            GameEntry.Sound.PlayUISound(1);
            //如果已经有了装扮或在试穿状态下则变为穿戴
            if (GameEntry.Dressing.HasDress(_itemId))
            {
                // Owned items skip the try-on event and go through OnDress.
                OnDress();
                return;
            }

            //获得一次性事件的引用
            PlayerDressingEvent dressingEvent = GameFramework.ReferencePool.Acquire<PlayerDressingEvent>();
            // Only an event is fired here; ownership and the saved dressing stay unchanged.
            dressingEvent.Fill(_itemId, _storeItemType, true);
            GameEntry.Event.Fire(this, dressingEvent);
        }


        /// <summary>
        /// 购买事件
        /// </summary>
        private void OnBuy()
        {
            // Buying at exactly the price succeeds, so 100 coins for a 100-coin item leaves 0.
            // Coins are deducted before ownership is recorded, and the final refresh turns the
            // button into equip.
            if (GameEntry.Coin.CoinCount >= needCoin)
            {
                //标记金币增加或减少数量
                GameEntry.Coin.ReduceCoin(needCoin);
                //发消息后监听该消息进行弹窗
                SendBuyResultEvent("购买成功");
                //更新玩家着装缓存信息
                GameEntry.Dressing.UpdatePlayerDressCacheInfo(_itemId, true);
                RefreshInternal();
            }
            else
            {
                SendBuyResultEvent("购买失败，请确认金币足以购买本商品后再购买！");
            }
        }

        /// <summary>
        /// 装备物品
        /// </summary>
        private void OnDress()
        {
            // Takes off the slot currently worn for this type first, so its unequip event fires
            // before this item's equip event. If this item is already the worn one, that step is
            // skipped.
            var storeItem = _storeForm.GetStoreItem(GameEntry.Dressing.GetCurrentDressingItem(_storeItemType));
            if (storeItem != null && storeItem._itemId != _itemId)
            {
                storeItem.OnDressDown();
            }

            GameFramework.Log.Info("穿戴{0}成功", _itemId);
            GameEntry.Dressing.UpdatePlayerDressingCacheInfo(_storeItemType, _itemId);
            _storeForm.RefreshStoreItems(_storeItemType);
            //获得一次性事件的引用
            PlayerDressingEvent dressingEvent = GameFramework.ReferencePool.Acquire<PlayerDressingEvent>();
            dressingEvent.Fill(_itemId, _storeItemType, true);
            GameEntry.Event.Fire(this, dressingEvent);
            RefreshInternal();
        }

        /// <summary>
        /// 卸下物品
        /// </summary>
        private void OnDressDown()
        {
            //获得一次性事件的引用
            PlayerDressingEvent dressingEvent = GameFramework.ReferencePool.Acquire<PlayerDressingEvent>();
            dressingEvent.Fill(_itemId, _storeItemType, false);
            GameEntry.Event.Fire(this, dressingEvent);
            
            // The worn item falls back to the lowest id the dressing component reports for this
            // type, and then every slot is refreshed.
            GameEntry.Dressing.UpdatePlayerDressingCacheInfo(_storeItemType,
                GameEntry.Dressing.GetMinIdByTableType(_storeItemType));
            _storeForm.RefreshStoreItems(_storeItemType);
            RefreshInternal();
        }


        /// <summary>
        /// 弹窗提示购买结果事件
        /// </summary>
        private void SendBuyResultEvent(string message)
        {
            // StoreForm.OnOpenTooltipFormEvent receives this event and shows the message in its
            // popup.
            OpenTooltipFormEvent tooltipFormEvent = GameFramework.ReferencePool.Acquire<OpenTooltipFormEvent>();
            tooltipFormEvent.Fill(message);
            GameEntry.Event.Fire(this, tooltipFormEvent);
        }
    }
}
