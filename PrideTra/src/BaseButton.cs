using UnityEngine.EventSystems;

namespace PrideTra
{
	/// <summary>
	/// A clickable UI button that UIView shows and hides.
	/// </summary>
	public abstract class BaseButton : UIBehaviour, IPointerClickHandler
	{
		public abstract void OnPointerClick(PointerEventData eventData);

		public void Show()
		{
			gameObject.SetActive(true);
		}

		public void Hide()
		{
			gameObject.SetActive(false);
		}
	}
}
