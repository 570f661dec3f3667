/*
 * A two-button prompt. Refresh sets the message, both button labels and optional callbacks. Each
 * button plays a UI sound, runs its callback if one is set and closes the form, with cancel
 * passing true to Close.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DeformedSteelSpider
{
    public class TipsForm : UGuiForm
    {
        private UnityAction _cancelBtnEvent;

        [SerializeField] private Text _cancelButtonText;
        [SerializeField] private Text _sureButtonText;
        private UnityAction _sureBtnEvent;
        [SerializeField] private Text _tipsText;

        protected override void OnUpdate(float elapseSeconds, float realElapseSeconds)
        {
            base.OnUpdate(elapseSeconds, realElapseSeconds);
        }

        public void OnSureBtnClick()
        {
            PlayUISound(1);
            _sureBtnEvent?.Invoke();
            Close();
        }

        public void OnCancelBtnClick()
        {
            PlayUISound(1);
            _cancelBtnEvent?.Invoke();
            Close(true);
        }

        /// <summary>
        /// Null callbacks make the buttons only close the form; calling Refresh again replaces both
        /// callbacks.
        /// </summary>
        public void Refresh(string tips, string sureBtnText = "确认观看", UnityAction sureBtnEvent = null, string cancelBtnText = "无需解锁", UnityAction cancelBtnEvent = null)
        {
            _sureButtonText.text = sureBtnText;
            _tipsText.text = tips;
            _sureBtnEvent = sureBtnEvent;
            _cancelBtnEvent = cancelBtnEvent;
            _cancelButtonText.text = cancelBtnText;
        }
    }
}
