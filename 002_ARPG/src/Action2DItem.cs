/*
 * Fills an item slot with a card icon loaded by id from an asset bundle, the item name and a count
 * badge. A count of zero or less switches the slot to an empty, greyed, disabled look, using the
 * icon texture the slot started with.
 */
using UnityEngine;

public class Action2DItem : MonoBehaviour {
  public GameObject Icon;
  public GameObject Num;
  public GameObject Empty;
  public UILabel Name;
  public UIButtonScale Btn;
  public UISprite BtnSpr;
	private UITexture IconTex;
	private UILabel NumLabel;
  private GameObject badge;
  private Texture empty = null;

	private void Awake() {
    if(IconTex == null) {
      IconTex = Icon.GetComponent<UITexture>();
      NumLabel = Num.GetComponent<UILabel>();
      badge = Num.transform.parent.gameObject;
      // The starting texture serves as the empty-slot image.
      empty = IconTex.mainTexture;
      Empty.SetActive(false);
    }
	}

  public void setItem(int id, int num, string name) {
    if(IconTex == null) {
      Awake();
    }
    setTexture(id);
    setNum(num);
    Name.text = name;
  }

  private void setTexture(int id) {
		string assetName = string.Format("Card/card_s_{0}.png", id);
		// Loading runs asynchronously, and the icon changes when the callback runs.
		AssetbundleLoader2.getInstance().Load(assetName, (UnityEngine.Object obj) => {
			IconTex.mainTexture = (Texture)obj;
		});
  }

  public void setNum(int n) {
    if(IconTex == null) {
      Awake();
    }
    // A count of 1 hides the badge but leaves the slot usable.
    if(n > 1) {
      NumLabel.text = n.ToString();
      badge.SetActive(true);
    } else {
      badge.SetActive(false);
      if(n <= 0) {
        IconTex.mainTexture = empty;
        Btn.enabled = false;
        Name.transform.parent.gameObject.SetActive(false);
        Empty.SetActive(true);
        BtnSpr.color = new Color(0.5f, 0.5f, 0.5f, 0.4f);
      }
    }
  }
}
