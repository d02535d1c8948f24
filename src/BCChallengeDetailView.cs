/*
 * Shows one challenge in three tab panes: rewards, description and leaderboard. SetData stores the
 * challenge and opens the first tab. Each tab click hides every pane, marks the clicked tab and
 * fills only its pane. The leaderboard is fetched from BCChallengeController and cached in
 * _leaderBoardResult and the challenge's IsUpdatedLeaderboard flag, and both are reset when a
 * different challenge is set.
 */
using System.Collections.Generic;
using UnityEngine;
using Studio;
using Studio.BC;
using System;

public class BCChallengeDetailView : BaseView {

	public List<BCTabView> Tabs;
	public BCChallengeRewardView Reward;
	public BCChallengeInfoView Content;
	public BCChallengeLeaderboardView Leaderboard;
	public GameObject NoLeaderBoardDataText;

	ChallengeData _data;

	/// <summary>
	/// Cached leaderboard rows for _data; stays null when the server returned no items.
	/// </summary>
	List<ChallengeLeaderboardData> _leaderBoardResult;

	void Awake(){
		for( int i=0; i<Tabs.Count; i++ ){
			Tabs[i].OnClickAction = OnClickTab;
		}
	}

	void OnClickTab( BCTabView tab ){
		NoLeaderBoardDataText.SetActive(false);
		
		for( int i=0; i<Tabs.Count; i++ ){
			Tabs[i].EnableSelected(false);
		}

		tab.EnableSelected(true);
		Hide();

		switch( tab.Type ){
		case EnumFeature.ChallengeReward:
			Reward.SetData(_data);
			break;

		case EnumFeature.ChallengeContent:
			Content.SetData(_data);
			break;

		case EnumFeature.ChallengeLeaderboard:
			// The flag is set only inside the reply handler, so until a reply arrives each click
			// on this tab sends a new request.
			if(!_data.IsUpdatedLeaderboard){
				// Captures the challenge at request time for the staleness check in the reply.
				ChallengeData data = _data;
				BCViewHelper.Api.ShowLoading();
				BCChallengeController.Api.CmdGetChallengeLeaderboard(data.Id, response =>{
					// A reply for a challenge no longer shown is dropped; one for a tab no longer
					// selected is kept without being shown.
					if( data != _data ){
						BCViewHelper.Api.HideLoading();
						return;
					}
					_data.IsUpdatedLeaderboard = true;
					List<object> list = Utils.Get<List<object>>(response, "items");
					if( list != null && list.Count > 0 ){
						_leaderBoardResult = new List<ChallengeLeaderboardData>();
						foreach( Dictionary<string,object> item in list ){
							ChallengeLeaderboardData lbData = new ChallengeLeaderboardData(item);
							_leaderBoardResult.Add(lbData);
						}
						// Rows are displayed only while this tab's selected marker is still
						// active; otherwise they wait in the cache for the next click.
						if( tab.goSelected.activeSelf ) Leaderboard.SetData(_leaderBoardResult);
					}
					else if( tab.goSelected.activeSelf ) {
						NoLeaderBoardDataText.SetActive(true);
					}
					BCViewHelper.Api.HideLoading();
				});
			}
			else {
				if( _leaderBoardResult != null && _leaderBoardResult.Count > 0 ){
					Leaderboard.SetData(_leaderBoardResult);
				}
				else {
					NoLeaderBoardDataText.SetActive(true);
				}
			}
			break;
		}
	}

	public void SetData( ChallengeData data ){
		// Reselecting the same challenge keeps the cached leaderboard; a new one clears it and its
		// flag so the next leaderboard click fetches again.
		if(_data != data){
			_data = data;
			_leaderBoardResult = null;
			data.IsUpdatedLeaderboard = false;
		}

		OnClickTab(Tabs[0]);
	}

	void Hide(){
		Reward.gameObject.SetActive(false);
		Content.gameObject.SetActive(false);
		Leaderboard.gameObject.SetActive(false);
	}

	public void OnClickClose(){
		BCViewHelper.Api.PopupNotify.Hide("ChallengeDetailView", false, false);
	}

	public override void OnBackFunction ()
	{
		base.OnBackFunction ();
		OnClickClose();
	}

}
