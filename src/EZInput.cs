/*
 * Callback signatures for by-reference pointer input and keyboard commits.
 */
using UnityEngine;

public delegate void EZInputDelegate( ref POINTER_INFO ptr );
public delegate void EZKeyboardCommitDelegate( IKeyFocusable control );
