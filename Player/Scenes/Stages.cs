using UnityEngine;

public static partial class SceneTable
{
	// A stage model scene (GetBaseData stage_model_list; ActionMain loads it by name once its bundle is in): its art is missing, so
	// it is a plain ground, a slab whose top is the floor at height 0, on the stage layer (ARPG.Action.Layer.ID.Stage) that the
	// battle's ground and wall rays look for (ActionPlayer.move_layer_mask_stage, ActionEnemy's 1024, ActionLayer.FIELD).
	static void Stage(GameObject[] roots)
	{
		GameObject ground = new GameObject("Ground");
		ground.transform.parent = roots[0].transform;
		ground.layer = (int)ARPG.Action.Layer.ID.Stage;
		BoxCollider box = ground.AddComponent<BoxCollider>();
		box.size = new Vector3(100f, 1f, 100f);
		box.center = new Vector3(0f, -0.5f, 0f);
	}
}
