/*
 * A minimap that turns with the camera and places pooled icons for players, ghosts, enemies and
 * the warp gate each frame. Icons are kept in one list per ObjType, created when needed by
 * getIcon, and the unused ones are deactivated by hideIcon after each pass. initStage loads the
 * map texture and sets the world-to-map scale that every position uses.
 */
using UnityEngine;
using System.Collections.Generic;

public class Action2DMap : MonoBehaviour {
  public UIAtlas atlas;
  public GameObject gate;
  private Camera cam;
  private ActionMain am;
  private List<List<GameObject>> icons;
  private float scale = -5;

  private enum ObjType {
    Player,
    SubPlayer,
    Ghost,
    Enemy,
    Warp,
    Num,
  };

  private GameObject createIcon(int i) {
    string[] tbl = new string[]{
      "Dungeon_Icon_Player",
      "Dungeon_Icon_SubPlayer",
      "Dungeon_Icon_Ghost2",
      "Dungeon_Icon_Enemy",
      "Dungeon_Icon_WarpGate"
    };
    UISprite ret = NGUITools.AddSprite(gameObject, atlas, "Sprite");
    ret.spriteName = tbl[i];
    // Lower types draw on top: Player at depth 20, Warp at 16.
    ret.depth = 20 - i;
    ret.MakePixelPerfect();
    ret.gameObject.transform.parent = transform;
    return ret.gameObject;
  }

  private GameObject getIcon(ObjType type, int n) {
    int t = (int)type;
    List<GameObject> list = icons[t];
    GameObject ret;
    if(n >= list.Count) {
      ret = createIcon(t);
      list.Add(ret);
    } else {
      ret = list[n];
    }
    ret.SetActive(true);
    return ret;
  }

  private void hideIcon(ObjType type, int n) {
    if(icons == null) {
      Awake();
    }
    int t = (int)type;
    List<GameObject> list = icons[t];
    if(n < list.Count) {
      // Deactivates every pooled icon from index n up; the pool is never shrunk.
      for(int i = list.Count - 1; i >= n; i--) {
        list[i].SetActive(false);
      }
    }
  }

  public void setWarpZone(Vector3 pos) {
    // World x and z become map x and y, and the negative scale flips both axes.
    Vector3 v = pos * scale;
    Transform a = getIcon(ObjType.Warp, 0).transform;
    Transform b = a;
    Vector3 newPos = new Vector3(v.x, v.z, 0);
    // The gate object and the warp icon share one position.
    gate.transform.localPosition = newPos;
    b.localPosition = newPos;
    gate.SetActive(true);
  }

	private void Awake () {
    icons = new List<List<GameObject>>();
    for(int i = 0; i < (int)ObjType.Num; i++) {
      icons.Add(new List<GameObject>());
    }
	}

  public void initStage(string map_file, float map_scale) {
    const string _DIR_BASE_ = "Action2D/";
    const string _EXT_      = ".png";

    UITexture taTexture = this.GetComponent<UITexture>();
    new TextureAssetCallBack(ref taTexture, map_file, _DIR_BASE_+map_file+_EXT_, delegate(GameObject go){
      taTexture.MakePixelPerfect();
      Action2D.get().mapLoaded();
    }, false);

    hideIcon(ObjType.Warp, 0);
    // e.g. map_scale 2 gives a scale of -2.5, so world point (4, 0, 10) maps to (-10, -25).
    scale = -5 / map_scale;
    gate.SetActive(false);
  }

	private void Start () {
    am = ActionMain.getInstance();
    // Without ActionMain, cam stays unset and Update returns early.
    if(am == null) {
      return;
    }
    cam = ActionCamera.getInstance().getCamera();
	}
	
	private void Update () {
    if(am == null) {
      return;
    }
    // The map turns with the camera's yaw plus 180 degrees.
    float rot = cam.transform.rotation.eulerAngles.y + 180f;
    transform.rotation = Quaternion.Euler(0, 0, rot);    //マップの向き
    Quaternion _180qua = Quaternion.Euler(0, 0, -1 * rot);   //アイコンの回転を戻すためのやつ
    int stage = am.getStage();
    List<ActionPlayer> players = am.getPlayers(stage);
    int n = players.Count;
    int sub = 0;
    int ghost = 0;
    for(int i = 0; i < n; i++) {
      ActionPlayer player = players[i];
      // Players on other stages are skipped and take no sub or ghost slot.
      if(player == null || player.Stage != stage) { continue; }
      Transform trans = player.transform;
      Vector3 newPos = trans.position * scale;
      Quaternion angle = Quaternion.Euler(0, 0, -1 * trans.rotation.eulerAngles.y + 180f);
      GameObject iconGo;
      Vector3 localScale = new Vector3(1, 1, 1);
      // The own player always uses Player icon 0; others fill the sub and ghost slots in order,
      // and the leftovers are hidden after the loop.
      if(player.isMyPlayer()) {
        iconGo = getIcon(ObjType.Player, 0);
      } else
      if(player.isGhost()) {
        iconGo = getIcon(ObjType.Ghost, ghost);
        ghost++;
      } else {
        iconGo = getIcon(ObjType.SubPlayer, sub);
        sub++;
      }
      Transform icon = iconGo.transform;
      icon.localPosition = new Vector3(newPos.x, newPos.z, 0);
      icon.localRotation = angle;
      icon.localScale = localScale;
    }
    hideIcon(ObjType.SubPlayer, sub);
    hideIcon(ObjType.Ghost, ghost);
    // -1 is passed to getEnemies, and each enemy gets icon i without rotation.
    List<ActionEnemy> enemies = am.getEnemies(-1);
    int m = enemies.Count;
    for(int i = 0; i < m; i++) {
      Transform trans = enemies[i].transform;
      Vector3 newPos = trans.position * scale;
      Transform icon = getIcon(ObjType.Enemy, i).transform;
      icon.localPosition = new Vector3(newPos.x, newPos.z, 0);
    }
    hideIcon(ObjType.Enemy, m);
	}
}
