/// <summary>
/// Holds SQL text as static strings for a local database. The strings are statements that create
/// tables only when they are absent, matching INSERT OR REPLACE statements with one ? placeholder
/// per listed column, and drops for the card and deck tables. Callers bind values in the order of
/// each column list, so a column added to a CREATE must also be added to its INSERT column list and
/// placeholder count. Because every table has a primary key, INSERT OR REPLACE overwrites a row
/// with the same key instead of adding a duplicate.
/// </summary>
public class ConfigSQL
{
	public static string htap = "CREATE DATABASE IF NOT EXISTS Weldelia_KKND;";
	
	/// <summary>
	/// Only these two tables have drop statements. Running a drop before its create statement
	/// rebuilds the table empty, since creation is skipped while the table exists.
	/// </summary>
	public static string dropTblCard = "DROP TABLE IF EXISTS tbl_card;";
	public static string dropTblDeckGod = "DROP TABLE IF EXISTS tbl_deckGod;";
	//--------------------------------- Create Table --------------------------------//
	public static string creatTblCityPage = "CREATE TABLE IF NOT EXISTS tbl_cityPage (cityId INTEGER, pageId INTEGER, pageType INTEGER, unLock INTEGER, PRIMARY KEY (cityId, pageId));";
	public static string insertTblCityPage = "INSERT OR REPLACE INTO tbl_cityPage (cityId, pageId, pageType, unLock) VALUES(?,?,?,?);";
	
	public static string creatTblCity = "CREATE TABLE IF NOT EXISTS tbl_city (id INTEGER PRIMARY KEY, name TEXT, nameVi TEXT, description TEXT, descriptionVi TEXT, race INTEGER, towerCount INTEGER, clanEnable INTEGER, joinEnable INTEGER, lowerLimit INTEGER, upperLimit INTEGER);";
	/// <summary>
	/// Eleven columns and eleven placeholders; values bind in column order, with id first.
	/// </summary>
	public static string insertTblCity = "INSERT OR REPLACE INTO tbl_city (id, name, nameVi, description, descriptionVi, race, towerCount, clanEnable, joinEnable, lowerLimit, upperLimit) VALUES(?,?,?,?,?,?,?,?,?,?,?);";
	
	public static string creatTblMine = "CREATE TABLE IF NOT EXISTS tbl_mine (id INTEGER PRIMARY KEY, name TEXT, nameVi TEXT, amount INTEGER, timeChiem INTEGER, timeBaoveDoat INTEGER, heroId INTEGER, nameHero TEXT, description TEXT, descriptionVi TEXT, x INTEGER, y INTEGER, type INTEGER, levelLimit INTEGER, raceId INTEGER, pageId INTEGER);";
	/// <summary>
	/// Sixteen placeholders; x and y sit between descriptionVi and type, so bindings must follow
	/// this exact order.
	/// </summary>
	public static string insertTblMine = "INSERT OR REPLACE INTO tbl_mine (id, name, nameVi, amount, timeChiem, timeBaoveDoat, heroId, nameHero, description, descriptionVi, x, y, type, levelLimit, raceId, pageId) VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?);";
	
	/// <summary>
	/// Skills per base card are kept in tbl_basecardskill, keyed by (baseCardId, skillId), and not
	/// in this table.
	/// </summary>
	public static string creatTblBaseCard = "CREATE TABLE IF NOT EXISTS tbl_basecard (id INTEGER PRIMARY KEY, name TEXT, nameVi TEXT, nameAlt TEXT, nameAltVi TEXT, description TEXT, descriptionVi TEXT, star INTEGER, level INTEGER, cost INTEGER, cooldown INTEGER, raceId INTEGER, attack INTEGER, hp INTEGER, attackIncrement INTEGER, hpIncrement INTEGER, x INTEGER, y INTEGER, w INTEGER, h INTEGER, maxItem INTEGER, block INTEGER, maxHpGem INTEGER, maxAttackGem INTEGER, maxFusionGem INTEGER)";
	public static string creatTblBaseCardSkill = "CREATE TABLE IF NOT EXISTS tbl_basecardskill (baseCardId INTEGER, skillId INTEGER, pf INTEGER, unlockLevel INTEGER, activationType INTEGER, type INTEGER, PRIMARY KEY (baseCardId, skillId));";
	public static string insertTblBaseCard = "INSERT OR REPLACE INTO tbl_basecard (id, name, nameVi, nameAlt, nameAltVi, description, descriptionVi, star, level, cost, cooldown, raceId, attack, hp, attackIncrement, hpIncrement, x, y, w, h, maxItem, block, maxHpGem, maxAttackGem, maxFusionGem) VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?);";
	public static string insertTblBaseCardSkill = "INSERT OR REPLACE INTO tbl_basecardskill (baseCardId, skillId, pf, unlockLevel, activationType, type) VALUES(?,?,?,?,?,?);";
	/// <summary>
	/// Ends at the equals sign, so the caller appends the id. For example, appending 12 deletes
	/// every skill row whose baseCardId is 12, all at once rather than one (baseCardId, skillId)
	/// pair.
	/// </summary>
	public static string deleteTblBaseCardSkill = "DELETE FROM tbl_basecardskill WHERE baseCardId = ";
	
	public static string creatTblSkill = "CREATE TABLE IF NOT EXISTS tbl_skill (id INTEGER PRIMARY KEY, name TEXT, nameVi TEXT, description TEXT, descriptionVi TEXT, powerFactor1 INTEGER, powerFactor2 INTEGER, skillType INTEGER);";
	public static string insertTblSkill = "INSERT OR REPLACE INTO tbl_skill (id, name, nameVi, description, descriptionVi, powerFactor1, powerFactor2, skillType) VALUES(?,?,?,?,?,?,?,?);";
	
	public static string creatTblItem = "CREATE TABLE IF NOT EXISTS tbl_item (id INTEGER PRIMARY KEY, category INTEGER, type INTEGER, name TEXT, nameVi TEXT, description TEXT, descriptionVi TEXT, gold INTEGER, silver INTEGER, mysgem INTEGER, avatarId INTEGER, isJoin INTEGER, option INTEGER, colorLevel TEXT, race INTEGER, maxItem INTEGER);";
	public static string insertTblItem = "INSERT OR REPLACE INTO tbl_item (id, category, type, name, nameVi, description, descriptionVi, gold, silver, mysgem, avatarId, isJoin, option, colorLevel, race, maxItem) VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?);";
	
	public static string creatTblCard = "CREATE TABLE IF NOT EXISTS tbl_card (id INTEGER PRIMARY KEY, baseId INTEGER, currentAttack INTEGER, currentHp INTEGER, currentCooldown INTEGER, level INTEGER, isUnlockLevel10 INTEGER, cooldown INTEGER, isDelete INTEGER, currentCost INTEGER, lockCard INTEGER, baseCardSkillId INTEGER, levelSkill INTEGER);";
	public static string insertTblCard = "INSERT OR REPLACE INTO tbl_card (id, baseId, currentAttack, currentHp, currentCooldown, level, isUnlockLevel10, cooldown, isDelete, currentCost, lockCard, baseCardSkillId, levelSkill) VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?);";
	
	/// <summary>
	/// Keyed by skillId alone, so each skill has exactly one frame row.
	/// </summary>
	public static string creatTblSkillImg = "CREATE TABLE IF NOT EXISTS tbl_skill_img (skillId INTEGER PRIMARY KEY, frame INTEGER);";
	public static string insertTblSkillImg = "INSERT OR REPLACE INTO tbl_skill_img (skillId, frame) VALUES(?,?);";
	
	/// <summary>
	/// Localized text uses Vi, Zh and In suffixes beside each unsuffixed column. The unsuffixed
	/// name and descriptions come early, the suffixed sets later, and soul last. The insert keeps
	/// the same order with 17 placeholders.
	/// </summary>
	public static string creatTblGod = "CREATE TABLE IF NOT EXISTS tbl_god (id INTEGER PRIMARY KEY, name TEXT, star INTEGER, turn INTEGER, skillId INTEGER, conditionDescription TEXT, godSkillDescription TEXT, nameVi TEXT, nameZh TEXT, nameIn TEXT, conditionDescriptionVi TEXT, conditionDescriptionZh TEXT, conditionDescriptionIn TEXT, godSkillDescriptionVi TEXT, godSkillDescriptionZh TEXT, godSkillDescriptionIn TEXT, soul INTEGER);";
	public static string insertTblGod = "INSERT OR REPLACE INTO tbl_god (id, name, star, turn, skillId, conditionDescription, godSkillDescription, nameVi, nameZh, nameIn, conditionDescriptionVi, conditionDescriptionZh, conditionDescriptionIn, godSkillDescriptionVi, godSkillDescriptionZh, godSkillDescriptionIn, soul) VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?);";
	
	public static string creatTblDeckGod = "CREATE TABLE IF NOT EXISTS tbl_deckGod (id INTEGER PRIMARY KEY, heroId INTEGER, level INTEGER, exp INTEGER, godId INTEGER, isDelete INTEGER);";
	public static string insertTblDeckGod = "INSERT OR REPLACE INTO tbl_deckGod (id, heroId, level, exp, godId, isDelete) VALUES(?,?,?,?,?,?);";
	
	public static string esabatad = "/sound/en/aac20_2312_en_28_00.ogg";
}
