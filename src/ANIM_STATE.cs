/// <summary>
/// Holds static integer codes for animation states. These are mutable static fields, not constants.
/// Attack and skill variants follow a pattern: a two-digit base (21, 22, 23) plus a three-digit
/// sub-step (212, 213, 231).
/// </summary>
public class ANIM_STATE
{
	public static int DIE = 30;
	public static int ATTACK_1 = 11;
	public static int ATTACK_2 = 12;
	public static int ATTACK_3 = 13;
	public static int SKILL_1 = 21;
	public static int SKILL_1_2 = 212;
	public static int SKILL_1_3 = 213;
	public static int SKILL_2 = 22;
	public static int SKILL_2_2 = 222;
	public static int SKILL_2_3 = 223;
	public static int DIZZY = 32;
	public static int HIT = 31;
	public static int READY = 1;
	public static int RUN = 9990;
	public static int SHOW = 41;
	public static int LOADING = 38;
	public static int SKILL_3 = 23;
	public static int SKILL_3_1 = 231;
	public static int SKILL_3_2 = 232;
}
