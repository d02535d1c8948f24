/*
 * Builds and drives a row of in-game skill buttons. SetUpSkillGroupView loads one prefab per skill
 * through the object pool. As each load completes, it registers that button's controller, and any
 * extra buttons the controller reports, by skill type and ID. The other methods look buttons up by
 * that type and ID to set cooldowns, selection, interactivity, icons and quantity text, and they
 * skip pairs that are not yet registered. The exception is icon and quantity updates for such a
 * pair: these are kept in two pending maps, and CheckDelayFunctions applies them the moment the
 * button registers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCItemSkillView : MonoBehaviour
    {
        /// <summary>
        /// Registered button controllers, keyed by skill type and then ID; entries are added only
        /// inside the load callbacks of SetUpSkillGroupView.
        /// </summary>
        private Dictionary<EnumIngameSkillType, Dictionary<int, BCItemSkillController>> _itemSkillGroup;
        /// <summary>
        /// Pending icon changes (type, ID -&gt; skill ID) for buttons that have not registered yet.
        /// </summary>
        private Dictionary<EnumIngameSkillType, Dictionary<int, int>> _changeIconDelayDict;
        /// <summary>
        /// Pending quantity values (type, ID -&gt; count) for buttons that have not registered yet;
        /// a negative value means blank text.
        /// </summary>
        private Dictionary<EnumIngameSkillType, Dictionary<int, int>> _quantityDelayDict;

        /// <summary>
        /// Created on first access, so callers always get a non-null map.
        /// </summary>
        public Dictionary<EnumIngameSkillType, Dictionary<int, BCItemSkillController>> ItemSkillGroups
        {
            get
            {
                if (_itemSkillGroup == null)
                {
                    _itemSkillGroup = new Dictionary<EnumIngameSkillType, Dictionary<int, BCItemSkillController>>();
                }

                return _itemSkillGroup;
            }
        }

        /// <summary>
        /// True only when a controller is registered for both the type and the ID; it guards the
        /// indexer lookups that follow it, which would otherwise throw KeyNotFoundException.
        /// </summary>
        bool CheckItemSkillGroup(EnumIngameSkillType skillType, int id)
        {
            if (!ItemSkillGroups.ContainsKey(skillType) || !ItemSkillGroups[skillType].ContainsKey(id))
                return false;

            return true;
        }

        /// <summary>
        /// Rebuilds the row. Children and the registry are cleared first, but the pending maps are
        /// kept, so updates made while prefabs load still land. Loads are asynchronous, so buttons
        /// register in completion order, not data order. In demo state only GUN_SKILL entries are
        /// loaded.
        /// </summary>
        public void SetUpSkillGroupView(Dictionary<int, IngameSkillData> data)
        {
            Utils.ClearAllChild(transform);
            ItemSkillGroups.Clear();
            foreach (var skillData in data.Values)
            {
                if (BCConfig.Api.DemoGameState() && skillData.SkillType != EnumIngameSkillType.GUN_SKILL)
                    continue;

                // The lambda captures this iteration's skillData, so each loaded prefab is matched
                // to its own entry.
                BCObjectPool.Api.GetSkillAsync(skillData.PrefabName, (go) =>
                {
                    go.transform.SetParent(this.transform);
                    go.SetActive(true);

                    // Sibling order follows the configured position, not load order, since
                    // callbacks can finish in any order: each goes after the loaded buttons placed
                    // lower.
                    var index = 0;
                    foreach (Transform sibling in transform)
                    {
                        // Every existing child needs a SkillButton child with a
                        // BCItemSkillController that has data, or this lookup throws. Example:
                        // loaded buttons at Pos 1 and 3 and a new button at Pos 2 give index 1.
                        if (sibling != go.transform && sibling.Find("SkillButton").GetComponent<BCItemSkillController>().Data().Pos < skillData.Pos)
                        {
                            index++;
                        }
                    }
                    go.transform.SetSiblingIndex(index);

                    var itemSkill = go.transform.Find("SkillButton").GetComponent<BCItemSkillController>();
                    if (!ItemSkillGroups.ContainsKey(skillData.SkillType))
                    {
                        ItemSkillGroups.Add(skillData.SkillType, new Dictionary<int, BCItemSkillController>());
                    }

                    if (skillData.ListSkillItems != null)
                    {
                        // When the controller invokes this callback, its extra buttons are
                        // registered under their own skill types and any pending icon or quantity
                        // for each is applied at once. A repeated ID within one type makes
                        // Dictionary.Add throw.
                        itemSkill.SetData(skillData, (ExtraSkillsDict) =>
                        {
                            foreach (KeyValuePair<int, BCItemSkillController> kvp in ExtraSkillsDict)
                            {
                                if (!ItemSkillGroups.ContainsKey(kvp.Value.Data().SkillType))
                                {
                                    ItemSkillGroups.Add(kvp.Value.Data().SkillType, new Dictionary<int, BCItemSkillController>());
                                }
                                ItemSkillGroups[kvp.Value.Data().SkillType].Add(kvp.Key, kvp.Value);
                                CheckDelayFunctions(kvp.Value.Data().SkillType, kvp.Value.Data().ID);
                            }
                        });

                    }
                    else
                    {
                        itemSkill.SetData(skillData, null);
                    }
                    // Registration must come before CheckDelayFunctions, which indexes the
                    // registry directly. A second skill with the same type and ID makes Add throw.
                    ItemSkillGroups[skillData.SkillType].Add(skillData.ID, itemSkill);
                    CheckDelayFunctions(skillData.SkillType, skillData.ID);
                });
            }
        }

        public void SetCoolDownAllSkill(List<float> cooldownTimes)
        {
            // Every registered button of each type; cooldownTimes is indexed by the type's enum
            // value, so it needs an entry at each registered type's value.
            foreach (var group in ItemSkillGroups)
            {
                foreach (var skill in group.Value.Values)
                {
                    if (skill != null)
                    {
                        skill.Cooldown(cooldownTimes[(int)group.Key], null);
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes the gun skill's count, then four fixed effect-skill IDs; the count for any of
        /// these buttons that has not loaded yet is deferred.
        /// </summary>
        public void SetAllItemCardQuantities()
        {
            SetGunSkillQuantity();
            SetEffectSkillQuantity(EnumIngameSkillType.EFFECT_SKILL, 101);
            SetEffectSkillQuantity(EnumIngameSkillType.EFFECT_SKILL, 102);
            SetEffectSkillQuantity(EnumIngameSkillType.EFFECT_SKILL, 103);
            SetEffectSkillQuantity(EnumIngameSkillType.EFFECT_SKILL, 104);
        }

        /// <summary>
        /// Finds the skill item tied to the player's active gun; if SkillInfos has no entry for it,
        /// nothing is shown or deferred. The count is owned items divided by NumberItemRequire
        /// using integer division, e.g. 7 owned and 3 required gives "x2"; no inventory entry gives
        /// "x0".
        /// </summary>
        void SetGunSkillQuantity()
        {
            SkillItemData skillItemData = null;
            if (BCCache.Api.DataConfig.SkillInfos.ContainsKey(BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(BCBattleController.Api.MySelfInfo.ActiveGun).SkillID))
            {
                skillItemData = BCCache.Api.DataConfig.SkillInfos[BCCache.Api.DataConfig.Skins.GetGunBaseOnGunID(BCBattleController.Api.MySelfInfo.ActiveGun).SkillID];
            }
            if (skillItemData != null)
            {
                ItemData itemData = BCModel.Api.Player.Inventory.GetItem(EnumItemType.SkillItem, skillItemData.Id);
                int intSkillAmmo = 0;
                if (itemData != null)
                {
                    intSkillAmmo = itemData.Quantity / skillItemData.NumberItemRequire;
                }
                // Targets the GUN_SKILL button at ID 1; if that button has not loaded, the count
                // waits in the pending map.
                if (CheckItemSkillGroup(EnumIngameSkillType.GUN_SKILL, 1))
                {
                    if (intSkillAmmo >= 0)
                    {
                        ItemSkillGroups[EnumIngameSkillType.GUN_SKILL][1].SetSkillQuantityText("x" + (intSkillAmmo).ToString());
                    }
                    else
                    {
                        ItemSkillGroups[EnumIngameSkillType.GUN_SKILL][1].SetSkillQuantityText(string.Empty);
                    }
                }
                else
                {
                    AddQuantityDelayDict(EnumIngameSkillType.GUN_SKILL, 1, intSkillAmmo);
                }

            }
        }

        /// <summary>
        /// Uses the same count rule as the gun skill, but the SkillInfos indexer needs skillID to
        /// be present (it throws otherwise), and NumberItemRequire must be non-zero for the
        /// division.
        /// </summary>
        void SetEffectSkillQuantity(EnumIngameSkillType skillType, int skillID)
        {
            ItemData item = BCModel.Api.Player.Inventory.GetItem(EnumItemType.SkillItem, skillID);
            SkillItemData skillitem = BCCache.Api.DataConfig.SkillInfos[skillID];
            int intSkillAmmo = 0;
            if (item != null && skillitem != null)
            {
                intSkillAmmo = item.Quantity / skillitem.NumberItemRequire;
            }
            if (CheckItemSkillGroup(skillType, skillID))
            {
                if (intSkillAmmo >= 0)
                {
                    ItemSkillGroups[skillType][skillID].SetSkillQuantityText("x" + (intSkillAmmo).ToString());
                }
                else
                {
                    ItemSkillGroups[skillType][skillID].SetSkillQuantityText(string.Empty);
                }
            }
            else
            {
                AddQuantityDelayDict(skillType, skillID, intSkillAmmo);
            }
        }

        /// <summary>
        /// Calls HideExtraButton on every registered controller, extra buttons included.
        /// </summary>
        public void HideAllExtraSkills()
        {
            foreach (var skillType in ItemSkillGroups.Keys)
            {
                foreach (var skill in ItemSkillGroups[skillType])
                {
                    skill.Value.HideExtraButton();
                }
            }
        }

        /// <summary>
        /// Sets interactable on the Button of the controller's GameObject, as ActiveSkillButton
        /// does; pairs that are not registered are ignored.
        /// </summary>
        public void DeactiveSkillButton(EnumIngameSkillType skillType, int id)
        {
            if (CheckItemSkillGroup(skillType, id))
            {
                ItemSkillGroups[skillType][id].GetComponent<Button>().interactable = false;
            }
        }

        public void ActiveSkillButton(EnumIngameSkillType skillType, int id)
        {
            if (CheckItemSkillGroup(skillType, id))
            {
                ItemSkillGroups[skillType][id].GetComponent<Button>().interactable = true;
            }
        }

        public void SkillSelected(EnumIngameSkillType skillType, int id)
        {
            if (CheckItemSkillGroup(skillType, id))
            {
                ItemSkillGroups[skillType][id].enabled = true;
                ItemSkillGroups[skillType][id].Selected();
            }
        }

        public void SkillUnSelected(EnumIngameSkillType skillType, int id)
        {
            if (CheckItemSkillGroup(skillType, id))
            {
                ItemSkillGroups[skillType][id].enabled = true;
                ItemSkillGroups[skillType][id].UnSelected();
            }
        }

        /// <summary>
        /// Returns 0 when the pair isn't registered.
        /// </summary>
        public float CheckSkillCoolDown(EnumIngameSkillType skillType, int id)
        {
            if (CheckItemSkillGroup(skillType, id))
            {
                return ItemSkillGroups[skillType][id].CheckSkillCoolDown();
            }
            return 0;
        }

        /// <summary>
        /// For a pair that is not registered nothing happens, and onComplete is never handed to any
        /// controller.
        /// </summary>
        public void SetCoolDownSkill(EnumIngameSkillType skillType, int id, float cooldownTime, Action onComplete)
        {
            if (CheckItemSkillGroup(skillType, id))
            {
                ItemSkillGroups[skillType][id].enabled = true;
                ItemSkillGroups[skillType][id].Cooldown(cooldownTime, onComplete);
            }
        }

        /// <summary>
        /// Members come from the ListSkillItems of the group controller registered under
        /// EFFECT_SKILL_CONTROLLER with groupID. Each member ID must be registered under skillType,
        /// or the indexer throws. The same onComplete is passed to every member's Cooldown.
        /// </summary>
        public void SetCoolDownGroupSkill(EnumIngameSkillType skillType, int groupID, float cooldownTime, Action onComplete)
        {
            if (CheckItemSkillGroup(EnumIngameSkillType.EFFECT_SKILL_CONTROLLER, groupID))
            {
                foreach (IngameSkillData item in ItemSkillGroups[EnumIngameSkillType.EFFECT_SKILL_CONTROLLER][groupID].Data().ListSkillItems)
                {
                    ItemSkillGroups[skillType][item.ID].enabled = true;
                    ItemSkillGroups[skillType][item.ID].Cooldown(cooldownTime, onComplete);
                }
            }
        }

        /// <summary>
        /// Sets localized VIP text only on group members that have an entry in dictVIP, using that
        /// entry's value as the key's argument; the other members keep their text.
        /// </summary>
        public void SetVIPTextGroupSkill(EnumIngameSkillType skillType, int groupID, Dictionary<int, int> dictVIP)
        {
            if (CheckItemSkillGroup(EnumIngameSkillType.EFFECT_SKILL_CONTROLLER, groupID))
            {
                foreach (IngameSkillData item in ItemSkillGroups[EnumIngameSkillType.EFFECT_SKILL_CONTROLLER][groupID].Data().ListSkillItems)
                {
                    if (dictVIP.ContainsKey(item.ID))
                    {
                        ItemSkillGroups[skillType][item.ID].enabled = true;
                        ItemSkillGroups[skillType][item.ID].SetSkillText(LanguageManager.api.GetKey("ID_GUI_VIP_N", new string[] { dictVIP[item.ID].ToString() }, null));
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same group lookup as SetCoolDownGroupSkill and has the same requirement that
        /// every member is registered under skillType.
        /// </summary>
        public void DeselectGroupSkill(EnumIngameSkillType skillType, int groupID)
        {
            if (CheckItemSkillGroup(EnumIngameSkillType.EFFECT_SKILL_CONTROLLER, groupID))
            {
                foreach (IngameSkillData item in ItemSkillGroups[EnumIngameSkillType.EFFECT_SKILL_CONTROLLER][groupID].Data().ListSkillItems)
                {
                    ItemSkillGroups[skillType][item.ID].UnSelected();
                }
            }
        }

        /// <summary>
        /// A deferred count is later shown by CheckDelayFunctions as "x" text rather than passed to
        /// SetSkillQuantity.
        /// </summary>
        public void SetQuantitySkill(EnumIngameSkillType skillType, int id, int quantity, int shopId = 0)
        {
            if (CheckItemSkillGroup(skillType, id))
            {
                ItemSkillGroups[skillType][id].SetSkillQuantity(skillType, id, quantity);
            }
            else
            {
                AddQuantityDelayDict(skillType, id, quantity);
            }
        }

        /// <summary>
        /// Changes the button icon now or defers it. Then, outside demo state, it reports to
        /// SkillController how many uses the new skill item affords: -1 when skillID has no
        /// SkillInfos entry, 0 when the item isn't owned, else the owned quantity divided by the
        /// requirement.
        /// </summary>
        public void SetSkillIcon(EnumIngameSkillType skillType, int id, int skillID)
        {
            if (CheckItemSkillGroup(skillType, id))
            {
                ItemSkillGroups[skillType][id].ChangeGunSkillIcon(skillID);
            }
            else
            {
                AddChangeIconDelayDict(skillType, id, skillID);
            }

            if (BCConfig.Api.GameState != GAME_STATE.DEMO)
            {
                SkillItemData skillItemData = null;
                if (BCCache.Api.DataConfig.SkillInfos.ContainsKey(skillID))
                {
                    skillItemData = BCCache.Api.DataConfig.SkillInfos[skillID];
                }
                if (skillItemData != null)
                {
                    ItemData itemData = BCModel.Api.Player.Inventory.GetItem(EnumItemType.SkillItem, skillItemData.Id);
                    if (itemData != null)
                    {
                        // The requirement is looked up by the item's ShopId, which must be in
                        // SkillInfos or the indexer throws; e.g. 10 owned and 4 required reports
                        // 2.
                        SkillItemData itemRequireData = BCCache.Api.DataConfig.SkillInfos[itemData.ShopId];
                        SkillController.Api.SetCurrentItemCardQuantity(itemData.Quantity / itemRequireData.NumberItemRequire);
                    }
                    else
                    {
                        SkillController.Api.SetCurrentItemCardQuantity(0);
                    }
                }
                else
                {
                    SkillController.Api.SetCurrentItemCardQuantity(-1);
                }
            }
        }

        /// <summary>
        /// Applies and then removes any pending icon and quantity for a pair that has just
        /// registered. The pair must already be in the registry, since both branches index it
        /// directly.
        /// </summary>
        void CheckDelayFunctions(EnumIngameSkillType skillType, int id)
        {
            if (ChangeIconDelayDict.ContainsKey(skillType) &&
                ChangeIconDelayDict[skillType].ContainsKey(id))
            {
                ItemSkillGroups[skillType][id].ChangeGunSkillIcon(ChangeIconDelayDict[skillType][id]);
                ChangeIconDelayDict[skillType].Remove(id);
            }
            if (QuantityDelayDict.ContainsKey(skillType) &&
                QuantityDelayDict[skillType].ContainsKey(id))
            {
                // A negative pending count shows empty text, matching the direct update paths.
                if (QuantityDelayDict[skillType][id] >= 0)
                {
                    ItemSkillGroups[skillType][id].SetSkillQuantityText("x" + (QuantityDelayDict[skillType][id]).ToString());
                }
                else
                {
                    ItemSkillGroups[skillType][id].SetSkillQuantityText(string.Empty);
                }
                QuantityDelayDict[skillType].Remove(id);
            }
        }


        /// <summary>
        /// Created lazily like ItemSkillGroups. SetUpSkillGroupView never clears it, so entries
        /// survive a rebuild until their button registers.
        /// </summary>
        public Dictionary<EnumIngameSkillType, Dictionary<int, int>> ChangeIconDelayDict
        {
            get
            {
                if (_changeIconDelayDict == null)
                {
                    _changeIconDelayDict = new Dictionary<EnumIngameSkillType, Dictionary<int, int>>();
                }
                return _changeIconDelayDict;
            }
        }

        public Dictionary<EnumIngameSkillType, Dictionary<int, int>> QuantityDelayDict
        {
            get
            {
                if (_quantityDelayDict == null)
                {
                    _quantityDelayDict = new Dictionary<EnumIngameSkillType, Dictionary<int, int>>();
                }
                return _quantityDelayDict;
            }
        }

        /// <summary>
        /// Reports whether a pending icon change exists for the pair.
        /// </summary>
        bool CheckChangeIconDelayDict(EnumIngameSkillType skillType, int id)
        {
            if (!ChangeIconDelayDict.ContainsKey(skillType) || !ChangeIconDelayDict[skillType].ContainsKey(id))
                return false;

            return true;
        }

        /// <summary>
        /// A newer pending icon for the same pair replaces the older one; e.g. skill 5 and then 7
        /// set before loading leaves only 7 to apply.
        /// </summary>
        void AddChangeIconDelayDict(EnumIngameSkillType skillType, int id, int skillID)
        {
            if (ChangeIconDelayDict.ContainsKey(skillType) &&
            ChangeIconDelayDict[skillType].ContainsKey(id))
            {
                ChangeIconDelayDict[skillType][id] = skillID;
            }
            else
            {
                Dictionary<int, int> dictId = new Dictionary<int, int>();
                dictId.Add(id, skillID);
                if (ChangeIconDelayDict.ContainsKey(skillType))
                {
                    ChangeIconDelayDict[skillType].Add(id, skillID);
                }
                else
                {
                    ChangeIconDelayDict.Add(skillType, dictId);
                }
            }
        }

        bool CheckQuantityDelayDict(EnumIngameSkillType skillType, int id)
        {
            if (!QuantityDelayDict.ContainsKey(skillType) || !QuantityDelayDict[skillType].ContainsKey(id))
                return false;

            return true;
        }

        /// <summary>
        /// Same overwrite rule as AddChangeIconDelayDict: the latest count wins until the button
        /// registers.
        /// </summary>
        void AddQuantityDelayDict(EnumIngameSkillType skillType, int id, int quantity)
        {
            if (QuantityDelayDict.ContainsKey(skillType) &&
            QuantityDelayDict[skillType].ContainsKey(id))
            {
                QuantityDelayDict[skillType][id] = quantity;
            }
            else
            {
                Dictionary<int, int> dictId = new Dictionary<int, int>();
                dictId.Add(id, quantity);
                if (QuantityDelayDict.ContainsKey(skillType))
                {
                    QuantityDelayDict[skillType].Add(id, quantity);
                }
                else
                {
                    QuantityDelayDict.Add(skillType, dictId);
                }
            }
        }
    }
}
