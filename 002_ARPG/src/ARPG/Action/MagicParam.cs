/*
 * Copies one server skill record (SSvSkill) into a battle-side MagicParam field by field, renaming
 * only recast to mp.
 */
namespace ARPG.Action
{
	/// <summary>
	/// Skill definition for battle: the server's SSvSkill, plus mp, the recast read as the MP
	/// cost that the skill button waits for.
	/// </summary>
	public class MagicParam
	{
		public int id;
		public string name;
		public string info;
		public int icon;
		public int effect;
		public int effect2;
		public int effect3;
		public int text;
		public int attr;
		public int power;
		public float mp;
		public int type;
		public float range;
		public float offset;
		public float angle;
		public float delay;
		public float data;
		public float data2;
		public float data3;
		public int status;
		public float st_rate;
		public float st_time;
		public float st_data;
		public int attack;
		public int penetrable;
		public int vdelay;
		public string vfile;

		/// <summary>
		/// s must not be null, since every field is read from it directly, and no value is checked
		/// or converted on the way.
		/// </summary>
		public MagicParam (SSvSkill s)
		{
			id = s.id;
			name = s.name;
			info = s.info;
			icon = s.icon;
			effect = s.effect;
			effect2 = s.effect2;
			effect3 = s.effect3;
			text = s.text;
			attr = s.attr;
			power = s.power;
			mp = s.recast;
			type = s.type;
			range = s.range;
			offset = s.offset;
			angle = s.angle;
			delay = s.delay;
			data = s.data;
			data2 = s.data2;
			data3 = s.data3;
			status = s.status;
			st_rate = s.st_rate;
			st_time = s.st_time;
			st_data = s.st_data;
			attack = s.attack;
			penetrable = s.penetrable;
			vdelay = s.vdelay;
			vfile = s.vfile;
		}
	}
}
