using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A wave of monsters (its children); when all are killed it starts the next group.
/// </summary>
public class MMonsterGroup : MonoBehaviour {
	public MMonsterGroup nextGroup;

	private bool subscribed;

	public List<Transform> GetWaveMonsterList() {
		List<Transform> monsters = new List<Transform>();
		foreach (Transform t in transform) {
			monsters.Add(t);
		}
		return monsters;
	}

	public void StartGroup() {
		foreach (Transform monster in GetWaveMonsterList()) {
			if (!subscribed) {
				monster.GetComponent<MHitpoints>().onAgentKilled += () => onMonsterKilled(monster);
			}
			monster.gameObject.SetActive(true);
		}
		subscribed = true;
	}

	void onMonsterKilled(Transform monster) {
		Debug.Log(monster.name + " killed");
		monster.gameObject.SetActive(false);

		bool cleared = true;
		foreach (Transform t in transform) {
			if (t.gameObject.activeSelf) {
				cleared = false;
			}
		}

		// The next group starts before the broadcasts so listeners can target its monsters.
		if (cleared) {
			Debug.Log(name + " cleared");
			if (nextGroup != null) {
				nextGroup.StartGroup();
			}
			Messenger.Broadcast<MMonsterGroup>(VALDANIXConstants.ON_WAVE_GROUP_CLEARED, nextGroup);
		}
		Messenger.Broadcast<Transform>(VALDANIXConstants.ON_ENEMY_KILLED, monster);
	}
}
