/*
 * On Start, hands this object's Text to the enclosing ParentalGate to show the question.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRex.UI.Parentalgate {
	public class QuestionText : MonoBehaviour {
		void Start () {
			GetComponentInParent<ParentalGate>().SetQuestionText(GetComponent<Text>());
		}
	}
}
