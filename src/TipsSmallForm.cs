/*
 * A smaller prompt like TipsForm but without a settable cancel label. Refresh sets the message,
 * the confirm label and optional callbacks, and each button plays a sound, runs its callback and
 * closes the form.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DeformedSteelSpider
{
    public class TipsSmallForm : UGuiForm
    {
        private UnityAction _cancelBtnEvent;
        [SerializeField] private Text _sureButtonText;
        private UnityAction _sureBtnEvent;
        [SerializeField] private Text _tipsText;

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
        /// Null callbacks leave the buttons only closing the form.
        /// </summary>
        public void Refresh(string tips, string sureBtnText = "", UnityAction sureBtnEvent = null, UnityAction cancelBtnEvent = null)
        {
            _sureButtonText.text = sureBtnText;
            _tipsText.text = tips;
            _sureBtnEvent = sureBtnEvent;
            _cancelBtnEvent = cancelBtnEvent;
        }
    }
}
