/*
 * Shows the saved high score at start. On each score change, it shows the new score and, if the
 * level score is above the saved one, shows that as the high score.
 */
using UnityEngine;
using ZenveZa;
using UnityEngine.UI;
using Elite;
using Elite.PlayerProfile;

public class TxtScore : MonoBehaviour {
    public Text txtScore;
	public Text txtHighScore;	
	// Use this for initialization
	void Start () {
        txtHighScore.text = "HI-SCORE: " + OnlineCache.Score;
        SgkSingleton<LevelManagerCore>.Instance.OnScoreChange += (score) =>
        {
		txtScore.text ="SCORE: "+ score;
        if(OnlineCache.Score < LevelManagerCore.Score)
        {
            txtHighScore.text = "HI-SCORE: " + LevelManagerCore.Score;
        }
        };
	}
}
