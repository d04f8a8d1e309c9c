/*
 * Forwards an animation event to GameManager.ChangeScore, locating the GameManager on first use.
 */
using UnityEngine;

public class NewUIAnimEvents : MonoBehaviour {

	private GameManager m_gameManager;

	private GameManager gameManager {
		get {
			// Unity's object truth test also treats a destroyed GameManager as missing, which
			// triggers a fresh search.
			if (!m_gameManager) {
				m_gameManager = FindObjectOfType<GameManager>();
			}
			
			return m_gameManager;
		}
	}
	
	public void ChangeScore(){
		gameManager.ChangeScore();
	}
}
