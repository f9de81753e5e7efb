/*
 * Runs the subclass's InitializeComponent once, from whichever of Awake, OnEnable or Start Unity
 * calls first, using one shared flag to skip the later calls.
 */
using UnityEngine;

public abstract class FlashReadydMonoBehaviour : MonoBehaviour {
	protected bool m_isInitialized = false;
	public abstract void InitializeComponent();
	public void Start () {
		if(!this.m_isInitialized) {
			// The flag is set before the call, so an exception in InitializeComponent still leaves
			// the component marked initialized.
			this.m_isInitialized = true;
			this.InitializeComponent();
		}
	}
	public void Awake() {
		if(!this.m_isInitialized) {
			this.m_isInitialized = true;
			this.InitializeComponent();
		}
	}
	public void OnEnable () {
		if(!this.m_isInitialized) {
			this.m_isInitialized = true;
			this.InitializeComponent();
		}
	}
}
