/*
 * Binds one skill button: SetData stores the skill, loads its icon, hooks the click and, for a
 * group, pulls one pooled button per listed skill, fills it through SetData with no callback and
 * reports the filled set once every load has returned. A click hands the skill to SkillController
 * by its type. Cooldown stamps an end time that Update counts down on the label each frame,
 * calling the completion callback once when it runs out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    /// <summary>
    /// One skill button of the skill bar. A button whose data lists further skills reports their
    /// buttons, by skill id, through the callback given to SetData.
    /// </summary>
    public class BCItemSkillController : MonoBehaviour
    {
        public Image Icon;
        public Text QuantityText;
        public Text SkillText;
        public Text CooldownText;
        public GameObject SelectedGo;
        /// <summary>
        /// Where the buttons of the listed skills go; shown and hidden by this button's click.
        /// </summary>
        public Transform ExtraContent;

        private IngameSkillData _data;
        /// <summary>
        /// Absolute Time.time at which the cooldown ends, not a duration.
        /// </summary>
        private float _cooldownEnd;
        /// <summary>
        /// Gates Update, so an idle button does no work each frame.
        /// </summary>
        private bool _isCoolingDown;
        private Action _onCooldownComplete;

        public IngameSkillData Data()
        {
            return _data;
        }

        public void SetData(IngameSkillData data, Action<Dictionary<int, BCItemSkillController>> onExtraSkills)
        {
            _data = data;
            SetSkillIcon(data.Asset);
            UnSelected();
            BCUtils.AddClickListener(GetComponent<Button>(), data.Name, OnClick);
            if (onExtraSkills == null)
            {
                return;
            }

            // The group's list starts hidden until the button is clicked.
            HideExtraButton();
            var extraSkills = new Dictionary<int, BCItemSkillController>();
            // An empty list starts no load, so onExtraSkills is never called; a repeated skill ID
            // overwrites its own entry, the count stays short and it is never called either.
            foreach (var itemData in data.ListSkillItems)
            {
                // Loads may return in any order, which is why the buttons are gathered by ID and
                // reported only at the end.
                BCObjectPool.Api.GetSkillAsync(itemData.PrefabName, (go) =>
                {
                    go.transform.SetParent(ExtraContent, false);
                    go.SetActive(true);
                    var itemSkill = go.transform.Find("SkillButton").GetComponent<BCItemSkillController>();
                    // A null callback keeps a listed button from loading further buttons of its
                    // own.
                    itemSkill.SetData(itemData, null);
                    extraSkills[itemData.ID] = itemSkill;
                    if (extraSkills.Count == data.ListSkillItems.Count)
                    {
                        onExtraSkills(extraSkills);
                    }
                });
            }
        }

        /// <summary>
        /// The group's button shows or hides the listed skills; the others act as their type says (a
        /// gun skill in the demo arms the demo skill).
        /// </summary>
        private void OnClick()
        {
            switch (_data.SkillType)
            {
                case EnumIngameSkillType.GUN_SKILL:
                    if (BCConfig.Api.DemoGameState())
                    {
                        SkillController.Api.ActiveDemoSkill();
                    }
                    else
                    {
                        SkillController.Api.ActiveGunSkill(_data.ID);
                    }
                    break;

                case EnumIngameSkillType.EFFECT_SKILL:
                    SkillController.Api.ActiveEffectSkill(_data.ID);
                    break;

                case EnumIngameSkillType.MULTI_SHOT:
                    // The callback reports whether multi-shot ended up on, and the highlight
                    // follows it.
                    SkillController.Api.ActiveGunMultiple(_data.ID, (isOn) =>
                    {
                        if (isOn) Selected();
                        else UnSelected();
                    });
                    break;

                case EnumIngameSkillType.EFFECT_SKILL_CONTROLLER:
                    ExtraContent.gameObject.SetActive(!ExtraContent.gameObject.activeSelf);
                    break;
            }
        }

        private void Update()
        {
            if (!_isCoolingDown)
            {
                return;
            }

            var timeLeft = CheckSkillCoolDown();
            // Whole seconds rounded up: 2.3 s left shows "3", 0.4 s shows "1"; at zero the label
            // clears.
            CooldownText.text = timeLeft > 0f ? ((int)Math.Ceiling(timeLeft)).ToString() : string.Empty;
            if (timeLeft <= 0f)
            {
                _isCoolingDown = false;
                // The callback is cleared before it runs, so a callback that starts a new Cooldown
                // keeps its own completion instead of losing it.
                var onComplete = _onCooldownComplete;
                _onCooldownComplete = null;
                if (onComplete != null) onComplete();
            }
        }

        public void Cooldown(float cooldownTime, Action onComplete)
        {
            _cooldownEnd = Time.time + cooldownTime;
            _isCoolingDown = true;
            _onCooldownComplete = onComplete;
            // Runs at once so the label shows this frame; a cooldown of zero or less completes,
            // and calls onComplete, inside this call.
            Update();
        }

        /// <summary>
        /// Seconds of cooldown left, 0 when the skill is ready.
        /// </summary>
        public float CheckSkillCoolDown()
        {
            // A button that never cooled down has an end of 0 and reads 0.
            return Mathf.Max(0f, _cooldownEnd - Time.time);
        }

        public void Selected()
        {
            SelectedGo.SetActive(true);
        }

        public void UnSelected()
        {
            SelectedGo.SetActive(false);
        }

        public void HideExtraButton()
        {
            // Guards on _data, since this can run before SetData; only a group button owns a list
            // to hide.
            if (_data != null && _data.SkillType == EnumIngameSkillType.EFFECT_SKILL_CONTROLLER)
            {
                ExtraContent.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A negative quantity shows no count.
        /// </summary>
        public void SetSkillQuantity(EnumIngameSkillType skillType, int id, int quantity)
        {
            // Example: 3 shows "x3", 0 shows "x0".
            SetSkillQuantityText(quantity >= 0 ? "x" + quantity : string.Empty);
        }

        public void SetSkillQuantityText(string text)
        {
            QuantityText.text = text;
        }

        public void SetSkillText(string text)
        {
            SkillText.text = text;
        }

        /// <summary>
        /// The icon of that skill's card; an unknown skill keeps the icon.
        /// </summary>
        public void ChangeGunSkillIcon(int skillId)
        {
            var skill = BCCache.Api.DataConfig.GetSkillBaseOnSkillID(skillId);
            if (skill != null)
            {
                SetSkillIcon(skill.Asset);
            }
        }

        private void SetSkillIcon(string asset)
        {
            // Run on BCResource rather than this button, so the load is not tied to this button
            // being active; the sprite is set whenever the load finishes.
            BCResource.Api.StartCoroutine(BCResource.Api.LoadAsset2D(asset, (sprite) => Icon.sprite = sprite));
        }
    }
}
