/// <summary>
/// Motions of a character. None (0) means no motion: an unset work animation or accessory motion.
/// </summary>
public enum CharaAnime
{
	None = 0,

	// 基本
	Wait,
	Walk,
	Run,
	Turn,
	FastTurn,
	Glad,
	GladMute,
	GladMute2,
	Angry,
	Surprise,
	Touch,
	Jump1,
	Jump3,
	JumpWithScoop2,
	Tumble,
	Tumble1,
	Tumble2,

	// 座る・寝る
	Sit,
	Sit2,
	Sitdown,
	Sitdown2,
	Situp,
	Situp2,
	SitShake,
	SitSide_ShakeHand,
	Crouch,
	SleepBegin,
	Sleeping,
	SleepingOpenEye,
	SleepEnd,

	// 作業
	Hammer,
	FarmCare,
	Kuwa,
	PickaxeNoSE,
	Watering,
	Food,
	TruckBegin,
	TruckEnd,
	TruckThrow,

	// 釣り
	FishingStart,
	Fishing,
	FishingCatching,
	FishingCatch,
	FishingSuccess,
	FishingSuccessWait,
	FishingFailed,

	// 遊び・アクセサリ
	CatPlay,
	RainCoat,
	Sing,
	DrumNoTool,
}
