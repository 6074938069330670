/*
 * Forwards a press to the enclosing ParentalGate, using this GameObject's name as the appended
 * digit.
 */
using UnityEngine;
using UnityEngine.UI;

namespace BrivaRex.UI.Parentalgate
{
	public class PGButton : MonoBehaviour
	{
		ParentalGate parentalGate;
		void Start() {
			parentalGate = GetComponentInParent<ParentalGate>();
		}

		public void Pressed()
		{
			parentalGate.ButtonPressed( gameObject.name);
		}

	}
}
