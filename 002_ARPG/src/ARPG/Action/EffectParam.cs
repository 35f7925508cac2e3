namespace ARPG.Action
{
	/// <summary>
	/// Effect definition (the server's SSvEffectParam): the asset file played for an effect id,
	/// how long it stays, and its sound.
	/// </summary>
	public class EffectParam
	{
		/// <summary>Number of effects in the last loaded effect table.</summary>
		public static int size;

		public int id;
		public string name;
		public string file;
		public float time;
		public int se_id;
		public float se_delay;
		public string script;
		public int type;

		public EffectParam (SSvEffectParam s)
		{
			id = s.id;
			name = s.name;
			file = s.file;
			time = s.time;
			se_id = s.se_id;
			se_delay = s.se_delay;
			script = s.script;
			type = s.type;
		}
	}
}
