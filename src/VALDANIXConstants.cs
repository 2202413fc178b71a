/// <summary>
/// PlayerPrefs keys and Messenger message names shared by the scripts.
/// </summary>
public static class VALDANIXConstants {
	/// <summary>
	/// Unlike the other members, this is a number, neither a key nor a message name.
	/// </summary>
	public const int GOLD_CHEST_SPAWN_FREQUENCY = 3;

	/// <summary>
	/// PlayerPrefs keys. The string is what gets stored, not the constant's name, so editing a
	/// string loses values saved under the old one. PLAYER_GOLD's string, for one, does not match
	/// its name.
	/// </summary>
	public const string PLAYER_GOLD = "_souls_collected";
	public const string WEAPON_UPGRADE_LEVEL = "_weapon_upgrade_level";
	public const string ARMOR_UPGRADE_LEVEL = "_armor_upgrade_level";
	public const string CURRENT_LEVEL = "_current_level";
	public const string CURRENT_LEVEL_THEME_LOADED = "_current_level_theme_loaded";
	public const string LEFT_WEAPON_MODEL = "_left_weapon_model";
	public const string RIGHT_WEAPON_MODEL = "_right_weapon_model";
	public const string OPTIONS_CONTROL_TOGGLE_STATE = "_options_control_toggle_state";
	public const string OPTIONS_SOUND_TOGGLE_STATE = "_options_sound_toggle_state";
	public const string PLAYER_DEATH_COUNT = "_player_death_count";
	public const string PLAYER_ESTUS_USE_COUNT = "_player_estus_use_count";
	public const string PLAYER_PENDING_GOLD = "_player_pending_gold";
	public const string PLAYER_PENDING_WEAPON = "_player_pending_weapon";
	public const string PLAYER_POTION_COUNT = "_player_potion_count";
	public const string PLAYER_TOTAL_POTION_COUNT = "_player_total_potion_count";
	public const string PLAYER_TOTAL_REWARDED_POTION_COUNT = "_player_total_rewarded_potion_count";

	/// <summary>
	/// Message names, each spelled as its constant. Messenger pairs a broadcast with its listeners
	/// by the exact string, so a raw string typed in place of one of these constants is not checked
	/// at compile time.
	/// </summary>
	public const string CHANGE_AMBIENT_LIGHTS = "CHANGE_AMBIENT_LIGHTS";
	public const string EARLY_BOSS_KILLED_TRIGGER = "EARLY_BOSS_KILLED_TRIGGER";
	public const string ENEMY_KILL_COMMAND = "ENEMY_KILL_COMMAND";
	public const string LEVEL_BOSS_KILLED = "LEVEL_BOSS_KILLED";
	public const string ON_BOSS_LEVEL_COMPLETE = "ON_BOSS_LEVEL_COMPLETE";
	public const string ON_ENEMY_KILLED = "ON_ENEMY_KILLED";
	public const string ON_LEVEL_COMPLETE = "ON_LEVEL_COMPLETE";
	public const string ON_WAVE_GROUP_CLEARED = "ON_WAVE_GROUP_CLEARED";
	public const string WEAPON_CHANGED = "WEAPON_CHANGED";
}
