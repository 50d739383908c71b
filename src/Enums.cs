/*
 * Shared game enumerations: state sets for shields, hands, tasks, particles, fades, doors, popups,
 * sources, videos, gifts and the main game loop, plus reward, item, currency, shop and in-app
 * purchase identifiers. No member sets an explicit value, so each integer is the member's
 * zero-based position, and inserting or reordering members shifts every later one. RewardValues
 * repeats the member names of Wands, Spells, Chests, Gold and Crystal, but at different integers,
 * so mapping between them has to go by name, not by cast.
 */
using UnityEngine;

public enum ShieldState
{
	NONE,
	ACTIVE,
	INACTION,
	PASSIVE
}

public enum HandState
{
	IDLE,
	UP,
	WAIT,
	DOWN
}

public enum TaskState
{
	NONE,
	IDLE,
	ACTIVE,
	PASSIVE,
	FINISHED
}

public enum ParticleState
{
	ACTIVE,
	REMOVING,
	PASSIVE
}

public enum FadeState
{
	NONE,
	FADE_IN,
	FADE_OUT,
	IDLE
}

public enum PartType
{
	HEAD,
	BODY,
	LEFT_HAND,
	RIGHT_HAND,
	LEFT_LEG,
	RIGHT_LEG
}

public enum HitPlace
{
	BODY,
HEAD,
BONUS
}

public enum WandState {
	LIGHT,
	DARK
}

public enum GameState
{
	NONE,
	START,
	TONEXT,
	GAME,
	SHOOTING,
	SHOOT,
	WAITNEXT,
	FINISHDELAY,
	FINISH,
	REPLAY,
	WAIT
}

/// <summary>
/// The Boost_ members share suffixes with the plain boost names in RewardValues (X2, BIGWAND,
/// SHIELD, POWERSHOT), with RandChar first at 0.
/// </summary>
public enum RewardTypes
{RandChar,
RandWand,
RandSpell,
RandCoins,
RandCrystals,
Boost,
Boost_X2,
Boost_BIGWAND,
Boost_SHIELD,
Boost_POWERSHOT,
ItemChar,
ItemWand,
ItemSpell,
AllLocation,
AllChars,
AllSpells,
ItemChest,
REMOVE_ADS,
PERMANENT
}

/// <summary>
/// A flat list of every reward payload name. Spells.s04 is 1, but s04 here is 27 (NONE 0, then 26
/// character and wand names), so a value can move between these enums only through its name. Name
/// parsing is case-sensitive by default, so NONE here does not match None in Wands or Spells.
/// </summary>
public enum RewardValues
{NONE,horace,
nymphadora,
bellatrix,
deatheater,
dementor,
dobby,
dumbledore,
fleur,
grindelwald,
hagrid,
harry,
harryquidditch,
hermione,
luna,
madeye,
malfoi,
minerva,
newt,
quirrell,
ron,
seraphina,
snape,
tina,
umbridge,
voldemort,
fleurgreen,
s04,
s05,
s06,
s07,
s08,
s09,
s10,
s12,
s13,
s14,
s15,
s16,
s17,
s18,
Permanent_X2,
Permanent_BIGWAND,
Permanent_SHIELD,
Permanent_POWERSHOT,
Gold1,
Gold2,
Gold3,
Crystal1,
Crystal2,
Crystal3,
X2,
BIGWAND,
SHIELD,
POWERSHOT,
SILVER,
GOLD,
PURPLE,
characters1,
characters2,
charactersspells,
characterswands,
spells1,
spells2,
spellswands,
wands1,wands2,
spellcharacterswands}

public enum Message_Type
{
	MESSAGE,
	WARNING,
	ERROR
}

/// <summary>
/// Same member names in the same order as SOURCE_STATE, so a cast between the two keeps the
/// meaning, but they remain separate types.
/// </summary>
public enum POPUP_STATE{
	PASSIVE,
	ACTIVE,
	IN_PROCESS
}

public enum StandType
{
	Broom,
	Tower,
	WATER,
	Stand
}

public enum SOURCE_STATE
{
	PASSIVE,
	ACTIVE,
	IN_PROCESS
}

public enum VIDEO_STATE
{
	NONE,
	WATCHED,
	ERROR,
	CANCEL
}

public enum EARN_TYPE
{
	FREE,
	BUY,
	FACEBOOK,
	RATE,
	TWEETER
}

/// <summary>
/// NONE is 0 in both GIFT_TYPE and GIFT_STATE, so a default-initialized field of either type reads
/// as NONE.
/// </summary>
public enum GIFT_TYPE {NONE,FREE,VIDEO}

public enum GIFT_STATE {NONE,COUNT_DOWN,OPENED,NOT_AVAILABLE}

public enum RewardIcons {
	none,
	rewards_earn_youtube,
	rewards_earn_twitter,
	rewards_earn_rate,
	rewards_earn_facebook,
	rewards_earn_ads
}

public enum DoorState
{
	NONE,
	CLOSED,
	OPENED,
	ACTION
}

public enum ProductStates{
None,
Opened,
Closed
}

public enum ProductTypeGame{
Location,
Char,
Wand,
Spell,
Chest
}

public enum ProductType_Shop
{
	ITEM,
	PACK,
	SERVICE
}

/// <summary>
/// Member names spell the type strings used in the InAppProduct attributes (Consumable,
/// NonConsumable); Subscription appears in none of them.
/// </summary>
public enum InAppType
{
	Consumable,
	NonConsumable,
	Subscription
}

/// <summary>
/// Each member carries an InAppValue with a label, a type string spelled like an InAppType name, a
/// dotted identifier and a tag array; NONE has empty strings throughout. The names Permanent_2X and
/// Permanent_POWERSHOOT differ from RewardValues' Permanent_X2 and Permanent_POWERSHOT, so a lookup
/// by name between these enums misses them.
/// </summary>
public enum InAppProduct
{
	[InAppValue("", "", "", new string[] { "" })]
	NONE,
	[InAppValue("Gems 1", "Consumable", "com.prilaria.elfinsmh2.gem_pack1", new string[] { "GemPack", "Shop" })]
	ITEM_GEMS1,
	[InAppValue("Gems 2", "Consumable", "com.prilaria.elfinsmh2.gem_pack2", new string[] { "GemPack", "Shop" })]
	ITEM_GEMS2,
	[InAppValue("Gems 3", "Consumable", "com.prilaria.elfinsmh2.gem_pack3", new string[] { "GemPack", "Shop" })]
	ITEM_GEMS3,
	[InAppValue("Gems 4", "Consumable", "com.prilaria.elfinsmh2.gem_pack4", new string[] { "GemPack", "Shop" })]
	ITEM_GEMS4,
	[InAppValue("Gems 5", "Consumable", "com.prilaria.elfinsmh2.gem_pack5", new string[] { "GemPack", "Shop" })]
	ITEM_GEMS5,
	[InAppValue("Gems 6", "Consumable", "com.prilaria.elfinsmh2.gem_pack6", new string[] { "GemPack", "Shop" })]
	ITEM_GEMS6,
	[InAppValue("Special Gems 1", "NonConsumable", "com.prilaria.elfinsmh2.special_gems1", new string[] { "Special", "PopUp" })]
	PACK_SPECIAL_GEMS1,
	[InAppValue("Special All Locations", "NonConsumable", "com.prilaria.elfinsmh2.special_all_locs", new string[] { "Special", "PopUp" })]
	PACK_SPECIAL_ALLLOCATIONS,
	[InAppValue("Special All Chars", "NonConsumable", "com.prilaria.elfinsmh2.special_all_chars", new string[] { "Special", "PopUp" })]
	PACK_SPECIAL_ALLCHARS,
	[InAppValue("Special All Spells", "NonConsumable", "com.prilaria.elfinsmh2.special_all_spells", new string[] { "Special", "PopUp" })]
	PACK_SPECIAL_ALLSPELLS,
	[InAppValue("Special Premium Boosts", "NonConsumable", "com.prilaria.elfinsmh2.special_prm_bsts", new string[] { "Special", "PopUp" })]
	PACK_SPECIAL_PRMBSTS,
	[InAppValue("Special hrqdch", "NonConsumable", "com.prilaria.elfinsmh2.special_hrqdch", new string[] { "Special", "PopUp" })]
	PACK_SPECIAL_HRQDCH,
	[InAppValue("Permanent 2X", "NonConsumable", "com.prilaria.elfinsmh2.permaboost_2x", new string[] { "Boost", "PopUp" })]
	Permanent_2X,
	[InAppValue("Permanent Big Wand", "NonConsumable", "com.prilaria.elfinsmh2.permaboost_bigwand", new string[] { "Boost", "PopUp" })]
	Permanent_BIGWAND,
	[InAppValue("Permanent Shield", "NonConsumable", "com.prilaria.elfinsmh2.permaboost_shield", new string[] { "Boost", "PopUp" })]
	Permanent_SHIELD,
	[InAppValue("Permanent PowerShoot", "NonConsumable", "com.prilaria.elfinsmh2.permaboost_power", new string[] { "Boost", "PopUp" })]
	Permanent_POWERSHOOT,
	[InAppValue("Coins Gems Remove Ads", "NonConsumable", "com.prilaria.elfinsmh2.gems_ads_coins", new string[] { "Other", "PopUp" })]
	PACK_REMOVEADS,
	[InAppValue("REMOVE ADS + COINS + INSTANT REVIVE", "NonConsumable", "com.prilaria.elfinsmh2.ads_rev_coins", new string[] { "Other" })]
	REVIVE_PURCHASE1,
	[InAppValue("COINS + INSTANT REVIVE", "Consumable", "com.prilaria.elfinsmh2.rev_coins", new string[] { "Other", "PopUp" })]
	REVIVE_PURCHASE2,
	[InAppValue("COINS", "Consumable", "com.prilaria.elfinsmh2.boost_coins", new string[] { "CoinPack", "PopUp" })]
	REVIVE_PURCHASECOINS
}

/// <summary>
/// Every name after NONE also appears in RewardValues, at a different integer.
/// </summary>
public enum Chests
{
	NONE,
	SILVER,
	GOLD,
	PURPLE,
	characters1,
	characters2,
	charactersspells,
	characterswands,
	spells1,
	spells2
}

/// <summary>
/// Like Gold, these names reappear in RewardValues at other integers.
/// </summary>
public enum Crystal
{
	Crystal1,
	Crystal2,
	Crystal3
}

/// <summary>
/// Starts with Gold1 at 0 and has no none member, unlike Chests and Wands, where 0 means none.
/// </summary>
public enum Gold
{
	Gold1,
	Gold2,
	Gold3
}

public enum ShopCoins
{
	COINS1,
	COINS2,
	COINS3
}

public enum Schools
{
	None,
	SCHOOL_1,
	SCHOOL_2,
	SCHOOL_3,
	SCHOOL_4
}

/// <summary>
/// 0 is None; the s-prefixed names and their order match the spell entries in RewardValues.
/// </summary>
public enum Spells
{
	None,
	s04,
	s05,
	s06,
	s07,
	s08,
	s09,
	s10,
	s12,
	s13,
	s14,
	s15,
	s16,
	s17,
	s18
}

/// <summary>
/// 0 is None; every other name also appears in RewardValues, at a higher integer.
/// </summary>
public enum Wands
{
	None,
	bellatrix,
	deatheater,
	dobby,
	dumbledore,
	fleur,
	fleurgreen,
	grindelwald,
	hagrid,
	harry,
	hermione,
	luna,
	madeye,
	malfoi,
	minerva,
	newt,
	quirrell,
	ron,
	seraphina,
	snape,
	tina,
	umbridge,
	voldemort
}
