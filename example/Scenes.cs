// The host's part of the scenes: builds the menu (0) and the level (1) in code, as the Unity scenes would hold them.
using System;
using System.Reflection;
using BRIVEVEL;
using Player;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Builds both scenes entirely in code, wiring the same references a scene file would give each
/// component.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// Scene 0 is the menu that Program.Start loads first; scene 1 is the playable level.
		EngineLoop.RegisterScene(0, BuildMenu);
		EngineLoop.RegisterScene(1, BuildLevel);
	}

	static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		// The parent is set before activation, so a child made under an inactive parent is not
		// active in the hierarchy.
		if (parent != null) go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
	{
		return Make(name, parent, active).AddComponent<T>();
	}

	/// <summary>
	/// Every button also gets an Image, which components such as MControlManager read back through
	/// GetComponent.
	/// </summary>
	static Button Btn(string name, Transform parent, UnityAction onClick, bool active = true)
	{
		var b = Add<Button>(name, parent, active);
		b.gameObject.AddComponent<Image>();
		b.onClick.AddListener(onClick);
		return b;
	}

	static Text Label(string name, Transform parent = null, string text = "")
	{
		var t = Add<Text>(name, parent);
		t.text = text;
		return t;
	}

	/// <summary>Sets a private [SerializeField] field, as the scene file does.</summary>
	static void Set(object target, string field, object value)
	{
		// GetField returns null for a misspelled name, so the SetValue call then throws; with
		// these flags private fields declared on a base class are not found.
		target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
	}

	/// <summary>
	/// A sprite carrying only a name, enough for code that compares or shows sprite names.
	/// </summary>
	static Sprite Blank(string name) { return new Sprite { name = name }; }

	static AnimationEvent Event(float time, string function, int arg = 0)
	{
		// The time is in seconds into the clip; the function name is the method the event calls,
		// with the int passed when it takes one.
		return new AnimationEvent { time = time, functionName = function, intParameter = arg };
	}

	static void BuildMenu()
	{
		var menu = Add<MMainMenu>("MainMenu");
		menu.uiTransition = Make("Transition", menu.transform, false);
		menu.transitionImage = menu.uiTransition.AddComponent<Image>();
		// The fade image starts clear and is given black as its target colour, while its object
		// starts hidden.
		menu.transitionImage.color = Color.clear;
		menu.transitionToColor = Color.black;
		Btn("Play", menu.transform, menu.OnTransitionStart);

		var promotions = Add<MPromotions>("Promotions");
		Btn("Facebook", promotions.transform, promotions.GotoFBPage);
		Btn("PlayStore", promotions.transform, promotions.GotoPlayStoreAccount);

		Add<MessengerHelper>("MessengerHelper");
		Add<PlayGamesManager>("PlayGames");
		Add<MAnalytics>("Analytics");

		var ads = Add<MVideoAdsManager>("VideoAds");
		// The video dialog and overlay start inactive, so Click reports their buttons as not
		// active until the dialog is shown.
		ads.UIVideoAds = Make("VideoDialog", ads.transform, false);
		ads.LabelMessage = Label("VideoMessage", ads.UIVideoAds.transform);
		ads.UIBlackOverlay = Make("BlackOverlay", ads.transform, false);
		Btn("VideoConfirm", ads.UIVideoAds.transform, ads.OnConfirmPressed);
		Btn("VideoDecline", ads.UIVideoAds.transform, ads.OnDeclinePressed);
	}

	static GameObject Arc(string name, AnimateArc.Target target)
	{
		var arc = Add<AnimateArc>(name);
		arc.targetGO = target;
		// The arc is passed through EngineLoop.MakeAsset, and NKFXManager later spawns what is
		// returned through LeanPool.
		return EngineLoop.MakeAsset(arc.gameObject);
	}

	static GameObject WeaponPrefab(string name)
	{
		var weapon = Add<nasgar.data.Weapon>(name);
		Add<XftWeapon.XWeaponTrail>("Trail", weapon.transform);
		EngineLoop.MakeAsset(weapon.gameObject);
		// The path "weapons/" + name matches the weaponResource values in the chest weapon list,
		// such as "thornblade".
		Resources.Register("weapons/" + name, weapon.gameObject);
		return weapon.gameObject;
	}

	static MCoolDown Skill(string name, Transform parent, int index, float coolDown, float cost, float duration = 0f)
	{
		var cd = Add<MCoolDown>(name, parent);
		cd.skillButton = cd.gameObject.AddComponent<Button>();
		// The lambda captures cd and index, so each button reports its own skill index.
		cd.skillButton.onClick.AddListener(() => cd.onSkillPressed(index));
		cd.coolDownSlider = Add<Slider>(name + "Slider", cd.transform);
		cd.fillImage = Add<Image>(name + "Fill", cd.transform);
		cd.timerLabel = Label(name + "Timer", cd.transform);
		cd.skillCoolDown = coolDown;
		cd.skillStamCost = cost;
		cd.skillDuration = duration;
		// Only a skill given a positive duration counts as a buff; in this level that is Dodge,
		// with 3 s.
		cd.isBuffSkill = duration > 0f;
		cd.fullColor = Color.white;
		cd.emptyColor = Color.gray;
		return cd;
	}

	static MHitpoints Agent(GameObject go, double hitPoints, GameObject hudPrefab, float radius, bool trigger)
	{
		var hp = go.AddComponent<MHitpoints>();
		hp.baseHitPoints = hitPoints;
		hp.HTPrefab = hudPrefab;
		// The collider's radius and trigger flag decide contact; enemies use triggers so MEnemy's
		// OnTriggerStay sees the hero.
		var col = go.AddComponent<Collider>();
		col.radius = radius;
		col.isTrigger = trigger;
		return hp;
	}

	static MMonsterGroup Group(string name, float x, GameObject hudPrefab, MMonsterGroup next)
	{
		var group = Add<MMonsterGroup>(name);
		group.nextGroup = next;
		group.transform.position = new Vector3(x, 0, 0);
		// Each group holds two monsters, created inactive so that only StartGroup shows them.
		for (int i = 0; i < 2; i++)
		{
			var monster = Make(name + "_Enemy" + (i + 1), group.transform, false);
			monster.tag = "Enemy";
			// i = 0 gives z = -2.5 and i = 1 gives z = 2.5, five units apart and centred on the
			// group.
			monster.transform.localPosition = new Vector3(0, 0, i * 5f - 2.5f);
			// Each monster has 0.5 hit points and a 1.5-radius trigger.
			Agent(monster, 0.5, hudPrefab, 1.5f, true);
			var enemy = monster.AddComponent<MEnemy>();
			enemy.damage = 0.25;
			enemy.animation = Add<Animator>("Model", monster.transform);
			enemy.animation.AddClip("idle", 1f, true);
			// The attack clip loops every 1.5 s and calls ApplyDamage halfway through, so 0.25
			// damage lands once per loop.
			enemy.animation.AddClip("attack", 1.5f, true, Event(0.75f, "ApplyDamage"));
			// The proxy sits on the Model child with the Animator and forwards clip events to the
			// MEnemy on its parent.
			enemy.animation.gameObject.AddComponent<PAttackProxy>().mPlayer = enemy;
		}
		return group;
	}

	static void BuildLevel()
	{
		// Prefabs and Resources assets.
		var hudPrefab = Add<VALDANIXTextManager>("HUDText");
		Add<HUDText>("Label", hudPrefab.transform);
		// The HUD text prefab is made an asset before the hero and monsters take it as their
		// hit-point display.
		EngineLoop.MakeAsset(hudPrefab.gameObject);
		var meshEffect = Add<PSMeshRendererUpdater>("MeshEffect");
		// Each mesh effect removes itself 3 s after it is spawned.
		meshEffect.gameObject.AddComponent<MAutoDespawn>().lifeTime = 3f;
		EngineLoop.MakeAsset(meshEffect.gameObject);
		foreach (var name in new[] { "cadalbog", "thornblade", "emberaxe" }) WeaponPrefab(name);

		// Targets the arcs fly to, and the HUD root.
		Add<HUDRoot>("HUDRoot");
		// The coin target and the gold counter share the same position, (-8, 8, 0).
		Add<CoinTarget>("CoinTarget").transform.position = new Vector3(-8, 8, 0);
		Add<WeaponChestTarget>("WeaponChestTarget").transform.position = new Vector3(8, -4, 0);
		Add<GoldChestTarget>("GoldChestTarget").transform.position = new Vector3(-8, -4, 0);
		Add<UIGooldRoot>("GoldCounter").transform.position = new Vector3(-8, 8, 0);

		var ui = Make("Canvas").transform;
		var stateLabel = Add<TmpStateUpdate>("StateLabel", ui);
		// The state label's Text lives on the same object as TmpStateUpdate.
		stateLabel.label = stateLabel.gameObject.AddComponent<Text>();

		// Managers.
		var upgrades = Add<NKPlayerUpgradeManager>("UpgradeManager");
		upgrades.baseDamage = 0.1;
		upgrades.armorReductionPerLevel = 0.05;
		upgrades.baseWeaponCost = 200;
		// NKPlayerUpgradeManager scales these by 1.15 per level: the weapon upgrade costs 200 at
		// level 0 and 230 at level 1.
		upgrades.baseArmorCost = 150;

		var stamina = Add<MStaminaManager>("StaminaManager");
		stamina.maxStamina = 100;
		// At 5 per second, an empty 100-point bar refills in 20 s.
		stamina.regenPerSecond = 5;
		stamina.staminaSlider = Add<Slider>("StaminaBar", ui);

		var skills = Make("Skills", ui).transform;
		var masks = Add<MMaskManager>("MaskManager");
		masks.maskDuration = 10f;
		// The potion costs no stamina and reloads in 10 s; dodge costs 20 stamina and lasts 3 s.
		masks.potionCoolDown = Skill("Potion", skills, 100, 10f, 0f);
		masks.dodgeCoolDown = Skill("Dodge", skills, -1, 6f, 20f, 3f);
		masks.potionLabel = Label("PotionLabel", skills);
		Skill("Skill0", skills, 0, 8f, 30f);
		Skill("Skill1", skills, 1, 12f, 40f);
		// Each mask button starts the same coroutine with a different mask type, running for the
		// manager's 10 s mask duration.
		Btn("MaskLifeSteal", skills, () => masks.ActivateMask(MPlayer.MASK_LIFE_STEAL));
		Btn("MaskTripleDamage", skills, () => masks.ActivateMask(MPlayer.MASK_DAMAGE_BOOST));
		var skillController = Add<PSkillController>("SkillController");
		// This button calls the skill controller directly rather than going through a cooldown.
		Btn("DirectSkill", skills, () => skillController.ExecuteSkill(1));

		var fx = Add<NKFXManager>("FXManager");
		fx.coinFX = Arc("CoinArc", AnimateArc.Target.COIN);
		fx.goldChestFX = Arc("GoldChestArc", AnimateArc.Target.GOLD_CHEST);
		fx.weaponChestFX = Arc("WeaponChestArc", AnimateArc.Target.WEAPON_CHEST);

		var chests = Add<NKChestManager>("ChestManager");
		// Both chest buttons start hidden and hide themselves again after their action, so one
		// chest gives one use.
		chests.goldChestGO = Btn("GoldChest", ui, () => { chests.OnGetBonusGoldPressed(); chests.goldChestGO.SetActive(false); }, false).gameObject;
		chests.weaponChestGO = Btn("WeaponChest", ui, () => { chests.ShowRandomWeaponDialog(); chests.weaponChestGO.SetActive(false); }, false).gameObject;
		var dialog = chests.UIRandomWeaponDialog = Make("WeaponDialog", ui, false);
		chests.randomWeaponImage = Add<Image>("WeaponImage", dialog.transform);
		// The sprites are listed in the same order as the weapon models below.
		chests.weaponImageList = new[] { Blank("cadalbog"), Blank("thornblade"), Blank("emberaxe") };
		chests.weaponList = new[]
		{
			new WeaponModel { name = "Cadalbog", minDamage = 0.02, maxDamage = 0.04, criticalRating = 5f, weaponResource = "cadalbog" },
			new WeaponModel { name = "Thornblade", minDamage = 0.03, maxDamage = 0.06, criticalRating = 8f, weaponResource = "thornblade" },
			new WeaponModel { name = "Ember Axe", minDamage = 0.05, maxDamage = 0.08, criticalRating = 12f, weaponResource = "emberaxe" },
		};
		var stats = chests.UIStatsGroup = Make("StatsGroup", dialog.transform, false);
		chests.nameLabel = Label("WeaponName", stats.transform);
		chests.damageLabel = Label("WeaponDamage", stats.transform);
		chests.criticalLabel = Label("WeaponCritical", stats.transform);
		chests.oldLeftDamageLabel = Label("OldLeftDamage", stats.transform);
		chests.oldRightDamageLabel = Label("OldRightDamage", stats.transform);
		chests.newLeftDamageLabel = Label("NewLeftDamage", stats.transform);
		chests.newRightDamageLabel = Label("NewRightDamage", stats.transform);
		chests.toggleEquipLeft = Add<Toggle>("EquipLeft", stats.transform);
		chests.toggleEquipRight = Add<Toggle>("EquipRight", stats.transform);
		// Either toggle changing runs the same check, so the pair is re-evaluated after every
		// change.
		chests.toggleEquipLeft.onValueChanged.AddListener(on => chests.checkIfEitherEquipIsSelected());
		chests.toggleEquipRight.onValueChanged.AddListener(on => chests.checkIfEitherEquipIsSelected());
		chests.BtnRandomWeaponConfirm = Make("WeaponConfirmGroup", dialog.transform, false);
		// The confirm button sits inside a group that starts hidden, so it cannot be clicked until
		// that group is shown.
		chests.BtnRecievedWeaponConfirm = Btn("WeaponConfirm", chests.BtnRandomWeaponConfirm.transform, chests.HideRandomWeaponDialog);
		chests.BtnReRollWeapon = Btn("Reroll", dialog.transform, chests.OnReRollRandomWeaponPressed, false).gameObject;

		var level = Add<NKLevelManager>("LevelManager");
		level.chestManager = chests;
		level.uiGameOver = Make("GameOver", ui, false);
		level.bossButton = Make("BossButton", ui, false);
		// The level transition starts visible and black; NKLevelManager fades it to clear and
		// hides it when a level starts.
		level.uiTransition = Make("LevelTransition", ui);
		level.transitionImage = level.uiTransition.AddComponent<Image>();
		level.transitionImage.color = Color.black;

		var players = Add<NKPlayerManager>("PlayerManager");
		players.spawnPoint = Make("SpawnPoint").transform;
		players.playerHealthSlider = Add<Slider>("HealthBar", ui);
		players.healthFillImage = Add<Image>("HealthFill", players.playerHealthSlider.transform);
		players.goldLabel = Label("GoldLabel", ui);

		var control = Add<MControlManager>("ControlManager");
		var autoPanel = Make("AutoPanel", ui);
		var manualPanel = Make("ManualPanel", ui);
		var autoButton = Btn("AutoBattle", ui, control.ToggleAutoBattle);
		// Set reaches private serialized fields that have no public setter.
		Set(control, "uiAuto", autoPanel);
		Set(control, "uiManual", manualPanel);
		Set(control, "autoBattleSprites", new[] { Blank("auto"), Blank("manual") });
		Set(control, "autoBattleImage", autoButton.GetComponent<Image>());
		Set(control, "optionsUI", Make("OptionsPanel", ui, false));
		// The joystick sits in the manual panel under the name that the "stick" command looks up.
		control.mJoystick = Add<Joystick>("Joystick", manualPanel.transform);

		var bonus = Add<DailyBonusManager>("DailyBonus");
		bonus.UIContainer = Make("DailyBonusDialog", ui, false);
		bonus.goDailyBonusList = new GameObject[7];
		// Seven day slots, each hidden until the bonus dialog shows it.
		for (int i = 0; i < 7; i++) bonus.goDailyBonusList[i] = Make("Day" + (i + 1), bonus.UIContainer.transform, false);
		// The daily points run 100 to 700, one value per day slot.
		bonus.dailyBonusPoints = new[] { 100, 200, 300, 400, 500, 600, 700 };
		Btn("ClaimBonus", bonus.UIContainer.transform, () => { bonus.onClaimTodayBonus(false); bonus.UIContainer.SetActive(false); });
		Btn("DoubleBonus", bonus.UIContainer.transform, bonus.onDoubleRewardByVideo);
		bonus.UIUnityDialog = Make("DailyVideoDialog", ui, false);
		// The dialog is hidden before the reward is granted.
		Btn("DailyVideoConfirm", bonus.UIUnityDialog.transform, () => { bonus.UIUnityDialog.SetActive(false); bonus.onDoubleBonusVideoComplete(); });
		Btn("DailyVideoDecline", bonus.UIUnityDialog.transform, () => bonus.UIUnityDialog.SetActive(false));
		Btn("ClearBonus", ui, bonus.tmpClear);
		bonus.pointsContainer = Make("PointsNotice", ui);
		// The points notice starts at y = -100.
		bonus.pointsContainer.transform.position = new Vector3(0, -100, 0);
		bonus.pointsLabel = Label("PointsLabel", bonus.pointsContainer.transform);

		var store = Add<NSKUIManager>("StoreUI");
		store.mainCamera = Add<Camera>("MainCamera");
		store.mainCamera.gameObject.AddComponent<CameraShake>();
		store.uiCamera = Add<Camera>("UICamera");
		store.storeContainer = (RectTransform)new GameObject("StorePanel", typeof(RectTransform)).transform;
		store.storeContainer.parent = ui;
		// The store panel starts hidden at y = -600, the same value HideStore is given, while
		// ShowStore is given 0.
		store.storeContainer.position = new Vector3(0, -600, 0);
		store.storeContainer.gameObject.SetActive(false);
		Btn("ShowStore", ui, () => store.ShowStore(0f));
		Btn("HideStore", store.storeContainer, () => store.HideStore(-600f));

		var light = Add<Light>("AmbientLight");
		var ambient = light.gameObject.AddComponent<MAmbientLightManager>();
		ambient.mLight = light;
		// Four ambient colours to choose from when the level changes.
		ambient.ambientColors = new[] { new Color(1f, 0.95f, 0.8f), new Color(0.7f, 0.8f, 1f), new Color(1f, 0.7f, 0.6f), new Color(0.8f, 1f, 0.8f) };

		var tiles = Add<MTileHandler>("Tiles");
		Set(tiles, "wallColliderContainer", Make("Walls", tiles.transform));

		// The hero.
		var hero = Make("Hero");
		// MEnemy attacks only objects tagged "Player".
		hero.tag = "Player";
		// The hero has 10 hit points and a solid 0.6-radius collider, unlike the enemy triggers.
		var heroHp = Agent(hero, 10, hudPrefab.gameObject, 0.6f, false);
		heroHp.playerAutoRegen = true;
		var anim = hero.AddComponent<HeroAnimationController>();
		anim.animation = Add<Animator>("Model", hero.transform);
		// The animator's speed is driven by the "animSpeed" parameter, which DSpeedUtil changes
		// through the same animator.
		anim.animation.speedParameter = "animSpeed";
		anim.animation.AddClip("idle", 1f, true);
		anim.animation.AddClip("run", 0.6f, true);
		anim.animation.AddClip("attack", 1f, true, Event(0.5f, "ApplyDamage"));
		// Skill 0 hits twice, with type 0 at 0.3 s and type 1 at 0.6 s, then reports its end at 1
		// s; PlaySkill(0) plays this clip by the name "skill0".
		anim.animation.AddClip("skill0", 1.2f, false, Event(0.3f, "ApplyDamageByType", 0), Event(0.6f, "ApplyDamageByType", 1), Event(1f, "OnSkillEnd"));
		anim.animation.AddClip("skill1", 1f, false, Event(0.5f, "ApplyDamageByType", 1), Event(0.9f, "OnSkillEnd"));
		anim.animation.AddClip("heal", 1f, false);
		anim.animation.AddClip("death", 1.5f, false);
		var manual = hero.AddComponent<MPlayerManualControl>();
		var targeting = hero.AddComponent<PTargeting>();
		targeting.animationController = anim;
		hero.AddComponent<MStatController>();
		var player = hero.AddComponent<MPlayer>();
		player.mTargeting = targeting;
		player.mAnimation = anim;
		// MStatController is added first so this lookup finds it.
		player.mStats = hero.GetComponent<MStatController>();
		player.playerMat = new[] { Add<Renderer>("Body", hero.transform) };
		Set(player, "playerManualControl", manual);
		Set(player, "meshEffectPrefab", meshEffect.gameObject);
		// Clip events on the Model child reach MPlayer through this proxy.
		anim.animation.gameObject.AddComponent<PAttackProxy>().mPlayer = player;
		var range = Add<Collider>("Range", hero.transform);
		range.isTrigger = true;
		range.radius = 30f;
		// A 30-radius trigger lets PRange feed nearby objects to the targeting component.
		range.gameObject.AddComponent<PRange>().PlayerTargetHandler = targeting;
		var hitBox = Add<Collider>("HitBox", hero.transform);
		hitBox.isTrigger = true;
		hitBox.radius = 0.5f;
		// The small 0.5-radius hit box reports to the same targeting component.
		hitBox.gameObject.AddComponent<PHitBox>().mTarget = targeting;
		// The left hand is created first, then the right, each linked to the player.
		foreach (var left in new[] { true, false })
		{
			var hand = Add<PWeaponHandler>(left ? "LeftHand" : "RightHand", hero.transform);
			hand.isLeftHand = left;
			hand.player = player;
			hand.swordOffset = Make("SwordOffset", hand.transform);
		}
		players.player = hero;
		players.playerController = anim;

		var speed = Add<DSpeedUtil>("SpeedUtil");
		speed.animation = anim.animation;
		speed.mAnimController = anim;
		speed.speedLabel = Label("SpeedLabel", ui, "1");
		Btn("SpeedUp", ui, speed.IncreaseSpeed);
		Btn("SpeedDown", ui, speed.DecreaseSpeed);

		// Two waves of two monsters.
		level.firstGroup = Group("Wave1", 6f, hudPrefab.gameObject, Group("Wave2", 14f, hudPrefab.gameObject, null));
	}
}
