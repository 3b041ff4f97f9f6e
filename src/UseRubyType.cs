/// <summary>
/// What rubies are spent on. The name (ToString) is sent to the server with the ruby check.
/// </summary>
public enum UseRubyType
{
	NONE,
	buy_money,
	buy_animal,
	buy_accessory,
	extend_animalbox,
	extend_facilitybox,
	shopitem_decoparts,
	shortage_material,
	shortage_material_boat_repair,
	shortage_orderitem,
	shortage_tools,
	shortage_explorertools,
	skiptime_animal,
	skiptime_building,
	skiptime_crops,
	skiptime_explorer,
	skiptime_extendfield,
	skiptime_fishery,
	skiptime_fishingbait,
	skiptime_fishingrod,
	skiptime_flowers,
	skiptime_fruit,
	skiptime_goods,
	skiptime_repair_boat,
	skiptime_visitor,
	skiptime_visitor_event,
}
