// Stand-in for NGUI's UILabel (global namespace), which can't be had here: a label that holds its
// text and draws nothing. NGUI's input side, sending OnPress and OnClick to the touched button, is
// the host's part (example/).
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}
