/*
 * Drives a skill button's cooldown overlay. OnBtnClick starts a countdown from the configured
 * time, and an outside caller must call OnUpdate every frame to run it down, updating the fill and
 * seconds text until the completion effect plays. IsSkillCool is true during the countdown and
 * blocks a second start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DeformedSteelSpider
{
    public class SkillCd : MonoBehaviour
    {
        [SerializeField] private float _skillCdTime = 8f;
        [SerializeField] private Image _skillCdImage;

        [SerializeField] private Text _skillCdText;

        [SerializeField] private Animator _skillCdCompleteImage;

        public float SkillCdTimer { get; private set; }

        public bool IsSkillCool { get; private set; }

        /// <summary>
        /// Overwrites the serialized references, so the object needs an Image, a child Text and a
        /// child named Effect that has an Animator.
        /// </summary>
        private void Awake()
        {
            _skillCdImage = GetComponent<Image>();
            _skillCdText = transform.GetComponentInChildren<Text>();
            _skillCdCompleteImage = transform.Find("Effect").GetComponent<Animator>();
        }

        public void OnUpdate()
        {
            if (!IsSkillCool)
            {
                return;
            }

            SkillCdTimer -= Time.deltaTime;
            // The fill is the fraction of time left, so 2 seconds left out of 8 gives 0.25.
            _skillCdImage.fillAmount = SkillCdTimer / _skillCdTime;
            _skillCdText.text = SkillCdTimer.ToString("0.0");
            if (!(SkillCdTimer <= 0))
            {
                return;
            }

            _skillCdCompleteImage.Play("SkillBtnEffect");
            _skillCdImage.raycastTarget = false;
            _skillCdText.enabled = false;
            IsSkillCool = false;
        }

        public void OnBtnClick()
        {
            if (IsSkillCool)
            {
                return;
            }

            SkillCdTimer = _skillCdTime;
            _skillCdImage.raycastTarget = true;
            _skillCdImage.fillAmount = 1;
            IsSkillCool = true;
            _skillCdText.enabled = true;
            _skillCdText.text = _skillCdTime.ToString("0.0");
        }

        /// <summary>
        /// Leaves SkillCdTimer unchanged; the next OnBtnClick reloads it.
        /// </summary>
        public void Reset()
        {
            _skillCdImage.fillAmount = 0;
            _skillCdImage.raycastTarget = false;
            _skillCdText.enabled = false;
            IsSkillCool = false;
        }
    }
}
