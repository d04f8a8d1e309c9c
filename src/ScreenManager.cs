using UnityEngine;

/// <summary>
/// Keeps track of one open panel at a time, switching panels through an Animator bool named "Open".
/// Independent panels are opened and closed outside that tracking.
/// </summary>
public class ScreenManager : MonoBehaviour {
	
	private const string k_OpenTransitionName = "Open";
	private const string k_ClosedStateName = "Closed"; 
	
	public Animator initiallyOpen;
	
	private Animator m_Open;
	private int m_OpenParameterId; 
	
	public void Start()
	{
		m_OpenParameterId = Animator.StringToHash (k_OpenTransitionName);
		
		if (initiallyOpen == null)
			return;
		
		OpenPanel(initiallyOpen);
	}
	
	public void OpenPanel (Animator anim, bool sequential = false)
	{
		// Opening the panel that is already open does nothing, so repeated taps do not restart its
		// animation.
		if (m_Open == anim)
			return;
		
		// With no panel to close first, a sequential open has nothing to wait for.
		if (m_Open == null)
			sequential = false;
		
		CloseCurrent(sequential);
		
		m_Open = anim;
		
		// In sequential mode the new panel is opened only after the close coroutine finishes,
		// which gives a one-after-another transition instead of a crossfade.
		if (!sequential) {
			ActivateAndOpen ();
		}
	}
	
	public void CloseCurrent(bool sequential = false)
	{
		if (m_Open == null)
			return;
		
		// The Animator may have been disabled after opening, so it has to be re-enabled for the
		// close transition to play.
		m_Open.enabled = true; // Reactivate Animator
		m_Open.SetBool(m_OpenParameterId, false);

		StartCoroutine(DisableClosePanelDeleyed(m_Open, sequential));
		
		// Cleared right away; the coroutine keeps its own reference to the closing Animator.
		m_Open = null;
	}

	//OpenPanel(false)	--> induce a "solo" opening
	//OpenPanel(true)	-->	induce a "queue" opening
	System.Collections.IEnumerator DisableOpenPanelDeleyed(Animator anim)
	{
		// Waits until the Open state has finished playing, then disables the Animator so it stops
		// driving the panel.
		bool closedStateReached = false;
		
		while (!closedStateReached) {
			
			if (!anim.IsInTransition(0))
			{
				closedStateReached = anim.GetCurrentAnimatorStateInfo(0).IsName(k_OpenTransitionName) &&
					anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f;
			}
			
			yield return new WaitForEndOfFrame();
		}
		
		anim.enabled = false;
	}
	
	System.Collections.IEnumerator DisableClosePanelDeleyed(Animator anim, bool sequential= false)
	{
		bool closedStateReached = false;
		bool wantToClose = true;
		
		// The loop also exits if the Open bool is set to true again mid-close. The panel then
		// stays active instead of vanishing under a reopen.
		while (!closedStateReached && wantToClose) {
			
			if (!anim.IsInTransition(0))
			{
				closedStateReached = anim.GetCurrentAnimatorStateInfo(0).IsName(k_ClosedStateName) &&
					anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1f;
			}
			
			// We should ensure if we really want to close or not (perhaps we wanted to close and other action prevents it among other animations as are asyncronous).
			wantToClose = !anim.GetBool(m_OpenParameterId);
			
			yield return new WaitForEndOfFrame();
		}
		
		// Would check now if the desired action has really changed or if we wanted to open again the same again (double click is a good example)
		// Need to check it change without debreak the sequential sentence of panels.
		if (wantToClose) {
			anim.gameObject.SetActive(false);
		}

		if (sequential && m_Open != null) {
			// This opens whatever m_Open holds when the close ends, which is the panel chosen by
			// the latest OpenPanel call, unless a CloseCurrent since then has cleared it.
			ActivateAndOpen();
		}
	}
	
	void ActivateAndOpen()
	{
		// Reactivate Object if needed
		m_Open.gameObject.SetActive(true);
		
		m_Open.enabled = true; // Reactivate Animator
		// Moved last so the opened panel draws above its siblings.
		m_Open.transform.SetAsLastSibling();
		m_Open.SetBool(m_OpenParameterId, true);
	}


	public void OpenIndependentPanel(Animator anim)
	{

		// Reactivate Object if needed
		anim.gameObject.SetActive(true);

		anim.transform.SetAsLastSibling();
		anim.SetBool(m_OpenParameterId, true);
	}

	public void CloseIndependentCurrent(Animator anim)
	{
		// Inactive panels are skipped, since a coroutine can only wait on an active animation.
		if (anim.gameObject.activeInHierarchy) {
			anim.SetBool(m_OpenParameterId, false);
			StartCoroutine(DisableClosePanelDeleyed(anim));
		}
	}
}
