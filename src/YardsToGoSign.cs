using UnityEngine;

/// <summary>
/// Yard-line sign spawned at each 10 yard checkpoint; passing it gives 100 points.
/// </summary>
public class YardsToGoSign : MonoBehaviour {
    public UILabel leftLabel;
    public UILabel rightLabel;
	public GameObject checkpointParticlesPrefab;

    /// <summary>
    /// Called by SendMessage with the float checkpoint value, shown without decimals.
    /// </summary>
    void SetLabels (float yardsLeft) {
        leftLabel.text = yardsLeft.ToString("F0");
        rightLabel.text = yardsLeft.ToString("F0");
    }
	
	void OnTriggerEnter(Collider _col){
		if(_col.gameObject.tag == "Player"){
			RunningGameController.instance.GetPoints("Checkpoint!", 100);
		}
	}
}
