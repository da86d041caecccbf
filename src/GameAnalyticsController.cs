/*
 * Thin wrappers that send named design events to GameAnalytics, some carrying a numeric value.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class GameAnalyticsController : MonoBehaviour {
	
	public void OnButtonClick(string buttonName)
    {
        GameAnalytics.NewDesignEvent("GuiClick." + buttonName);
    }

	public void OnTutorialStep(int currentStep, int totalSteps)
    {
        // The total step count becomes part of the event name and the current step is the value,
        // so tutorials of different lengths report separately.
        GameAnalytics.NewDesignEvent("OnTutorialStep_" + totalSteps, currentStep);
    }

	public void OnRewardedVideoButtonShow()
    {
        GameAnalytics.NewDesignEvent("OnRewardedVideoShow");
    }

	public void GameCycleLen(float sec) {
		GameAnalytics.NewDesignEvent("GameCycle", sec);
	}

	public void DifficultyStat(int lapCount, int currentID, int totalIDs) {
		GameAnalytics.NewDesignEvent("Difficulty:lap", lapCount);
		GameAnalytics.NewDesignEvent("Difficulty:ID_" + totalIDs, currentID);
	}

	public void OnVkLogin() {
		GameAnalytics.NewDesignEvent("OnVkontakteLogin");
	}

}
