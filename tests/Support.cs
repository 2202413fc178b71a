using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a fresh engine and empty prefs, builds the scenes through example/, and drives them with its commands.</summary>
public abstract class GameTest
{
	protected GameTest()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		UnityEngine.Random.InitState(7);
	}

	protected static void Run(params string[] commands)
	{
		foreach (var c in commands) Program.Execute(c);
	}

	/// <summary>Starts the program and plays into the level scene.</summary>
	protected static void StartLevel()
	{
		Program.Start();
		Run("click Play", "wait 1");
	}

	protected static GameObject Find(string name) { return EngineLoop.FindAny(name); }
	protected static T Get<T>(string name) { return Find(name).GetComponent<T>(); }
	protected static MHitpoints Hp(string name) { return Get<MHitpoints>(name); }
	protected static string Text(string name) { return Get<UnityEngine.UI.Text>(name).text; }

	/// <summary>Hits an agent as an attack would, without a crit.</summary>
	protected static void Hit(string name, double damage)
	{
		Find(name).SendMessage("TakeDamage", new DamageModel { damage = damage, critChance = 0f }, SendMessageOptions.DontRequireReceiver);
	}
}
