using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the shot's celebration and the fade overlay, and turns the game-over and continue
/// screens' buttons on or off.
/// </summary>
public class UIManager : MonoBehaviour
{
	public enum CelebrationType
	{
		Normal,
		Perfect,
		Miss
	}

	/// <summary>
	/// One object per CelebrationType, in the enum's order.
	/// </summary>
	public GameObject[] celebrations;
	public GameObject fadeEffect;
	public Button[] gameOverButtons;
	public Button[] continueButtons;

	public void CelebrationShow(int type)
	{
		for (int i = 0; i < celebrations.Length; i++)
		{
			celebrations[i].SetActive(i == type);
		}
	}

	public void FadeEffectShow()
	{
		fadeEffect.SetActive(true);
	}

	public void FadeEffectHide()
	{
		fadeEffect.SetActive(false);
	}

	public void GameOverInteractable(bool interactable)
	{
		SetInteractable(gameOverButtons, interactable);
	}

	public void ContinueInteractable(bool interactable)
	{
		SetInteractable(continueButtons, interactable);
	}

	private void SetInteractable(Button[] buttons, bool interactable)
	{
		foreach (Button button in buttons)
		{
			button.interactable = interactable;
		}
	}
}
