/*
 * Animates a Text2 label from a current amount to a target amount, moving a fixed step each frame
 * and snapping to the target at the end. SetGold sets the range, the step and the completion
 * callback. Update counts until the target is reached or passed, then writes the exact target and
 * calls onComplete once.
 */
using System;
using Studio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Studio.BC
{
    public class BCMoneyCounter : MonoBehaviour
    {
        private Text2 txt;
        private bool _beginCounting;
        private double _currentGold;
        private double _targetGold;
        /// <summary>
        /// The step per frame, fixed in SetGold as a share of the whole distance.
        /// </summary>
        private double _goldStep;
        private bool _isTargetGoldMoreThanCurrentGold;
        private System.Action _onComplete;

        void Update()
        {
            if (_beginCounting) {
                if (_isTargetGoldMoreThanCurrentGold) {
                    if (_currentGold < _targetGold) {
                        _currentGold += _goldStep;
                        txt.text = Utils.ToMoneyFormat((long)_currentGold);
                    } else {
                        // Reached on the frame after the value meets or passes the target. An
                        // overshooting last step is corrected here before completion.
                        _currentGold = _targetGold;
                        txt.text = Utils.ToMoneyFormat((long)_currentGold);
                        _beginCounting = false;
                        if (_onComplete != null) {
                            _onComplete();
                        }
                    }
                } else {
                    if (_targetGold < _currentGold) {
                        _currentGold -= _goldStep;
                        txt.text = Utils.ToMoneyFormat((long)_currentGold);
                    } else {
                        _currentGold = _targetGold;
                        txt.text = Utils.ToMoneyFormat((long)_currentGold);
                        _beginCounting = false;
                        if (_onComplete != null) {
                            _onComplete();
                        }
                    }
                }
            }
        }

        public void SetGold(long targetGold, long currentGold = 0, float addingPercentPerTick = 0.05f, System.Action onComplete = null)
        {
            _onComplete = onComplete;
            var untxt = gameObject.GetComponent<Text>();

            var txt2 = gameObject.GetComponent<Text2>();
            if (txt2 != null) {
                this.txt = txt2;
            }

            // Only a Text2 component is used. With none found and none cached from before,
            // counting never starts and onComplete is not called.
            if (this.txt == null) {
                return;
            }

            _targetGold = targetGold;
            // A currentGold of 0 keeps any value already counted, so a new target continues from
            // the amount on screen.
            if (currentGold > 0 || _currentGold == 0) {
                _currentGold = currentGold;
            }

            if (_targetGold > _currentGold) {
                _isTargetGoldMoreThanCurrentGold = true;
                // For example, going from 0 to 1000 at 0.05 gives a step of 50: twenty frames of
                // counting, then one frame that snaps and completes. Equal amounts give a step of
                // 0 and complete on the next frame.
                _goldStep = (_targetGold - _currentGold) * addingPercentPerTick;
            } else {
                _isTargetGoldMoreThanCurrentGold = false;
                _goldStep = (_currentGold - _targetGold) * addingPercentPerTick;
            }

            _beginCounting = true;
        }
    }
}
