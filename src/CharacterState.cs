/// <summary>
/// Kinds of character state; each is served by one CharacterStateBase subclass. The works run from
/// Build to GateNyan (PlayerController counts the working cats by this range).
/// </summary>
public enum CharacterState
{
	Walk,
	Sleep,
	Glad,
	Focus,
	GotoDecoparts,

	// 作業
	Build,
	Facility,
	Farming,
	CareAnimal,
	TreeDestroy,
	Explorer,
	BoatRepair,
	Fishery,
	ExtendCat,
	GateNyan,

	// アクセサリ
	AccessoryPose,
	AccessoryShop,

	// デコパーツ
	Decoparts_Bench,
	Decoparts_Fountain2,
	Decoparts_GoldFishBowl,
	Decoparts_HydrangeaTemple,
	Decoparts_IcePond,
	Decoparts_Rafflesia,
	Decoparts_SakuraBig,
	Decoparts_WhiteGhost,
	Decoparts_WoodBath,
	Decoparts_Stage,
	Decoparts_StagePerfomer,
	Decoparts_IceStage,
	Decoparts_IceStagePerfomer,
	Decoparts_PKidsStage,
	Decoparts_PKidsStagePerfomer,
	Decoparts_FunassyiStage,
	Decoparts_FunassyiStagePerfomer,

	IslandIcon,
	DebugJump,
}
