/*
 * Holds a static set of item names, made by calling ToString on ItemList members, that
 * DecopartsManager.IsWearingEnable matches against a placed part's GameObject name. In
 * DecopartsManager.GetUsableDecoparts, a part whose name is in the set is skipped for any cat
 * whose accessory manager reports that it cannot unset.
 */
using System.Collections.Generic;

public static class DecopartsBlackList {

	/// <summary>
	/// Membership is an exact string match with HashSet's default comparer, so transform.name must
	/// equal the enum member's ToString text character for character. A name with any extra prefix
	/// or suffix is not matched, and that part counts as wearing-enabled. The set is public and
	/// mutable, so code can add or remove names at runtime and every later IsWearingEnable call
	/// sees the change.
	/// </summary>
	public static HashSet<string> WearingBlackList = new HashSet<string>() {ItemList.SKIGROUND.ToString(),
																			 ItemList.KAMINARIMON.ToString(),
																			 ItemList.NYANKOIGLOO.ToString(),
	                                                                         ItemList.SALARDEUYUNI.ToString(),
	                                                                         ItemList.FUNASSYIDOME.ToString(),
	                                                                         ItemList.HALLOWEENCOFFIN.ToString(),
	                                                                         ItemList.HEARTBOX.ToString(),
	                                                                         ItemList.TEACUPRED.ToString(),
	                                                                         ItemList.TEACUPBLUE.ToString(),
	                                                                         ItemList.SNOOPYDOGHOUSE.ToString(),
	                                                                         ItemList.HALLOWEENPUMPKINBOX.ToString(),
	                                                                         ItemList.BALLPOOL.ToString(),
	                                                                         ItemList.HINAPOOL.ToString(),
	                                                                         ItemList.FLOWERBASKET.ToString(),
	                                                                         ItemList.APPLEHOUSE.ToString(),
	                                                                         ItemList.STARFESHOUSE.ToString(),
	                                                                         ItemList.NORTHEUROHOUSE1.ToString(),
	                                                                         ItemList.TANGLEDHOUSE.ToString(),
	                                                                         ItemList.HYDRANGEAPOND.ToString(),
	                                                                         ItemList.PONDANDBRIDGE.ToString(),
	                                                                         ItemList.FROGSLIDE.ToString(),
																			 ItemList.CASTLEPLAYEQUIP2.ToString(),
                                                                             ItemList.SPIRALSLIDE.ToString(),
                                                                             ItemList.PUMPKINWAGON.ToString(),
                                                                             ItemList.PUMPKINWAGON2.ToString()
																			};
	}
