/*
 * Runs a timed bonus cycle. When enabled, it hides every reward button and waits 120 seconds. It
 * then pops a random button at a random point, lets it shake for 15 seconds and hides it, which
 * starts the next wait. A tap hides the button at once and restarts the wait. The tap has an even
 * chance of flying one gold coin from the button's position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using ThirdParty.Debug;
using UnityEngine;
using WordTown.UIController;
using WordTown.Data;
using WordTown.Manager;
using WordTown.Sdk;



public class UITimeReward : MonoBehaviour
{
    private const int REWARD_INTERVAL_SECONDS = 120;
    private const int SHOW_REWARD_DURATION_SECONDS = 15;
    private const int GOLD_REWARD_COUNT = 1;

    public Transform[] rewardPoints;
    public Transform[] rewardButtons;

    private DateTime mShowRewardTime;
    private Transform mCurrentShowButton;

    private void OnEnable()
    {
        if (rewardPoints.Length == 0)
        {
            Log.Error("No reward points");
            return;
        }
        HideReward();
    }

    private void HideReward()
    {
        for (int i = 0; i < rewardButtons.Length; i++)
        {
            rewardButtons[i].gameObject.SetActive(false);
        }

        StopAllCoroutines();
        // HideReward also stops the running coroutines, so a tap cancels the pending hide task
        // before the new wait begins.
        mShowRewardTime = DateTime.Now.AddSeconds(REWARD_INTERVAL_SECONDS);
        StartCoroutine(ShowRewardTask());
    }

    private IEnumerator ShowRewardTask()
    {
        // Because the check runs every 5 seconds, the button appears between 120 and about 125
        // seconds after the wait starts.
        while (DateTime.Now < mShowRewardTime)
        {
            yield return new WaitForSeconds(5);
        }
        ShowReward();
    }

    private void ShowReward()
    {
        int rewardType = UnityEngine.Random.Range(0, rewardButtons.Length);
        mCurrentShowButton = rewardButtons[rewardType];
        mCurrentShowButton.gameObject.SetActive(true);

        int rewardPointIndex = UnityEngine.Random.Range(0, rewardPoints.Length);
        
        mCurrentShowButton.SetParent(rewardPoints[rewardPointIndex], false);

        mCurrentShowButton.localScale = Vector3.zero;
        mCurrentShowButton.DOScale(1.4f, 0.5f).OnComplete(() =>
        {
            mCurrentShowButton.DOScale(1.0f, 0.2f).OnComplete(() =>
            {
                mCurrentShowButton.DOShakePosition(15, new Vector3(0, 15f, 0));
            });
        });

        StartCoroutine(HideRewardTask());
    }

    private IEnumerator HideRewardTask()
    {
        yield return new WaitForSeconds(SHOW_REWARD_DURATION_SECONDS);
        HideReward();
    }

    public void OnClickRewardButton()
    {
        HideReward();
        // Range with int bounds excludes the upper bound, so 0 and 1 each come up half the time.
        int random = UnityEngine.Random.Range(0, 2);
        if (random == 0)
        {
            UiController.Instance.FlyGold(mCurrentShowButton.position, GOLD_REWARD_COUNT, PropFrom.Hallowmas, false);
        }
    }
}
