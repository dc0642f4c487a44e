using System.Collections.Generic;

/// <summary>
/// One skill record. Every field, numeric ones included, is held as text, so callers parse values
/// themselves.
/// </summary>
public class each_skill 
{
	// skill Number
	public string id;
	
	// skill name
	public string name;
	
	// skill type(attack system, recovery system, etc)
	public string type;
	
	// Skill Condition
	public string touch_off;
	
	// Skill effect range
	public string group;
	
	// Skill Level
	public string grade;
	
	// Skill level up
	public string next_grade_id;
	
	// Skill Learning Level
	public string learn_grade;
	
	// Preconditions for learning skill
	public string learn_tool;
	
	// Skill learning probability
	public string learn_probability;
	
	// Skill success rate
	public string probability ;
	
	// skill attribute value
	public string attr;
	
	// Value Used to Create Skill Value
	public string use_attr ;
	
	// Value Used to Create Skill Value - 1
	public string use_min_value;
	
	// Value Used to Create Skill Value 2
	public string use_max_value;
	
	// Other values used to make skill values - 1
	public string other_min_value;
	
	// Value Other Values Used to Create Skill Values-2
	public string other_max_value;
	
	// Description
	public string describe;
	
	// Skill effect
	public string value_type;
	
	// Organism attribute
	public string organism_attr;

}

/// <summary>
/// Lists its own type, so one instance is both a skill record and a list of records;
/// skill_manager.SkillList uses it as the list and reads each item's id.
/// </summary>
public class skill_ctrl : System.Collections.Generic.List<skill_ctrl>
{
	// skill Number
	public string id;
	
	// skill name
	public string name;
	
	// skill type(attack system, recovery system, etc)
	public string type;
	
	// Skill Condition
	public string touch_off;
	
	// Skill effect range
	public string group;
	
	// Skill Level
	public string grade;
	
	// Skill level up
	public string next_grade_id;
	
	// Skill Learning Level
	public string learn_grade;
	
	// Preconditions for learning skill
	public string learn_tool;
	
	// Skill learning probability
	public string learn_probability;
	
	// Skill success rate
	public string probability ;
	
	// skill attribute value
	public string attr;
	
	// Value Used to Create Skill Value
	public string use_attr ;
	
	// Value Used to Create Skill Value - 1
	public string use_min_value;
	
	// Value Used to Create Skill Value 2
	public string use_max_value;
	
	// Other values used to make skill values - 1
	public string other_min_value;
	
	// Value Other Values Used to Create Skill Values-2
	public string other_max_value;
	
	// Description
	public string describe;
	
	// Skill effect
	public string value_type;
	
	/// <summary>
	/// The id field is compared as text by skill_manager.getSkillbyId, so it must hold the plain
	/// number with no padding or spaces.
	/// </summary>
	public string organism_attr;
	//Attacks
	///<summary>
	///“α” of the skill .
	///</summary>
	/// <remarks>
	///The skill that keep attack.
	///</remarks>
	public string accept_num;
	///<summary>
	///“β” of the skill .
	///</summary>
	/// <remarks>
	///The accumulate damage.
	///</remarks>
	public string attack_num;
	///<summary>
	///“γ” of the skill .
	///</summary>
	/// <remarks>
	///The additional effect.
	///</remarks>
	public string continued;
	///<summary>
	///“δ” of the skill .
	///</summary>
	/// <remarks>
	///Forced change，heal delayed etc.
	///</remarks>
	public string batter;
	
}
