/// <summary>
/// Shared enums, two small data structs and two delegate types used across the game; most enums are
/// plain lists, while EquipSlotType, LimitType and TouchableOption hold bit flags meant to be
/// combined.
/// </summary>
public struct AIBehaviorData{
	public string name;
	public float probablity;
}

public enum AttackInputType
{
	Queue,
	AtOnce,
	Invalid,
}

public enum AttackType
{
	Melee,
	Missile,
}

public enum BuffType
{
	Normal,
	Periodic,
}

public enum ButtonMessage
{
	Action,
}

public enum ButtonPlaceType
{
	TopDown,
	LeftRight,
	RightLeft,
	DownTop,
	Custom,
}
public enum ButtonState
{
	Up,
	Down,
	Pressed,
	Moved,
	None,
};

public enum ConnectType
{
	IP,
	DNS,
}

public enum CoolTimeType
{
	TopDown,
	GreyToColorful,
}

public struct DamageData
{
	public string shape;
	public float ratio;
}

public enum Direction
{
	Left,
	Right,
}

public enum EffectElementType
{
	Particle,
	Trail,
	Object,
	Sound,
	None,
}

/// <summary>
/// Body parts take one bit each and sides take bits 6 and 7, so RightHand = 16 | 64 = 80; Invalid
/// combines ForeArm, Left and Body into 161.
/// </summary>
public enum EquipSlotType
{
	None = 0,
	Body = 1 << 0,
	Head = 1 << 1,
	Shoulder = 1 << 2,
	Chest = 1 << 3,
	Hand = 1 << 4,
	ForeArm = 1 << 5,
	Right = 1 << 6,
	Left = 1 << 7,
	RightHand = Hand | Right,
	LeftHand = Hand | Left,
	RightForeArm = ForeArm | Right,
	LeftForeArm = ForeArm | Left,
	Invalid = LeftForeArm | Body
}

public delegate void ExecuteDelegate(string key, UnityEngine.WWW assetBundleLoader);

public enum EventType
{
	Recovery,
	TriggerShape,
	MirrorImage,
	EarthQuake,
	Buff,
	DamageTrigger,
	AcquireGoldTrigger,
	DeathBomb,
	SummonMonster,
	DeathHole,
	IncreaseSkillPoint,
	RecoveryPotion,
	None,
}

public enum GaugeType
{
	TopBottom,
	BottomTop,
	LeftRight,
	RightLeft,
}

public enum InputDeviceType
{
	Keyboard,
	Mouse,
	Touch,
	Joystick,
	Gyro,
}

public enum InputStateType
{
	Horizontal,
	Vertical,
	Attack,
	Avoid,
	ChangeWeapon,
	BackAttack,
	GoToGameMenu,
	GoToGameScene,
	NewGame,
	ContinueGame,
	UseSkill,
	UseSkillSlot1,
	UseSkillSlot2,
	Pause,
	None,
}

public enum ItemInfoType
{
	HP,
	AtkPower,
	Defence,
}

public enum ItemKind
{
	None,
	Helmet,
	Bomb,
	Sword,
	Gauntlet,
	Gun,
	ShortSword,
	Chest,
	Shield,
	Set,
	Axe,
	TrollSword,
	TrollStone,
	WeaponDummy,
	StoneGolemDummy,
	LarvaKingDummy,
	Wand,
	DemonAxe,
	LastBossSword,
	RecoveryHP,
	IncreaseSP,
	ExpandWeaponSlot,
	AcquireGold,
}

public enum ItemType
{
	None,
	Weapon,
	SubWeapon,
	Armor,
	Consume,
	Invalid,
}

public enum JoyStickAxis
{
	Horizontal,
	Vertical,
	None,
}

/// <summary>
/// Later buttons count up by one from 330, so Button19 is 349.
/// </summary>
public enum JoyStickCode
{
	Button0 = 330,
	Button1,
	Button2,
	Button3,
	Button4,
	Button5,
	Button6,
	Button7,
	Button8,
	Button9,
	Button10,
	Button11,
	Button12,
	Button13,
	Button14,
	Button15,
	Button16,
	Button17,
	Button18,
	Button19,
};

/// <summary>
/// Each side sits 4 bits apart so sides combine, e.g. Left | Top = 257.
/// </summary>
public enum LimitType
{
	None = 0,
	Left = 1 << 0,
	Right = 1 << 4,
	Top = 1 << 8,
	Bottom = 1 << 12,
};

public enum MotionType
{
	Missile,
	Uniform,
	Sin,
	Owned,
	None,
}

public delegate void OnStateMessage(string stateName, StateMessage message);

public enum ReactionType
{
	ButtonDown,
	ButtonUp,
	ButtonMove,
}

/// <summary>
/// DragInOut = 3 allows both directions.
/// </summary>
public enum TouchableOption
{
	None,
	DragOut = 1 << 0,
	DragIn = 1 << 1,
	DragInOut = DragIn | DragOut,
}
