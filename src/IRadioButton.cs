/*
 * Radio button contract: a settable name and a settable boolean value.
 */
using UnityEngine;

public interface IRadioButton {
	bool Value { get; set ; }
	string name { get; set; }
}
