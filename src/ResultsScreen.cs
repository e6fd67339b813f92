/*
 * Writes up to five result strings for each of two players into their labels and shows winner
 * sprites. Labels that are not assigned are skipped. Player two's strings default to empty, so a
 * one-player call blanks those labels.
 */
using UnityEngine;

public class ResultsScreen : MonoBehaviour {
	
	public UILabel label1;
	public UILabel label2;
	public UILabel label3;
	public UILabel label4;
	public UILabel label5;
	
	public UILabel label1Player2;
	public UILabel label2Player2;
	public UILabel label3Player2;
	public UILabel label4Player2;
	public UILabel label5Player2;
	
	public UISprite player1Wins;
	public UISprite player2Wins;
	
	public void SetValues(string _label1, string _label2, string _label3, string _label4, string _label5,
		string _label1Player2 = "", string _label2Player2 = "", string _label3Player2 = "", string _label4Player2 = "", string _label5Player2 = "", int _player1Won = 0) {
		Debug.LogWarning(_label1);
		// Any of the third to fifth values that contains "NAN" in any case, such as "NaN%", is
		// shown as "0".
		if(_label3.ToUpper().Contains("NAN")) { _label3 = "0"; }
		if(_label4.ToUpper().Contains("NAN")) { _label4 = "0"; }
		if(_label5.ToUpper().Contains("NAN")) { _label5 = "0"; }
		
		if(_label3Player2.ToUpper().Contains("NAN")) { _label3Player2 = "0"; }
		if(_label4Player2.ToUpper().Contains("NAN")) { _label4Player2 = "0"; }
		if(_label5Player2.ToUpper().Contains("NAN")) { _label5Player2 = "0"; }
		
		
		
		if(label1 != null) { label1.text = _label1; }
		if(label2 != null) { label2.text = _label2; }
		if(label3 != null) { label3.text = _label3; }
		if(label4 != null) { label4.text = _label4; }
		if(label5 != null) { label5.text = _label5; }
		
		if(label1Player2 != null) { label1Player2.text = _label1Player2; }
		if(label2Player2 != null) { label2Player2.text = _label2Player2; }
		if(label3Player2 != null) { label3Player2.text = _label3Player2; }
		if(label4Player2 != null) { label4Player2.text = _label4Player2; }
		if(label5Player2 != null) { label5Player2.text = _label5Player2; }
		
		// Only runs when both sprites are assigned. Both are hidden first; then 0 shows
		// player1Wins, 1 shows player2Wins, and any other value shows both.
		if(player1Wins != null && player2Wins != null) {
			player1Wins.enabled = false;
			player2Wins.enabled = false;
			if(_player1Won == 0) {
				player1Wins.enabled = true;
			}
			else if (_player1Won == 1) {
				player2Wins.enabled = true;
			}
			else {
				player1Wins.enabled = true;
				player2Wins.enabled = true;
			}
		}
	}
}
