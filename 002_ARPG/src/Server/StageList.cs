/*
 * Fetches the stage master list from the server and turns the raw reply into typed stage and
 * enemy-set records. The constructor starts the request at once. The reply then arrives through
 * the onLoaded or onError override. Any error, or a reply with neither an error nor data, triggers
 * reconnect(). mData stays null until a full list has been parsed, so callers poll isFinished
 * before reading size or the indexer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Server
{
	public class StageList : Access
	{
		public StageList()
			: base("arpg/MasterData/getStageList", 30,
			Dcs.Security.Mode.X_OR, Dcs.Security.Mode.X_OR) {
			// The request starts as soon as the object is built.
			connect();
		}

		public bool isFinished() {
			// This turns true only after onLoaded assigns the finished list.
			return (mData != null) ? true : false;
		}

		public int size() {
			// Call this only after isFinished is true, because mData is null until then.
			return mData.Count;
		}

		public Data this[int i]
		{
			get
			{
				// The indexer searches by stage id, not by position. For example, with ids 101 and
				// 102, this[102] returns the second entry, and an unknown id returns null.
				for (int j = 0, sz = mData.Count; j < sz; ++j)
				{
					Data data = mData[j];
					if (data != null && data.id == i) return data;
				}

				return null;
			}
			// Writes through the indexer are ignored.
			set { }
		}

		public class Data
		{
			public int id;
			public string name;
			public string map;
			public int model;
			public Vector3 start;
			public int angle;
			public Color ambient;
			public float fog_density;
			public Color fog_color;
			public EnemySet[] enemy;
		}

		public class EnemySet
		{
			public int order;
			public int target;
			public int level;
			public int[] enemies;
			public int type;
			public Vector3 pos;
			public float radius;
			public int effect;
			public int gacha;
		}

		protected override void onLoaded(Dcs.Rpc rpc) {
			if (rpc.err != null)
			{
				// The error arrives as a double. Code 2 is also logged, but every error leads to
				// reconnect.
				int code = (int)((double)rpc.err);
				if(code == 2) {
					Dorbetor.Log.e("データベース接続エラー");
				}
				reconnect();
			}
			else if (rpc.data != null)
			{
				List<Data> list = new List<Data>();

				ArrayList a = rpc.data as ArrayList;
				for (int i = 0, sz = a.Count; i < sz; ++i)
				{
					Data d = new Data();

					Hashtable h = a[i] as Hashtable;
					// Every numeric field in the reply is boxed as a double, so each one is
					// unboxed as double before narrowing.
					d.id = (int)((double)h["i"]);
					d.name = h["n"] as string;
					d.map = h["mm"] as string;
					d.model = (int)((double)h["m"]);
					d.start = new Vector3((float)((double)h["sx"]),
						(float)((double)h["sy"]), (float)((double)h["sz"]));
					d.angle = (int)((double)h["a"]);
					d.ambient = new Color((float)((double)h["r"]),
						(float)((double)h["g"]), (float)((double)h["b"]));
					d.fog_density = (float)((double)h["f"]);
					// Fog colour is read only when the density is positive. Otherwise it keeps the
					// default Color.
					if(d.fog_density > 0.0f) {
						d.fog_color = new Color((float)((double)h["fr"]),
							(float)((double)h["fg"]), (float)((double)h["fb"]));
					}

					ArrayList sh = h["e"] as ArrayList;
					d.enemy = new EnemySet[sh.Count];
					for (int j = 0, ez = sh.Count; j < ez; ++j)
					{
						EnemySet e = new EnemySet();

						Hashtable eh = sh[j] as Hashtable;
						e.order = (int)((double)eh["o"]);
						e.target = (int)((double)eh["t"]);
						e.level = (int)((double)eh["e"]);

						ArrayList esh = eh["s"] as ArrayList;
						e.enemies = new int[esh.Count];
						for (int k = 0, esz = esh.Count; k < esz; ++k)
						{
							e.enemies[k] = (int)((double)esh[k]);
						}

						e.type = (int)((double)eh["r"]);
						e.pos = new Vector3((float)((double)eh["x"]),
							(float)((double)eh["y"]), (float)((double)eh["z"]));
						e.radius = (float)((double)eh["d"]);
						e.effect = (int)((double)eh["f"]);
						e.gacha = (int)((double)eh["g"]);

						d.enemy[j] = e;
					}

					list.Add(d);
				}

				// The list is published only after all entries have parsed.
				mData = list;
			}
			else
			{
				Dorbetor.Log.e("取得でーたが変");
				reconnect();
			}
		}

		protected override void onError(int error_code)
		{
			// Each transport error is logged and retried.
			Dorbetor.Log.e("Server.DungeonList.onError code:" + error_code);
			reconnect();
		}

		private List<Data> mData;
	};
} // namespace Server
