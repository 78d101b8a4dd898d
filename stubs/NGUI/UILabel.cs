// Stand-in for NGUI's UILabel: a text widget measured from its text.
using UnityEngine;

public class UILabel : UIWidget {
	public string text = "";

	// Longest line x 10 wide.
	public override int width {
		get {
			int longest = 0;
			foreach(string line in Lines()) {
				if(line.Length > longest) {
					longest = line.Length;
				}
			}
			return longest * 10;
		}
		set { base.width = value; }
	}

	// Number of lines x 20 high.
	public override int height {
		get { return Lines().Length * 20; }
		set { base.height = value; }
	}

	private string[] Lines() {
		return (text ?? "").Split('\n');
	}
}
