/*
 * Fetches the stage model list from the server once and keeps it in a static dictionary keyed by
 * id, then answers lookups by id or by model name. Init sends a base-data request for the STAGE
 * section. Its success callback builds a fresh dictionary, stores it and only then sets isReady.
 * Its failure callback logs and calls Init again. Callers should check isReady before using
 * getData, getModel or getIndex, because model_map stays null until a response has been stored.
 */
using System.Collections.Generic;
using UnityEngine;


namespace DebugConnect {
    internal class StageModel{
        private static bool is_ready = false;

        public StageModel() {
        }

        private static Dictionary<int, SSvStageModel> model_map = null;

		public static bool isReady {
			get { return is_ready; }
		}
        public static void Init()
        {
            // A second call after a successful load sends no further request; calls made while a
            // request is still pending each send another one.
            if (is_ready)
            {
                return;
            }
            ServerComm.Request<GetBaseDataResponse>(GetBaseDataRequest.Create(SectionKind.STAGE, Boot.GetLanguage(), Boot.GetPlatformID()), new ServerCommRequestCallback<GetBaseDataResponse>(delegate(GetBaseDataResponse res)
            {
                Dictionary<int, SSvStageModel> dictionary = new Dictionary<int, SSvStageModel>();
                foreach (SSvStageModel current in res.stage_model_list)
                {
                    // Add throws if the server list repeats an id; the callback then ends before
                    // model_map and is_ready change.
                    dictionary.Add(current.id, current);
                }
                // The map is stored before the flag is raised, so whenever isReady reads true,
                // model_map is non-null.
                StageModel.model_map = dictionary;
                StageModel.is_ready = true;
            }), delegate(ServerWebResponse res)
            {
                Dorbetor.Log.e("StageModelData Load Error");
                StageModel.Init();
                return false;
            }, null);
        }

        public static SSvStageModel getData(int id)
        {
            // The indexer throws KeyNotFoundException for an unknown id, so getModel checks
            // ContainsKey before calling this.
            return StageModel.model_map[id];
        }

        public static string getModel(int id)
        {
            // Unknown ids fall back to this model name instead of throwing.
            string result = "TestNavStage";
            if (StageModel.model_map.ContainsKey(id))
            {
                result = StageModel.getData(id).model;
            }
            return result;
        }

        public static int getIndex(string modelName)
        {
            // Falls back to id 1 when no entry has the given model name.
            int result = 1;
            foreach (SSvStageModel current in StageModel.model_map.Values)
            {
                // The loop does not stop at a match, so if several entries share a model name, the
                // id of the last one enumerated is returned.
                if (current.model == modelName)
                {
                    result = current.id;
                }
            }
            return result;
        }

	}
}
