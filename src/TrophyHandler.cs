using UnityEngine;
using System.Collections;

public class TrophyHandler : MonoBehaviour {
  private int numTrophies=0;
  private bool initializedTrophies=false;
  private string trophyCommId = "TROPHY_COMM_ID_PLACEHOLDER";
  private byte[] trophyCommSig = { 
    0x00 /* TROPHY_COMM_SIGNATURE_PLACEHOLDER */
  };

	// Use this for initialization
	IEnumerator Start () {
		while(SettingsHandler.hasCheckedTrial == false) yield return new WaitForSeconds(0.1f);
		// Trial builds stop here unless cheat mode is on.
		if(SettingsHandler.isTrial && !SaveHandler.Instance.CheatMode) yield break;
    yield return 0;
	}
  
  /// <summary>
  /// An empty or null name is treated as an unknown id. The error is logged only outside the
  /// editor, and nothing is unlocked. Otherwise the id is handed to the UnlockTrophy coroutine.
  /// </summary>
  public void ShowAchievement(AchievementDescription ach) {
    if(string.IsNullOrEmpty(ach.Name)) {
      if(!Application.isEditor) Debug.LogError("Achievement with id " + ach.Id + " does not exist");
    } else {
      Debug.Log("Award Trophy  " + ach.Name);
      StartCoroutine(UnlockTrophy(ach.Id));
    }
  }
    
    IEnumerator UpdateTrophies() {
      yield return 0;
    }
    
    IEnumerator UnlockTrophy(int trophyId) {
      yield return 0;
    }
}
