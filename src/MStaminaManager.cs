using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stamina spent by skills, regenerated over time and shown on a slider.
/// </summary>
public class MStaminaManager : MonoBehaviour {
	public static MStaminaManager Instance;

	public float maxStamina;
	public float regenPerSecond;
	public Slider staminaSlider;

	private float stamina;

	void Awake() {
		Instance = this;
	}

	void Start() {
		stamina = maxStamina;
	}

	public bool onSkillUsed(float cost) {
		if (stamina >= cost) {
			stamina -= cost;
			return true;
		}
		return false;
	}

	void Update() {
		stamina = Mathf.Min(maxStamina, stamina + regenPerSecond * Time.deltaTime);
		if (staminaSlider != null) {
			staminaSlider.value = stamina / maxStamina;
		}
	}
}
