/*
 * Slides a store panel in or out with DOTween while moving the main and UI camera viewports up by
 * 30% of the screen and slowing game time to 0.7. Hiding reverses both, and the panel is
 * deactivated only once its slide-out finishes.
 */
using UnityEngine;
using DG.Tweening;


namespace BRIVEVEL
{
	public class NSKUIManager : MonoBehaviour
	{
		public RectTransform storeContainer;

		public Camera mainCamera;
		public Camera uiCamera;


		void Start ()
		{
		}
		public void ShowStore(float targetPos)
		{
			storeContainer.gameObject.SetActive (true);
			storeContainer.DOMoveY (targetPos, 0.2f);

			// Tagged with this component as id so HideStore's Kill stops these three, but not the
			// panel move, which has no id.
			DOTween.To (setCameraY, mainCamera.rect.y, 0.3f, 0.3f).SetId (this);
			DOTween.To (setUICameraY, uiCamera.rect.y, 0.3f, 0.3f).SetId (this);
			DOTween.To (setGameTimeScale, Time.timeScale, 0.7f, 0.25f).SetId (this);
		}

		public void HideStore(float targetPos)
		{
			storeContainer.DOMoveY (targetPos, 0.2f).OnComplete (() => {
				storeContainer.gameObject.SetActive (false);
			});


			// These start from the current values, so hiding halfway through a show stops the show's
			// tweens and continues from wherever they reached.
			DOTween.Kill (this);
			DOTween.To (setCameraY, mainCamera.rect.y, 0.0f, 0.15f);
			DOTween.To (setUICameraY, uiCamera.rect.y, 0.0f, 0.15f);
			DOTween.To (setGameTimeScale, Time.timeScale, 1, 0.1f);
		}

		void setCameraY (float value)
		{

			// Keeping height 1 while raising y pushes the viewport's top edge off screen, so the
			// view shifts up.
			mainCamera.rect = new Rect (0, value, 1, 1);
		}

		void setUICameraY (float value)
		{

			uiCamera.rect = new Rect (0, value, 1, 1);
		}

		void setGameTimeScale (float value)
		{
			Time.timeScale = value;
		}
	}

}
