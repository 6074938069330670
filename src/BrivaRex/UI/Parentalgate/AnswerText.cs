/*
 * On Start, hands this object's Text to the enclosing ParentalGate as the answer display.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRex.UI.Parentalgate {
	public class AnswerText : MonoBehaviour {
		void Start () {
			GetComponentInParent<ParentalGate>().SetAnswerText(GetComponent<Text>());
		}
	}
}
